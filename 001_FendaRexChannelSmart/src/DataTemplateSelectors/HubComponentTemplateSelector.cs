/*
 * Chooses the DataTemplate for each hub component row by the item's Type, so a list can show each
 * kind of component with its own layout. The page that creates the selector fills the template
 * properties first, and OnSelectTemplate only reads them, so a property left unset makes its type
 * render with a null template. MyAwards is the one type whose choice also depends on the item's
 * Payload.
 */
using FendaRex.Elnovia.Services;
using Xamarin.Forms;
using System;
using System.Collections.Generic;
using FendaRex.Elnovia.Models;
using Plugin.Multilingual;

namespace FendaRex.Elnovia.DataTemplateSelectors {
    /// <summary>
    /// Each template property maps to one enum case below, except MyAwards, which has two because
    /// its layout follows the payload's runtime type.
    /// </summary>
    public class HubComponentTemplateSelector : DataTemplateSelector {
        public DataTemplate CmsPageTemplate {
            get;
            set;
        }
        public DataTemplate MessagePageTemplate {
            get;
            set;
        }

        public DataTemplate LeagueTemplate {
            get;
            set;
        }

        public DataTemplate MyPerformanceInfographicTemplate {
            get;
            set;
        }

        public DataTemplate MyPerformancePieChartTemplate {
            get;
            set;
        }

        public DataTemplate GoalQuestTemplate {
            get;
            set;
        }

        public DataTemplate MyAwardsInfographicTemplate {
            get;
            set;
        }

        public DataTemplate MyAwardsListTemplate {
            get;
            set;
        }

        public DataTemplate ClaimFormTemplate {
            get;
            set;
        }

        public DataTemplate LinksTemplate {
            get;
            set;
        }

        
        /// <summary>
        /// The item is cast with as, so anything that is not a HubComponentItem, or null, leaves
        /// CategoryName null, and reading its Type then throws a NullReferenceException.
        /// </summary>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container) {

            var CategoryName = item as HubComponentItem;
            // Stays null for any Type value without a matching case, and that null is what the
            // list receives.
            DataTemplate returnTemplate = null;
            //*  Selects appropriate template based on the hub component's type  */
            switch (CategoryName.Type) {

                case HubComponentTypeEnum.CMSPage:
                    returnTemplate = this.CmsPageTemplate;
                    break;
                case HubComponentTypeEnum.MessageCenter:
                    returnTemplate = this.MessagePageTemplate;
                    break;
                case HubComponentTypeEnum.League:
                    returnTemplate = this.LeagueTemplate;
                    break;
                case HubComponentTypeEnum.MyPerformanceInfographic:
                    returnTemplate = this.MyPerformanceInfographicTemplate;
                    break;
                case HubComponentTypeEnum.MyPerformancePieChart:
                    returnTemplate = this.MyPerformancePieChartTemplate;
                    break;
                case HubComponentTypeEnum.GoalQuest:
                    returnTemplate = this.GoalQuestTemplate;
                    break;
                // For example, a Payload of List<VoucherClass> picks MyAwardsListTemplate, while a
                // single object or a list of another element type picks the infographic.
                case HubComponentTypeEnum.MyAwards:
                    // Only when Payload passes either type test does the list layout apply; any
                    // other payload, null included, gets the infographic.
                    if (CategoryName.Payload is List<CcMyAwards> inForgradeItem || CategoryName.Payload is List<VoucherClass>) {
                        returnTemplate = this.MyAwardsListTemplate;
                    } else {
                        returnTemplate = this.MyAwardsInfographicTemplate;
                    }
                    break;
                case HubComponentTypeEnum.ClaimForm:
                    returnTemplate = this.ClaimFormTemplate;
                    break;
                case HubComponentTypeEnum.Link:
                    returnTemplate = this.LinksTemplate;
                    break;
            }
            return returnTemplate;
        }
  

    }
}
