/*
 * Builds, in code, a list cell for the hub page: a shadowed card holding a "My Awards" panel with
 * a title, a three-column header, a sales list and an empty-data notice, with previous and next
 * arrow labels on either side. The notice, the list and both arrows take their content or
 * visibility from bindings, so the cell's binding context must expose ShowNodataAvailable,
 * ListData.Items, IsMyAwardsPreviousVisible and IsMyAwardsNextVisible. Taps on the panel and on
 * list rows both go to MyAwardsListComponentTapped, the arrows go to MyAwardsPrevious_Clicked and
 * MyAwardsNext_Clicked, and list rows come from LoadMyAwardsSalesItemTemplate. A helper looks up
 * resources in the page first, then in the application.
 */
using Xamarin.Forms;

namespace FendaRex.Elnovia.Pages
{
    public partial class HubPage : ContentPage
    {
        /// <summary>
        /// Builds a new view tree on every call and returns it wrapped in a ViewCell. Nothing is
        /// cached, so each cell made from this gets its own controls and its own handler
        /// subscriptions.
        /// </summary>
        private object LoadMyAwardsTemplate()
        {
            var outterPaddingView = new ContentView
            {
                Padding = new Thickness(2),
            };
            var cardview = new Frame
            {
                HasShadow = true,
            };

            // The two fixed 20-unit side columns hold the arrow labels, and the star column
            // between them takes all the remaining width for the content panel. Each arrow
            // requests a width of 20, so it exactly fills its column.
            var cardContainerGrid = new Grid();
            cardContainerGrid.ColumnDefinitions.Add(
                new ColumnDefinition()
                { Width = new GridLength(20, GridUnitType.Absolute) });
            cardContainerGrid.ColumnDefinitions.Add(
                new ColumnDefinition()
                { Width = new GridLength(1, GridUnitType.Star) });
            cardContainerGrid.ColumnDefinitions.Add(
                new ColumnDefinition()
                { Width = new GridLength(20, GridUnitType.Absolute) });

            // Column 1 places the panel in the star column. Its rows are the title (auto), the
            // column header (auto) and a star row that takes the leftover height for the list or
            // the notice.
            var innerContainerView = new Grid();
            innerContainerView.SetValue(Grid.ColumnProperty, 1);

            innerContainerView.RowDefinitions.Add(
                new RowDefinition()
                { Height = new GridLength(1, GridUnitType.Auto) });
            innerContainerView.RowDefinitions.Add(
                new RowDefinition()
                { Height = new GridLength(1, GridUnitType.Auto) });
            innerContainerView.RowDefinitions.Add(
                new RowDefinition()
                { Height = new GridLength(1, GridUnitType.Star) });

            // This recognizer covers the whole panel, and the list's ItemTapped below points to
            // the same MyAwardsListComponentTapped handler.
            var tap = new TapGestureRecognizer();
            tap.Tapped += MyAwardsListComponentTapped;
            innerContainerView.GestureRecognizers.Add(tap);

            //list header display ===============================================
            var rewards_list_header_label = new Label();
            rewards_list_header_label.SetValue(Grid.RowProperty, 0);
            rewards_list_header_label.Style = (Style)FindStaticResource("hubComponentTitleLabelStyle");
            rewards_list_header_label.Text = "My Awards";

            innerContainerView.Children.Add(rewards_list_header_label);

            // The header's 1:2:1 star columns give Date of Sale twice the width of Product and
            // Points. For example, 400 units of width split into 100, 200 and 100 before column
            // spacing.
            Grid hubContentHeaderGrid = new Grid
            {
                BackgroundColor = (Color)FindStaticResource("primaryColor")
            };
            hubContentHeaderGrid.SetValue(Grid.RowProperty, 1);

            hubContentHeaderGrid.ColumnDefinitions.Add(
                new ColumnDefinition()
                { Width = new GridLength(1, GridUnitType.Star) });
            hubContentHeaderGrid.ColumnDefinitions.Add(
                new ColumnDefinition()
                { Width = new GridLength(2, GridUnitType.Star) });
            hubContentHeaderGrid.ColumnDefinitions.Add(
                new ColumnDefinition()
                { Width = new GridLength(1, GridUnitType.Star) });

            var rewards_list_header_Product_label = new Label();
            rewards_list_header_Product_label.SetValue(Grid.ColumnProperty, 0);
            rewards_list_header_Product_label.HorizontalOptions = LayoutOptions.Center;
            rewards_list_header_Product_label.VerticalOptions = LayoutOptions.Center;
            rewards_list_header_Product_label.Style = (Style)FindStaticResource("listHeaderLabelStyle");
            rewards_list_header_Product_label.Text = "Product";

            hubContentHeaderGrid.Children.Add(rewards_list_header_Product_label);

            var rewards_list_header_DateSale_label = new Label();
            rewards_list_header_DateSale_label.SetValue(Grid.ColumnProperty, 1);
            rewards_list_header_DateSale_label.HorizontalOptions = LayoutOptions.Center;
            rewards_list_header_DateSale_label.VerticalOptions = LayoutOptions.Center;
            rewards_list_header_DateSale_label.Style = (Style)FindStaticResource("listHeaderLabelStyle");
            rewards_list_header_DateSale_label.Text = "Date of Sale";

            hubContentHeaderGrid.Children.Add(rewards_list_header_DateSale_label);

            var rewards_list_header_Points_label = new Label();
            rewards_list_header_Points_label.SetValue(Grid.ColumnProperty, 2);
            rewards_list_header_Points_label.HorizontalOptions = LayoutOptions.Center;
            rewards_list_header_Points_label.VerticalOptions = LayoutOptions.Center;
            rewards_list_header_Points_label.Style = (Style)FindStaticResource("listHeaderLabelStyle");
            rewards_list_header_Points_label.Text = "Points";

