using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{    
    //[XamlCompilation(XamlCompilationOptions.Compile)] one is on HomePage.CmsMessageTemplates
    public partial class HomePage : ContentPage, INotifyPropertyChanged
    {
#if false // repeat: HomePage.xaml.cs has the one constructor, and its Init sets the Title
        public HomePage()
        {
            InitializeComponent();
            // An empty title keeps the navigation bar free of page text.
            Title = "";
        }        
#endif

        #region MyAwards

#if false // HomePage.PagingHandlers.xaml.cs has these three handlers with their bodies (sour() exists nowhere)
        /// <summary>
        /// My Awards component tapped
        /// </summary>          
        protected void MyAwardsListComponentTapped(object sender, EventArgs e)
        {            
            Debug.WriteLine("List tapped");            
        }

        /// <summary>
        /// Next Clicked
        /// </summary>          
        protected void MyAwardsNext_Clicked(object sender, EventArgs e)
        {
            // Next and Previous both run the same call, so this handler does not pass on which
            // direction was chosen.
            this.sour();            
        }

        /// <summary>
        /// Previous Clicked
        /// </summary>       
        protected void MyAwardsPrevious_Clicked(object sender, EventArgs e)
        {
            this.sour();         
        }
#endif

        /// <summary>
        /// Clear selection
        /// </summary>        
        public void ClearListItemSelection(object sender, SelectedItemChangedEventArgs selectedItemChangedEventArgs)
        {
            // ListView 'SELECTED ITEM' was clicked => clear it -  
            if (!(sender is ListView listView)) return;          
            // Setting SelectedItem to null raises ItemSelected again with a null item. The handler
            // only nulls the selection, so the second call changes nothing and does not loop.
            listView.SelectedItem = null;
        }

        /// <summary>
        /// My Awards card with the sales list and paging arrows
        /// </summary>
        private DataTemplate CreateMyAwardsTemplate(DataTemplate salesItemTemplate)
        {
            // The factory runs once for each cell that is created. Every card therefore gets its
            // own grids, list and gesture recognizers, and the handlers are attached anew each
            // time.
            return new DataTemplate(() =>
            {
                // The two 20-unit side columns match the 20-unit WidthRequest of the paging
                // arrows, so the arrows never overlap the content in column 1.
                var outerGrid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(20) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(20) }
                    }
                };

                var contentGrid = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                    }
                };
                Grid.SetColumn(contentGrid, 1);
                var contentTap = new TapGestureRecognizer();
                contentTap.Tapped += MyAwardsListComponentTapped;
                contentGrid.GestureRecognizers.Add(contentTap);

                var titleLabel = new Label
                {
                    Style = (Style)FindResource("hubComponentTitleLabelStyle"),
                    Text = "My Awards"
                };
                Grid.SetRow(titleLabel, 0);
                contentGrid.Children.Add(titleLabel);

                // The star widths give the Date of Sale column half of the header width and
                // Product and Points a quarter each. The item template has to use the same ratio
                // so its values line up under these headings.
                var headerGrid = new Grid
                {
                    BackgroundColor = (Color)FindResource("primaryColor"),
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                    }
                };
                Grid.SetRow(headerGrid, 1);
                headerGrid.Children.Add(CreateMyAwardsHeaderLabel("Product", 0));
                headerGrid.Children.Add(CreateMyAwardsHeaderLabel("Date of Sale", 1));
                headerGrid.Children.Add(CreateMyAwardsHeaderLabel("Points", 2));
                contentGrid.Children.Add(headerGrid);

                var noRecordLabel = new Label
                {
                    StyleId = "lblNoRecordinMyAward",
                    Text = "No sales records returned",
                    BackgroundColor = Color.FromHex("#D9EDF7"),
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#457E9B")
                };
                // The empty-state label shares row 2 with the list. Both stay in the layout, and
                // only the bound ShowNodataAvailable flag decides whether the message shows over
                // the empty list.
                noRecordLabel.SetBinding(VisualElement.IsVisibleProperty, "ShowNodataAvailable");
                Grid.SetRow(noRecordLabel, 2);
                contentGrid.Children.Add(noRecordLabel);

                // RecycleElement reuses row views while scrolling, so the sales item template must
                // take all of its state from bindings and never set per-row values once at
                // creation.
                var salesList = new ListView(ListViewCachingStrategy.RecycleElement)
                {
                    StyleId = "MyAwardsSalesList",
                    Margin = new Thickness(0),
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    RowHeight = 50,
                    SeparatorVisibility = SeparatorVisibility.None
                };
                Grid.SetRow(salesList, 2);
                // The binding is resolved against the cell's BindingContext, which is the item the
                // outer list supplies for this card. That item must expose ListData.Items plus the
                // ShowNodataAvailable and paging visibility flags.
                salesList.SetBinding(ListView.ItemsSourceProperty, "ListData.Items");
                salesList.ItemSelected += ClearListItemSelection;
                // A tapped row and a tap on the card body both go to the same handler. A tap on a
                // row may also reach the card's recognizer.
                salesList.ItemTapped += MyAwardsListComponentTapped;
                salesList.BackgroundColor = Color.White;
                salesList.ItemTemplate = salesItemTemplate;
                contentGrid.Children.Add(salesList);

                outerGrid.Children.Add(contentGrid);
                // The arrows are added after contentGrid, so they are drawn on top of it. Their
                // visibility follows the bound flags, which lets the bound data hide an arrow when
                // there is no page in that direction.
                outerGrid.Children.Add(CreateMyAwardsPagingLabel("<", 0, LayoutOptions.Start, "IsMyAwardsPreviousVisible", MyAwardsPrevious_Clicked));
                outerGrid.Children.Add(CreateMyAwardsPagingLabel(">", 2, LayoutOptions.End, "IsMyAwardsNextVisible", MyAwardsNext_Clicked));

                var frame = new Frame
                {
                    HasShadow = true,
                    Content = outerGrid
                };

                var container = new ContentView
                {
                    Padding = new Thickness(2),
                    Content = frame
                };

                return new ViewCell { View = container };
            });
        }

        private Label CreateMyAwardsHeaderLabel(string text, int column)
        {
            var label = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Style = (Style)FindResource("listHeaderLabelStyle"),
                Text = text
            };
            Grid.SetColumn(label, column);
            return label;
        }

        private Label CreateMyAwardsPagingLabel(string text, int column, LayoutOptions horizontalOptions, string visibilityPath, EventHandler tapped)
        {
            var label = new Label
            {
                Text = text,
                FontFamily = "Segoe MDL2 Assets",
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                BackgroundColor = Color.FromHex("#80000000"),
                WidthRequest = 20,
                HeightRequest = 40,
                HorizontalOptions = horizontalOptions,
                VerticalOptions = LayoutOptions.Center
            };
            label.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            Grid.SetColumn(label, column);
            var tap = new TapGestureRecognizer();
            tap.Tapped += tapped;
            label.GestureRecognizers.Add(tap);
            return label;
        }

        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value)) return value;
            // Page resources are checked first, so a key defined on the page overrides the
            // app-wide one. The app-level indexer throws KeyNotFoundException when the key is
            // missing there too, so every style and color key used by the template must exist in
            // one of the two dictionaries.
            return Application.Current.Resources[key];
        }
        #endregion
    }
}
