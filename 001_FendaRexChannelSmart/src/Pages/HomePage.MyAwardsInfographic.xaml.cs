/*
 * Builds in code the list cell for a "My Awards" card: a ViewCell holding a padded ContentView, a
 * shadowed Frame and a grid of five rows and three columns. The title and two transparent spacers
 * span all columns, row 2 shows the bound sales count and points with a gray bar between them, and
 * row 3 holds fixed captions under each number. Every style is looked up by key through FindStyle,
 * which searches the resources of the elements in parentValues first, then the application's
 * resources, and throws if the key is in neither.
 */
#pragma warning disable 1591

using System.Collections.Generic;
using Xamarin.Forms;

namespace FendaRex.Elnovia.Pages {
    
    
	public partial class HomePage : global::Xamarin.Forms.ContentPage, global::System.ComponentModel.INotifyPropertyChanged {
        private sealed partial class ej {
            /// <summary>
            /// Each call builds a fresh view tree, so cells made from this template never share
            /// views.
            /// </summary>
            internal object LoadDataTemplate() {
                var viewCell = new ViewCell();
                var contentView = new ContentView { Padding = new Thickness(2) };
                var frame = new Frame { HasShadow = true };
                var grid = new Grid { RowSpacing = 0 };

                // The five auto-height rows hold, in order, the title, top spacer, numbers,
                // captions and bottom spacer.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The two star columns split the leftover width equally, and the auto middle
                // column is only as wide as the 4-unit separators, which keeps both halves
                // centered.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                var titleLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                };
                // Spanning all three columns centers the title across the whole card rather than
                // in the left half.
                Grid.SetRow(titleLabel, 0);
                Grid.SetColumn(titleLabel, 0);
                Grid.SetColumnSpan(titleLabel, 3);
                // FindStyle throws when the key is missing, so a missing resource aborts the whole
                // template build.
                titleLabel.Style = FindStyle("hubComponentTitleLabelStyle");
                titleLabel.Text = "My Awards";
                grid.Children.Add(titleLabel);

                // The spacer is transparent and only reserves 50 units of height below the title.
                var topSpacer = new BoxView
                {
                    HeightRequest = 50,
                    WidthRequest = 100,
                    Color = Color.Transparent,
                };
                Grid.SetRow(topSpacer, 1);
                Grid.SetColumn(topSpacer, 0);
                Grid.SetColumnSpan(topSpacer, 3);
                grid.Children.Add(topSpacer);

                var salesNumberLabel = CreateCenteredLabel(2, 0);
                salesNumberLabel.Style = FindStyle("myAwardsInfographicNumbersLabelStyle");
                // The path resolves against the cell's BindingContext, which must expose
                // InfographicData with NoOfSales, and Points for the label in column 2.
                salesNumberLabel.SetBinding(Label.TextProperty, "InfographicData.NoOfSales");
                grid.Children.Add(salesNumberLabel);

                // No HeightRequest is set, so with default Fill options the separator stretches to
                // the row's height.
                var numbersSeparator = new BoxView
                {
                    WidthRequest = 4,
                    Color = Color.LightGray,
                };
                Grid.SetRow(numbersSeparator, 2);
                Grid.SetColumn(numbersSeparator, 1);
                grid.Children.Add(numbersSeparator);

                var pointsNumberLabel = CreateCenteredLabel(2, 2);
                pointsNumberLabel.Style = FindStyle("myAwardsInfographicNumbersLabelStyle");
                pointsNumberLabel.SetBinding(Label.TextProperty, "InfographicData.Points");
                grid.Children.Add(pointsNumberLabel);

                var salesTextLabel = CreateCenteredLabel(3, 0);
                salesTextLabel.Style = FindStyle("myAwardsInfographicTextLabelStyle");
                salesTextLabel.Text = "Total Sales Made";
                grid.Children.Add(salesTextLabel);

                var textSeparator = new BoxView
                {
                    WidthRequest = 4,
                    Color = Color.LightGray,
                };
                Grid.SetRow(textSeparator, 3);
                Grid.SetColumn(textSeparator, 1);
                grid.Children.Add(textSeparator);

                var pointsTextLabel = CreateCenteredLabel(3, 2);
                pointsTextLabel.Style = FindStyle("myAwardsInfographicTextLabelStyle");
                pointsTextLabel.Text = "Total Points Earned";
                grid.Children.Add(pointsTextLabel);

                var bottomSpacer = new BoxView
                {
                    HeightRequest = 50,
                    WidthRequest = 100,
                    Color = Color.Transparent,
                };
                // The bottom spacer mirrors the top one, giving the card equal padding above and
                // below the figures.
                Grid.SetRow(bottomSpacer, 4);
                Grid.SetColumn(bottomSpacer, 0);
                Grid.SetColumnSpan(bottomSpacer, 3);
                grid.Children.Add(bottomSpacer);

                // Grid, Frame, ContentView and ViewCell are nested inside out, and only the
                // ViewCell is returned.
                frame.Content = grid;
                contentView.Content = frame;
                viewCell.View = contentView;
                return viewCell;
            }

            /// <summary>
            /// Sets only alignment and grid position, so the caller must still assign a style and
            /// add the label to the grid.
            /// </summary>
            private static Label CreateCenteredLabel(int row, int column) {
                var label = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                };
                Grid.SetRow(label, row);
                Grid.SetColumn(label, column);
                return label;
            }

            /// <summary>
            /// The first matching key wins, so a style in an element of parentValues overrides an
            /// application-level style with the same key; the cast throws if the resource under
            /// that key is not a Style.
            /// </summary>
            private Style FindStyle(string key) {
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                            return (Style)value;
                    }
                }

                // Application.Current may be null outside a running app, which is why it is
                // checked before its resources.
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return (Style)appValue;

                throw new KeyNotFoundException("StaticResource not found for key " + key);
            }
        }
	}
}
#pragma warning restore 1591
