/*
 * Builds, in code, the list cells that HubPage uses for two kinds of hub components: a CMS cell
 * that renders bound HTML in a web view, and a message cell with a title and a carousel of
 * articles. Each template object reads root, and the message template also reads parentValues,
 * inside LoadDataTemplate, so both must be assigned before that call. The message template creates
 * a nested article template, passes it the root page and an array of the views it just built
 * followed by its own inherited values, and installs it as the carousel's item template.
 */
using FendaRex.Elnovia.Helpers;
using CarouselView.FormsPlugin.Abstractions;
using Xamarin.Forms;

namespace FendaRex.Elnovia.Pages {
    public partial class HubPage : ContentPage {

        /// <summary>
        /// Each LoadDataTemplate call builds a new view tree. When the method is given to a
        /// DataTemplate, as is done for ArticleTemplate below, every cell that is created gets its
        /// own tree.
        /// </summary>
        private sealed class CmsComponentTemplate {

            internal object[] parentValues;

            internal HubPage root;

            internal object LoadDataTemplate() {
                var grid = new Grid();
                var frame = new Frame();
                var container = new ContentView();
                var cell = new ViewCell();

                container.Padding = new Thickness(2);
                frame.HasShadow = true;
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

                var htmlSource = new HtmlWebViewSource();
                // The HTML comes from the Body property of the cell's binding context, so the web
                // view shows whichever item the cell is bound to.
                htmlSource.SetBinding(HtmlWebViewSource.HtmlProperty, "Body");

                var cmsWebView = new ScrollableWebView();
                cmsWebView.StyleId = "CMSWebView";
                Grid.SetRow(cmsWebView, 0);
                // Every web view this template creates sends its navigation events to the page's
                // handler. If root is still null, this line throws a NullReferenceException.
                cmsWebView.Navigating += root.CMSWebView_Navigating;
                cmsWebView.HorizontalOptions = LayoutOptions.Fill;
                cmsWebView.VerticalOptions = LayoutOptions.FillAndExpand;
                cmsWebView.HeightRequest = 400.0;
                cmsWebView.Source = htmlSource;
                grid.Children.Add(cmsWebView);

                frame.Content = grid;
                container.Content = frame;
                cell.View = container;
                return cell;
            }
        }

        private sealed partial class MessageComponentTemplate {

            internal object[] parentValues;

            internal HubPage root;

            internal object LoadDataTemplate() {
                var grid = new Grid();
                var frame = new Frame();
                var container = new ContentView();
                var cell = new ViewCell();

                container.Padding = new Thickness(2);
                frame.HasShadow = true;
                // The Auto row takes the title label's height, and the Star row below it gives the
                // remaining height to the carousel.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

                var titleLabel = new Label();
                Grid.SetRow(titleLabel, 0);
                // The style is looked up once, when the cell is built. If neither dictionary has
                // the key, or its value is not a Style, the label gets a null Style.
                titleLabel.Style = FindStaticResource(root, "hubComponentTitleLabelStyle") as Style;
                titleLabel.Text = "Message Page";
                grid.Children.Add(titleLabel);

                var articlesCarousel = new CarouselViewControl();
                Grid.SetRow(articlesCarousel, 1);
                articlesCarousel.Margin = new Thickness(0, 10, 0, 0);
                // The carousel binds through Data to Articles on the cell's binding context, so it
                // shows no items while Data is null.
                articlesCarousel.SetBinding(CarouselViewControl.ItemsSourceProperty, "Data.Articles");
                articlesCarousel.HeightRequest = 200.0;
                articlesCarousel.HorizontalOptions = LayoutOptions.FillAndExpand;
                articlesCarousel.SetValue(CarouselViewControl.ShowArrowsProperty, true);
                articlesCarousel.SetValue(CarouselViewControl.ShowIndicatorsProperty, true);
                articlesCarousel.SetValue(CarouselViewControl.InterPageSpacingProperty, 10);

                var articleTemplate = new ArticleTemplate();
                var articleDataTemplate = new DataTemplate(articleTemplate.LoadDataTemplate);
                // The article template receives its ancestry as one array: six slots for the
                // template and views just built, followed by this template's own parentValues
                // copied in from index 6. With 2 inherited values, for example, the array has 8
                // entries and the inherited ones sit at 6 and 7. If parentValues is null, reading
                // Length throws.
                object[] articleParentValues = new object[parentValues.Length + 6];
                System.Array.Copy(parentValues, 0, articleParentValues, 6, parentValues.Length);
                articleParentValues[0] = articleDataTemplate;
                articleParentValues[1] = articlesCarousel;
                articleParentValues[2] = grid;
                articleParentValues[3] = frame;
                articleParentValues[4] = container;
                articleParentValues[5] = cell;
                articleTemplate.parentValues = articleParentValues;
                articleTemplate.root = root;
                articlesCarousel.SetValue(CarouselViewControl.ItemTemplateProperty, articleDataTemplate);
                grid.Children.Add(articlesCarousel);

                frame.Content = grid;
                container.Content = frame;
                cell.View = container;
                return cell;
            }

            /// <summary>
            /// The page's own resources are searched first and then the application's. The method
            /// returns null when neither dictionary is available or neither holds the key.
            /// </summary>
            private static object FindStaticResource(HubPage page, string key) {
                object value;
                if (page != null && page.Resources != null && page.Resources.TryGetValue(key, out value)) {
                    return value;
                }
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value)) {
                    return value;
                }
                return null;
            }

            internal sealed partial class ArticleTemplate {

                internal object[] parentValues;

                internal HubPage root;
            }
        }
    }
}
