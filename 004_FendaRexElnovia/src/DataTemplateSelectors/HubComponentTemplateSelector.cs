/*
 * Picks the Xamarin.Forms DataTemplate for a hub item from its runtime display-model type. Each
 * template is a settable property that should be assigned before items are rendered.
 * OnSelectTemplate tests the item against twelve display-model types in a fixed order and returns
 * the template of the first match, or null when none matches.
 */
using FendaRex.Elnovia.Models;
using Xamarin.Forms;

namespace FendaRex.Elnovia.DataTemplateSelectors
{
    class HubComponentTemplateSelector : DataTemplateSelector
    {
        public DataTemplate PointsSummaryTemplate { get; set; }

        public DataTemplate ManagerViewTemplate { get; set; }

        public DataTemplate CmsPageTemplate { get; set; }

        public DataTemplate MessagePageTemplate { get; set; }

        public DataTemplate LeagueTemplate { get; set; }

        public DataTemplate MyPerformanceInfographicTemplate { get; set; }

        public DataTemplate MyPerformancePieChartTemplate { get; set; }

        public DataTemplate GoalQuestTemplate { get; set; }

        public DataTemplate MyAwardsInfographicTemplate { get; set; }

        public DataTemplate MyAwardsListTemplate { get; set; }
        public DataTemplate ClaimFormTemplate { get; set; }

        public DataTemplate LinksTemplate { get; set; }

        /// <summary>
        /// The is checks also match subclasses. If one display model derives from another that is
        /// listed later, the earlier check wins, so the order of these branches decides the
        /// template.
        /// </summary>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is PointsSummaryDisplayModel)
            {
                // A template property left unset makes this return null for its matching item.
                return PointsSummaryTemplate;
            }
            else if (item is ManagerViewDisplayModel)
            {
                return ManagerViewTemplate;
            }
            else if (item is CmsPageDisplayModel)
            {
                return CmsPageTemplate;
            }
            else if (item is MessagePageDisplayModel)
            {
                return MessagePageTemplate;
            }
            else if (item is LeagueDisplayModel)
            {
                return LeagueTemplate;
            }
            else if (item is MyPerformanceInfographicDisplayModel)
            {
                return MyPerformanceInfographicTemplate;
            }
            else if (item is MyPerformancePieChartDisplayModel)
            {
                return MyPerformancePieChartTemplate;
            }
            else if (item is GoalQuestDisplayModel)
            {
                return GoalQuestTemplate;
            }
            else if (item is MyAwardsInfographicDisplayModel)
            {
                return MyAwardsInfographicTemplate;
            }
            else if (item is MyAwardsListDisplayModel)
            {
                return MyAwardsListTemplate;
            }
            else if (item is ClaimFormDisplayModel)
            {
                return ClaimFormTemplate;
            }
            else if (item is LinksDisplayModel)
            {
                return LinksTemplate;
            }
            // Reached for null items and for any type not listed above.
            return null;
        }
    }
}
