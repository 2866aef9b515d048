/*
 * Builds the home page's claim-form card in code as a ViewCell: a shadowed frame around a grid
 * holding a title, a horizontally scrollable list and two arrow labels. The list's rows and
 * header, and the arrows' visibility, all come from bindings on the inherited binding context.
 * Tapping the card or a list row goes to ClaimFormsComponentTapped, while the arrows call
 * ClaimFormsPrevious_Clicked and ClaimFormsNext_Clicked.
 */
using Xamarin.Forms;

namespace FendaRex.Elnovia.Pages
{
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// Each call builds a fresh, unshared view tree and returns it wrapped in a ViewCell, typed
        /// as object.
        /// </summary>
        private object LoadClaimFormsTemplate()
        {
            var componentGrid = new Grid();
            // Puts this grid in outerGrid's middle Star column, between the two 20-unit arrow
            // columns.
            componentGrid.SetValue(Grid.ColumnProperty, 1);
            componentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            componentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The title (row 0) and scroller (row 1) size to content; the Star row 2 gets no child
            // here and takes any leftover height.
            componentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var componentTap = new TapGestureRecognizer();
            componentTap.Tapped += ClaimFormsComponentTapped;
            componentGrid.GestureRecognizers.Add(componentTap);

            var titleLabel = new Label
            {
                Text = "Claim Form"
            };
            titleLabel.SetValue(Grid.RowProperty, 0);
            titleLabel.SetDynamicResource(VisualElement.StyleProperty, "hubComponentTitleLabelStyle");
            componentGrid.Children.Add(titleLabel);

            // RecycleElement reuses row cells while scrolling, so item cells must take all their
            // state from bindings. WidthRequest 960 can exceed a narrow screen, which the
            // horizontal ScrollView then pans.
            var salesList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                StyleId = "SalesList",
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowHeight = 50,
                SeparatorVisibility = SeparatorVisibility.None,
                WidthRequest = 960,
                HeaderTemplate = new DataTemplate(LoadClaimFormsHeaderTemplate),
                ItemTemplate = new DataTemplate(LoadClaimFormsItemTemplate)
            };
            // Both paths resolve against the inherited context, so it must expose Data with Items
            // and Header.
            salesList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "Data.Items");
            salesList.SetBinding(ListView.HeaderProperty, "Data.Header");
            salesList.ItemSelected += ClearListItemSelection;
            // A row tap uses the same handler as a tap on the card itself.
            salesList.ItemTapped += ClaimFormsComponentTapped;

            var salesScroll = new ScrollView
            {
                Orientation = ScrollOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Content = salesList
            };
            salesScroll.SetValue(Grid.RowProperty, 1);
            componentGrid.Children.Add(salesScroll);

            var outerGrid = new Grid();
            // The side columns are 20 wide, matching the arrow labels' WidthRequest of 20.
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
            outerGrid.Children.Add(componentGrid);

            var previousLabel = CreateClaimFormsArrowLabel("<", LayoutOptions.Start);
            previousLabel.SetBinding(VisualElement.IsVisibleProperty, "IsClaimFormsPreviousVisible");
            previousLabel.SetValue(Grid.ColumnProperty, 0);
            var previousTap = new TapGestureRecognizer();
            previousTap.Tapped += ClaimFormsPrevious_Clicked;
            previousLabel.GestureRecognizers.Add(previousTap);
            outerGrid.Children.Add(previousLabel);

            var nextLabel = CreateClaimFormsArrowLabel(">", LayoutOptions.End);
            nextLabel.SetBinding(VisualElement.IsVisibleProperty, "IsClaimFormsNextVisible");
            nextLabel.SetValue(Grid.ColumnProperty, 2);
            var nextTap = new TapGestureRecognizer();
            nextTap.Tapped += ClaimFormsNext_Clicked;
            nextLabel.GestureRecognizers.Add(nextTap);
            outerGrid.Children.Add(nextLabel);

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
        }

        private Label CreateClaimFormsArrowLabel(string text, LayoutOptions horizontalOptions)
        {
            // BackgroundColor alpha 128 of 255 gives roughly half-transparent black behind white
            // text; HeightRequest 40 with centred vertical options keeps the arrow midway down the
            // card.
            return new Label
            {
                Text = text,
                FontFamily = "Segoe MDL2 Assets",
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                BackgroundColor = Color.FromRgba(0, 0, 0, 128),
                WidthRequest = 20,
                HeightRequest = 40,
                HorizontalOptions = horizontalOptions,
                VerticalOptions = LayoutOptions.Center
            };
        }
    }
}
