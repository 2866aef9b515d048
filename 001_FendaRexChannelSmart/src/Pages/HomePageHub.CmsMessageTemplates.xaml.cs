/*
 * Builds, in code, the row templates HomePageHub uses for two hub components: a card showing each
 * item's bound HTML in a web view, and a card with a title over a carousel of articles. Each
 * factory returns a DataTemplate whose lambda builds a new view tree per cell and wraps it in a
 * padded, shadowed Frame inside a ViewCell. Styles are found by key through FindStyle.
 */
using FendaRex.Elnovia.Helpers;
using CarouselView.FormsPlugin.Abstractions;
using FreshMvvm;
using Microcharts;
using Microcharts.Forms;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages {
    public partial class HomePageHub : ContentPage {
        private DataTemplate CreateCmsComponentTemplate() {
            return new DataTemplate(() => {
                var webViewSource = new HtmlWebViewSource();
                // The binding resolves against each cell's binding context, so the web view shows
                // that item's Body property as HTML.
                webViewSource.SetBinding(HtmlWebViewSource.HtmlProperty, "Body");

                var webView = new ScrollableWebView {
                    StyleId = "CMSWebView",
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 400d,
                    Source = webViewSource
                };
                Grid.SetRow(webView, 0);

                var grid = new Grid();
                // A single star row lets the web view take the grid's full height.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.Children.Add(webView);

                return new ViewCell {
                    View = new ScrollView {
                        Orientation = ScrollOrientation.Vertical,
                        Content = new ContentView {
                            Padding = new Thickness(2d),
                            Content = new Frame {
                                HasShadow = true,
                                Content = grid
                            }
                        }
                    }
                };
            });
        }

        private DataTemplate CreateMessageComponentTemplate() {
            // CreateArticleTemplate runs inside the lambda, so every cell built from this template
            // gets its own article item template.
            return new DataTemplate(() => {
                // If FindStyle finds no Style for the key, it returns null and the label keeps its
                // default look.
                var titleLabel = new Label {
                    Style = FindStyle("hubComponentTitleLabelStyle"),
                    Text = "Message Page"
                };
                Grid.SetRow(titleLabel, 0);

                var carousel = new CarouselViewControl {
                    Margin = new Thickness(0d, 10d, 0d, 0d),
                    HeightRequest = 200d,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    ShowArrows = true,
                    ShowIndicators = true,
                    InterPageSpacing = 10,
                    ItemTemplate = CreateArticleTemplate()
                };
                Grid.SetRow(carousel, 1);
                // The path is resolved against the cell's item, so each item must expose Data with
                // an Articles collection.
                carousel.SetBinding(CarouselViewControl.ItemsSourceProperty, "Data.Articles");

                var grid = new Grid();
                // The Auto row fits the title, and the star row gives the carousel the remaining
                // height.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.Children.Add(titleLabel);
                grid.Children.Add(carousel);

                return new ViewCell {
                    View = new ContentView {
                        Padding = new Thickness(2d),
                        Content = new Frame {
                            HasShadow = true,
                            Content = grid
                        }
                    }
                };
            });
        }

        /// <summary>
        /// Page resources are checked before application resources. If the key exists on the page
        /// but holds a non-Style value, the result is null and the application dictionary is not
        /// searched.
        /// </summary>
        private Style FindStyle(string key) {
            if (Resources != null && Resources.TryGetValue(key, out var value)) {
                return value as Style;
            }
            var appResources = Application.Current?.Resources;
            if (appResources != null && appResources.TryGetValue(key, out value)) {
                return value as Style;
            }
            return null;
        }
    }
}
