using FendaRex.Elnovia.DataTemplateSelectors;
using Xamarin.Forms;

namespace FendaRex.Elnovia.Pages
{
    /// <summary>
    /// The row and card templates the other HubPage pieces name, built from the pieces'
    /// own builders, and the component templates the list's selector hands out.
    /// </summary>
    public partial class HubPage : ContentPage
    {
        /// <summary>
        /// The XAML templates (GoalQuest, ClaimForm, the pie chart card) are set on the selector
        /// in HubPage.xaml; the code-built ones are set here.
        /// </summary>
        void AssignComponentTemplates()
        {
            Resources["ClaimListItemTemplate"] = new DataTemplate(CreateSaleItemCell);

            var selector = (HubComponentTemplateSelector)Resources["componentTemplateSelector"];
            selector.CmsPageTemplate = new DataTemplate(new CmsComponentTemplate { parentValues = new object[0], root = this }.LoadDataTemplate);
            selector.MessagePageTemplate = new DataTemplate(new MessageComponentTemplate { parentValues = new object[0], root = this }.LoadDataTemplate);
            selector.LeagueTemplate = new DataTemplate(CreateLeagueCell);
            selector.MyPerformanceInfographicTemplate = CreatePerformanceChartTemplate();
            selector.MyAwardsListTemplate = new DataTemplate(LoadMyAwardsTemplate);
            selector.ManagerViewTemplate = new DataTemplate(LoadManagerViewTemplate);
            selector.LinksTemplate = new DataTemplate(CreateLinksComponentCell);
            selector.PointsSummaryTemplate = CreatePointsTemplate();
        }

        /// <summary>
        /// A league row: rank, participant and result, winners highlighted.
        /// </summary>
        object CreateParticipantCell()
        {
            return CreateLeaderboardItemTemplate().CreateContent();
        }

        /// <summary>
        /// A My Awards row under the Product / Date of Sale / Points header.
        /// </summary>
        private object LoadMyAwardsSalesItemTemplate()
        {
            return CreateSaleRowTemplate().CreateContent();
        }

        /// <summary>
        /// Manager view, selection period live, no minimum qualifier: name and target.
        /// </summary>
        private static object LoadGoalSelectionTemplate()
        {
            return CreateUserTargetTemplate().CreateContent();
        }

        /// <summary>
        /// Manager view, selection period live, with minimum qualifier: name, target and MQ target.
        /// </summary>
        private static object LoadGoalSelectionWithQualifierTemplate()
        {
            var grid = new Grid
            {
                Padding = new Thickness(10)
            };
            string[] paths = { "UserName", "DisplayTarget", "DisplayMQTarget" };
            for (int column = 0; column < paths.Length; column++)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                var label = CreateGridLabel(column, 15);
                label.SetBinding(Label.TextProperty, paths[column]);
                grid.Children.Add(label);
            }

            return new ViewCell
            {
                View = grid
            };
        }

        /// <summary>
        /// Manager view, selection period ended, no minimum qualifier: name, target and achieved.
        /// </summary>
        private static object LoadGoalProgressTemplate()
        {
            return CreateTargetRowCell();
        }

        /// <summary>
        /// Manager view, selection period ended, with minimum qualifier: the five-column row.
        /// </summary>
        private static object LoadGoalProgressWithQualifierTemplate()
        {
            return CreateMinimumQualifierTemplate().CreateContent();
        }

        private sealed partial class MessageComponentTemplate
        {
            internal sealed partial class ArticleTemplate
            {
                /// <summary>
                /// One carousel page: the article's teaser image, with its title and teaser text
                /// shown as the message page's display type allows. Tapping it opens the article.
                /// </summary>
                internal object LoadDataTemplate()
                {
                    var grid = new Grid();
                    var textLayout = new StackLayout();

                    var teaserImage = new Image();
                    teaserImage.Aspect = Aspect.AspectFill;
                    teaserImage.SetBinding(Image.SourceProperty, "TeaserImage");
                    grid.Children.Add(teaserImage);

                    textLayout.VerticalOptions = LayoutOptions.End;

                    var titleLabel = new Label();
                    titleLabel.Style = FindStaticResource(root, "messagePageHubComponentTitleLabelStyle") as Style;
                    titleLabel.SetBinding(Label.TextProperty, "Title");
                    titleLabel.SetBinding(VisualElement.IsVisibleProperty, "ShowTitle");
                    textLayout.Children.Add(titleLabel);

                    var teaserLabel = new Label();
                    teaserLabel.Style = FindStaticResource(root, "messagePageHubComponentTeaserLabelStyle") as Style;
                    teaserLabel.SetBinding(Label.TextProperty, "TeaserText");
                    teaserLabel.SetBinding(VisualElement.IsVisibleProperty, "ShowTeaserText");
                    textLayout.Children.Add(teaserLabel);
                    grid.Children.Add(textLayout);

                    var tap = new TapGestureRecognizer();
                    tap.Tapped += root.MessageArticle_Tapped;
                    grid.GestureRecognizers.Add(tap);
                    return grid;
                }
            }
        }
    }
}
