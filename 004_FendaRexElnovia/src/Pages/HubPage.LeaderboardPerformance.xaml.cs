/*
 * Builds the hub page's two cell templates in code: a three-column leaderboard row and a framed
 * performance chart. Each DataTemplate stores a factory lambda, so every cell gets its own new
 * Grid or ChartView and its own bindings instead of sharing views. Styles and the converter come
 * through FindStaticResource, which looks in the page's resources first and then the
 * application's. Each new chart's content is supplied by the page's
 * ChartView_BindingContextChanged_2 handler, which this code attaches to it.
 */
using Xamarin.Forms;
using Plugin.Multilingual;
using Xamarin.Essentials;
using Microcharts.Forms;

namespace FendaRex.Elnovia.Pages
{
    public partial class HubPage : ContentPage
    {
        private DataTemplate CreateLeaderboardItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                // Row background tracks the item's IsWinner value through the converter looked up
                // by key, flowing one way from item to view.
                grid.SetBinding(VisualElement.BackgroundColorProperty,
                    new Binding("IsWinner", BindingMode.OneWay, (IValueConverter)FindStaticResource("isWinnerToBgColorConverter")));
                // Star widths are proportional, so on a 400-unit-wide row the rank and result
                // columns get 80 each and the name column gets 240.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.2, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.6, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.2, GridUnitType.Star) });

                var rankLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(rankLabel, 0);
                rankLabel.SetBinding(Label.TextProperty, "Rank");
                grid.Children.Add(rankLabel);

                var nameLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(nameLabel, 1);
                nameLabel.SetBinding(Label.TextProperty, "FullName");
                grid.Children.Add(nameLabel);

                var resultLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(resultLabel, 2);
                resultLabel.SetBinding(Label.TextProperty, "Result");
                grid.Children.Add(resultLabel);

                // The two-unit top margin leaves a gap between consecutive rows so that their
                // background colors stay visually separate.
                return new ViewCell
                {
                    View = new ContentView
                    {
                        Margin = new Thickness(0, 2, 0, 0),
                        Content = grid
                    }
                };
            });
        }

        private DataTemplate CreatePerformanceChartTemplate()
        {
            return new DataTemplate(() =>
            {
                var titleLabel = new Label
                {
                    Style = (Style)FindStaticResource("hubComponentTitleLabelStyle"),
                    Text = "My Performance Infographic"
                };

                var radialChart = new ChartView
                {
                    StyleId = "radialChart",
                    HeightRequest = 300,
                    Margin = new Thickness(16)
                };
                // The handler is attached inside the factory, so each chart instance gets its own
                // subscription, and it runs whenever that cell's item is assigned or changes.
                radialChart.BindingContextChanged += ChartView_BindingContextChanged_2;

                var stack = new StackLayout();
                stack.Children.Add(titleLabel);
                stack.Children.Add(radialChart);

                return new ViewCell
                {
                    View = new ContentView
                    {
                        Padding = new Thickness(2),
                        Content = new Frame
                        {
                            HasShadow = true,
                            Content = stack
                        }
                    }
                };
            });
        }

        /// <summary>
        /// Page resources are checked before application resources, so a key defined in both
        /// resolves to the page's value. A key found in neither returns null rather than throwing.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