            hubContentHeaderGrid.Children.Add(rewards_list_header_Points_label);

            innerContainerView.Children.Add(hubContentHeaderGrid);

            //Data Empty result label
            var lblNoRecordinMyAward = new Label
            {
                StyleId = "lblNoRecordinMyAward",
                Text = "No sales records returned",
                BackgroundColor = Color.FromHex("#D9EDF7"),
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#457E9B")
            };
            // Shown only while ShowNodataAvailable is true. The notice shares row 2 with the list,
            // and the list is added after it, so the list is drawn above it in the same area.
            lblNoRecordinMyAward.SetBinding(IsVisibleProperty, "ShowNodataAvailable");
            lblNoRecordinMyAward.SetValue(Grid.RowProperty, 2);
            innerContainerView.Children.Add(lblNoRecordinMyAward);

            // RecycleElement reuses row cells while scrolling, so each row's content must come
            // from bindings in the item template, not from values set once when a cell is created.
            var MyAwardsSalesList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                StyleId = "MyAwardsSalesList",
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowHeight = 50,
                SeparatorVisibility = SeparatorVisibility.None
            };
            MyAwardsSalesList.SetValue(Grid.RowProperty, 2);
            // Nested path on the binding context. If ListData is null, the binding resolves to no
            // source and the list shows no rows.
            MyAwardsSalesList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "ListData.Items");
            MyAwardsSalesList.ItemSelected += ClearListItemSelection;
            MyAwardsSalesList.ItemTapped += MyAwardsListComponentTapped;
            MyAwardsSalesList.BackgroundColor = Color.White;
            MyAwardsSalesList.ItemTemplate = new DataTemplate(LoadMyAwardsSalesItemTemplate);

            innerContainerView.Children.Add(MyAwardsSalesList);

            cardContainerGrid.Children.Add(innerContainerView);

            // The previous arrow sits at the start of the left 20-unit column, vertically centred
            // and 40 units high. Its visibility follows IsMyAwardsPreviousVisible, and a hidden
            // label receives no taps.
            var MyAwardsPrevious_label = new Label { Text = "<", FontFamily = "Segoe MDL2 Assets", FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)) };
            MyAwardsPrevious_label.SetBinding(IsVisibleProperty, "IsMyAwardsPreviousVisible");
            MyAwardsPrevious_label.SetValue(Grid.ColumnProperty, 0);
            MyAwardsPrevious_label.VerticalTextAlignment = TextAlignment.Center;
            MyAwardsPrevious_label.HorizontalTextAlignment = TextAlignment.Center;
            MyAwardsPrevious_label.TextColor = Color.White;
            MyAwardsPrevious_label.BackgroundColor = Color.FromHex("#80000000");
            MyAwardsPrevious_label.WidthRequest = 20;
            MyAwardsPrevious_label.HeightRequest = 40;
            MyAwardsPrevious_label.HorizontalOptions = LayoutOptions.Start;
            MyAwardsPrevious_label.VerticalOptions = LayoutOptions.Center;
            var tap_MyAwardsPrevious_label = new TapGestureRecognizer();
            tap_MyAwardsPrevious_label.Tapped += MyAwardsPrevious_Clicked;
            MyAwardsPrevious_label.GestureRecognizers.Add(tap_MyAwardsPrevious_label);

            cardContainerGrid.Children.Add(MyAwardsPrevious_label);

            // Mirrors the previous arrow: it sits in the right column, aligned to the end, is
            // bound to IsMyAwardsNextVisible and is wired to MyAwardsNext_Clicked.
            var MyAwardsNext_label = new Label { Text = ">", FontFamily = "Segoe MDL2 Assets", FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)) };
            MyAwardsNext_label.SetBinding(IsVisibleProperty, "IsMyAwardsNextVisible");
            MyAwardsNext_label.SetValue(Grid.ColumnProperty, 2);
            MyAwardsNext_label.VerticalTextAlignment = TextAlignment.Center;
            MyAwardsNext_label.HorizontalTextAlignment = TextAlignment.Center;
            MyAwardsNext_label.TextColor = Color.White;
            MyAwardsNext_label.BackgroundColor = Color.FromHex("#80000000");
            MyAwardsNext_label.WidthRequest = 20;
            MyAwardsNext_label.HeightRequest = 40;
            MyAwardsNext_label.HorizontalOptions = LayoutOptions.End;
            MyAwardsNext_label.VerticalOptions = LayoutOptions.Center;
            var tap_MyAwardsNext_label = new TapGestureRecognizer();
            tap_MyAwardsNext_label.Tapped += MyAwardsNext_Clicked;
            MyAwardsNext_label.GestureRecognizers.Add(tap_MyAwardsNext_label);

            cardContainerGrid.Children.Add(MyAwardsNext_label);

            // Nesting runs padding view, then frame, then the three-column grid. Only the
            // outermost view goes into the ViewCell.
            cardview.Content = cardContainerGrid;
            outterPaddingView.Content = cardview;

            var cell = new ViewCell { View = outterPaddingView };
            return cell;
        }

        /// <summary>
        /// Checks the page's own dictionary first, so a page entry overrides an application entry
        /// with the same key. Otherwise it reads the application dictionary, whose indexer throws
        /// KeyNotFoundException when the key is missing there as well.
        /// </summary>
        private object FindStaticResourceOrThrow(string key)
        {
            // TryGetValue avoids an exception when the key exists only at application level.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            return Application.Current.Resources[key];
        }
    }
}
