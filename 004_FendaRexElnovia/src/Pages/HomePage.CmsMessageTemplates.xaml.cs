/*
 * Builds, in code, the item templates that HomePage uses for CMS entries and message entries. Each
 * template factory returns a ViewCell whose padded, shadowed frame holds a grid. The CMS cell
 * shows the item's Body HTML in a web view that reports navigation to CMSWebView_Navigating. The
 * message cell shows a title over a carousel of the item's Data.Articles, and
 * CreateArticleItemView builds each carousel page. Styles come from GetResourceStyle, which checks
 * the page's resources before the application's.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using FendaRex.Elnovia.Helpers;
using CarouselView.FormsPlugin.Abstractions;
using FreshMvvm;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage, INotifyPropertyChanged
    {
        private DataTemplate CreateCmsContentTemplate()
        {
            // The lambda runs once for each cell created, so every row gets its own web view, grid
            // and name scope, and binds against its own item.
            return new DataTemplate(() =>
            {
                var webView = new ScrollableWebView
                {
                    StyleId = "CMSWebView",
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 400d
                };
                Grid.SetRow(webView, 0);
                // This one page handler receives navigation from the web view in every CMS cell.
                webView.Navigating += CMSWebView_Navigating;

                var htmlSource = new HtmlWebViewSource();
                // The path "Body" is resolved on the item bound to the cell, so the HTML changes
                // with the row's data.
                htmlSource.SetBinding(HtmlWebViewSource.HtmlProperty, "Body");
                webView.Source = htmlSource;

                var grid = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Star }
                    }
                };
                grid.Children.Add(webView);

                var cell = new ViewCell
                {
                    View = new ContentView
                    {
                        Padding = new Thickness(2d),
                        Content = new Frame
                        {
                            HasShadow = true,
                            Content = grid
                        }
                    }
                };

                // Giving each cell its own scope lets "CMSWebView" be registered once per row
                // without clashing, and lets FindByName on that cell return its own web view.
                var nameScope = new NameScope();
                NameScope.SetNameScope(cell, nameScope);
                ((INameScope)nameScope).RegisterName("CMSWebView", webView);

                return cell;
            });
        }

        private DataTemplate CreateMessageContentTemplate()
        {
            return new DataTemplate(() =>
            {
                var titleLabel = new Label
                {
                    Style = GetResourceStyle("hubComponentTitleLabelStyle"),
                    Text = "Message Page"
                };
                Grid.SetRow(titleLabel, 0);

                var articlesCarousel = new CarouselViewControl
                {
                    Margin = new Thickness(0d, 10d, 0d, 0d),
                    HeightRequest = 200d,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    ShowArrows = true,
                    ShowIndicators = true,
                    InterPageSpacing = 10,
                    ItemTemplate = new DataTemplate(CreateArticleItemView)
                };
                Grid.SetRow(articlesCarousel, 1);
                // The path starts at the cell's item, so a row whose item has no Data or no
                // Articles shows an empty carousel.
                articlesCarousel.SetBinding(CarouselViewControl.ItemsSourceProperty, "Data.Articles");

                var grid = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Star }
                    }
                };
                grid.Children.Add(titleLabel);
                grid.Children.Add(articlesCarousel);

                var cell = new ViewCell
                {
                    View = new ContentView
                    {
                        Padding = new Thickness(2d),
                        Content = new Frame
                        {
                            HasShadow = true,
                            Content = grid
                        }
                    }
                };
                // The scope is empty, but this cell still gets a name scope of its own, like the
                // CMS cell.
                NameScope.SetNameScope(cell, new NameScope());

                return cell;
            });
        }

        /// <summary>
        /// One carousel page: the article's teaser image, title and teaser text; a tap opens the
        /// article.
        /// </summary>
        private object CreateArticleItemView()
        {
            var teaserImage = new Image { HeightRequest = 120d, Aspect = Aspect.AspectFill };
            teaserImage.SetBinding(Image.SourceProperty, "TeaserImage");
            var titleLabel = new Label { Style = GetResourceStyle("messagePageHubComponentTitleLabelStyle") };
            titleLabel.SetBinding(Label.TextProperty, "Title");
            // When ShowTitle is false, the title label is hidden and the teaser text moves up
            // under the image.
            titleLabel.SetBinding(IsVisibleProperty, "ShowTitle");
            var teaserLabel = new Label { Style = GetResourceStyle("messagePageHubComponentTeaserLabelStyle") };
            teaserLabel.SetBinding(Label.TextProperty, "TeaserText");
            teaserLabel.SetBinding(IsVisibleProperty, "ShowTeaserText");
            var layout = new StackLayout { Children = { teaserImage, titleLabel, teaserLabel } };
            var tap = new TapGestureRecognizer();
            // A tap anywhere on the page's layout raises MessageArticle_Tapped, and the sender's
            // binding context is the tapped article.
            tap.Tapped += MessageArticle_Tapped;
            layout.GestureRecognizers.Add(tap);
            return layout;
        }

        private Style GetResourceStyle(string key)
        {
            object value;
            // Page resources win when both dictionaries define the key. Resources is checked for
            // null before TryGetValue is called.
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return (Style)value;
            }
            // If the key is missing here too, the indexer throws, and a value that is not a Style
            // makes the cast throw.
            return (Style)Application.Current.Resources[key];
        }
    }
}
