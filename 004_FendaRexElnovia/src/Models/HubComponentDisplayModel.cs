/*
 * Defines hub display models: component models derive from HubComponentDisplayModel for an Id and
 * DisplayOrder. Each component kind, such as league, message, performance, goal quest, awards,
 * claim form, links and manager view, pairs its model with data classes holding the rows a view
 * binds to. Several constructors and initializers preset GroupId to AppConstants.GroupId.Invalid
 * and create empty collections, so a model can be filled piece by piece.
 * MessageDisplayModelData.SetTitleAndTextVisibilityForArticles maps a display type to each
 * article's title and teaser visibility.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FendaRex.Elnovia.Constants;
using Newtonsoft.Json;
using Xamarin.Forms;
namespace FendaRex.Elnovia.Models
{
    /// <summary>
    /// Base class to represent a Hub component.
    /// Note: All Hub components derived from this class.
    /// </summary>
    public class HubComponentDisplayModel
    {
        /// <summary>
        /// Id starts empty and DisplayOrder at -1, so an instance never yet placed carries a value
        /// distinct from any position of 0 or above.
        /// </summary>
        public HubComponentDisplayModel()
        {
            this.Id = string.Empty;
            this.DisplayOrder = -1L;
        }
        public string Id { get; set; }
        public long DisplayOrder { get; set; }
    }

    public class CmsPageDisplayModel : HubComponentDisplayModel
    {
        public string Body { get; set; }
    }

    public class PointsSummaryDisplayModel : HubComponentDisplayModel
    {
        public string Name { get; set; }
        public bool IsToDisplayAvaliableBalance { get; set; }
        public bool IsToDisplayEarnedPoints { get; set; }
        public bool IsToDisplayRedemeedPoints { get; set; }
        public string DisplayName { get; set; }
        public string Culture { get; set; }
        /// <summary>
        /// These four properties map JSON keys whose spelling differs from the property name; the
        /// rest are matched by their own names.
        /// </summary>
        [JsonProperty("avaliableBalanceLabel")]
        public string AvaliableBalanceLable { get; set; }
        /// <summary>
        /// EarnedPointLable, RedeemedPointsLable and TempliateContent are typed object and accept
        /// any JSON value, unlike the string AvaliableBalanceLable.
        /// </summary>
        [JsonProperty("earnedPointsLabel")]
        public object EarnedPointLable { get; set; }
        [JsonProperty("redemeedPointsLabel")]
        public object RedeemedPointsLable { get; set; }
        [JsonProperty("htmlContent")]
        public object TempliateContent { get; set; }
        public bool displayContent { get; set; }
        public string pointsStatementLink { get; set; }
        public bool pointsStatement { get; set; }
        /// <summary>
        /// The point totals are strings, so their display format is fixed by whoever sets them, not
        /// here.
        /// </summary>
        public string EarnedPoints { get; set; }
        public string RedeemedPoints { get; set; }
        public string AvailablePoints { get; set; }
    }

    public class MessagePageDisplayModel : HubComponentDisplayModel
    {
        public MessageDisplayModelData Data { get; set; }
        public long GroupId { get; set; }
    }

    public class MessageDisplayModelData
    {
        public string Id { get; set; }
        public string DisplayType { get; set; }
        public ObservableCollection<MessageArticle> Articles { get; set; }
        public ObservableCollection<ArticleCategory> Categories { get; set; }

        /// <summary>
        /// Does nothing when DisplayType is null or whitespace or Articles is null; otherwise it
        /// picks one pair of flags and writes it to every article.
        /// </summary>
        public void SetTitleAndTextVisibilityForArticles()
        {
            if (!string.IsNullOrWhiteSpace(this.DisplayType) && this.Articles != null)
            {
                // Both flags start true, so a DisplayType matching none of the three constants
                // leaves titles and teaser text shown.
                bool ShowTitle = true;
                bool ShowTeaserText = true;

                // string.Equals here is ordinal and case-sensitive, so DisplayType must match the
                // constant exactly. Example: TeaserImage hides both, TeaserImageAndTitle shows
                // only the title.
                if (this.DisplayType.Equals(AppConstants.MessageDisplayType.TeaserImage))
                {
                    ShowTitle = false;
                    ShowTeaserText = false;
                }
                else if (this.DisplayType.Equals(AppConstants.MessageDisplayType.TeaserImageAndTitle))
                {
                    ShowTitle = true;
                    ShowTeaserText = false;
                }
                else if (this.DisplayType.Equals(AppConstants.MessageDisplayType.TeaserImageAndTitleAndTeaserCopy))
                {
                    ShowTitle = true;
                    ShowTeaserText = true;
                }

                // Each article's flags are overwritten, including any set earlier, and a null
                // element in Articles throws NullReferenceException here.
                foreach (MessageArticle article in this.Articles)
                {
                    article.ShowTitle = ShowTitle;
                    article.ShowTeaserText = ShowTeaserText;
                }
            }
        }
    }

    public class MessageArticle
    {
        public string ArticleId { get; set; }
        public string MessagePageId { get; set; }
        public string ArticleDate { get; set; }
        public string Title { get; set; }
        public string TeaserText { get; set; }
        public string TeaserImage { get; set; }

        /// <summary>
        /// Filled by SetTitleAndTextVisibilityForArticles; both are false on a new article until
        /// that method runs.
        /// </summary>
        public bool ShowTitle { get; set; }
        public bool ShowTeaserText { get; set; }
    }

    public class LeagueDisplayModel : HubComponentDisplayModel
    {
        public LeagueDisplayModelData Data { get; set; }
        public long GroupId { get; set; }
        /// <summary>
        /// IsLeaguePreviousVisible and IsLeagueNextVisible are plain flags set by callers; nothing
        /// here derives them from the items.
        /// </summary>
        public bool IsLeaguePreviousVisible { get; set; }
        public bool IsLeagueNextVisible { get; set; }
    }

    public class LeagueDisplayModelData
    {
        public string TextForAboveLeague { get; set; }
        public string TextForBelowLeague { get; set; }
        /// <summary>
        /// Both counts are set independently of Items, so Items.Count and each LeagueItem's
        /// IsWinner are not derived from them.
        /// </summary>
        public int QuantityOfPosition { get; set; }
        public int WinningPositions { get; set; }
        public bool ShowParticipantColumn { get; set; }
        public bool ShowOrganisationNameColumn { get; set; }
        public bool ShowOrganisationCodeColumn { get; set; }
        public bool ShowJobRoleColumn { get; set; }

        public ObservableCollection<LeagueItem> Items { get; set; }
    }
    public class LeagueItem
    {
        public string Email { get; set; }
        public string Username { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string FullName { get; set; }
        public string OrganisationCode { get; set; }
        public string OrganisationName { get; set; }
        public string JobRole { get; set; }
        public long Rank { get; set; }
        public long Result { get; set; }
        public bool IsWinner { get; set; }
    }

    public class MyPerformanceDisplayModel : HubComponentDisplayModel
    {
        public long GroupId { get; set; }

        /// <summary>
        /// Each ToString in this hierarchy returns a fixed label, so printing a component shows its
        /// kind, not its values.
        /// </summary>
        public override String ToString()
        {
            return "My Performance component";
        }
    }
    /// <summary>
    /// The pie chart variant holds a single Level, Target and Reward, whereas the infographic
    /// variant below holds a list of MyPerformanceTarget entries.
    /// </summary>
    public class MyPerformancePieChartDisplayModel : MyPerformanceDisplayModel
    {
        public long Achieved { get; set; }
        public decimal PerfPercentage { get; set; }
        /// <summary>
        /// PerfPercentage and its display string are separate, so updating one does not update the
        /// other.
        /// </summary>
        public string PerfPercentageDisplay { get; set; }
        public string StartDate_AsString { get; set; }
        public string EndDate_AsString { get; set; }
        public string LastUpdatedDate_AsString { get; set; }
        public long Level { get; set; }
        public long Target { get; set; }
        public long Reward { get; set; }
        /// <summary>
        /// A Microcharts.Chart that stays null until a caller builds one.
        /// </summary>
        public Microcharts.Chart Chart { get; set; }
        public string SectionTitle { get; set; }

        public MyPerformancePieChartDisplayModel()
        {
            this.PerfPercentage = decimal.Zero;
        }

        public override String ToString()
        {
            return "My Performance pie chart component";
        }
    }
    public class MyPerformanceInfographicDisplayModel : MyPerformanceDisplayModel
    {
        public long Achieved { get; set; }
        public string StartDate_AsString { get; set; }
        public string EndDate_AsString { get; set; }
        public string LastUpdatedDate_AsString { get; set; }
        public Microcharts.Chart Chart { get; set; }
        /// <summary>
        /// Targets is null until assigned; no constructor in this hierarchy creates the collection.
        /// </summary>
        public ObservableCollection<MyPerformanceTarget> Targets { get; set; }

        public override String ToString()
        {
            return "My Performance infographic component";
        }
    }
    public class MyPerformanceTarget
    {
        public long Level { get; set; }
        public long Target { get; set; }
        public long Reward { get; set; }
    }

    public class GoalQuestDisplayModel : HubComponentDisplayModel
    {
        public long GroupId { get; set; }
        public bool IsGoalQuestPreviousVisible { get; set; }
        public bool IsGoalQuestNextVisible { get; set; }
        public GoalQuestData RewardsData { get; set; }
        public GoalQuestData MQData { get; set; }
        public Microcharts.Chart Chart { get; set; }
        public Microcharts.Chart MinimumQualifierChart { get; set; }
        /// <summary>
        /// isMinimumQualifier also exists on GoalQuestData and GoalQuestItem; the three are
        /// separate fields with no code keeping them equal.
        /// </summary>
        public bool isMinimumQualifier { get; set; }
        public bool InfoGraphicStatus { get; set; }
        public bool ListViewStatus { get; set; }
        /// <summary>
        /// GoalPercentage is a decimal and GQPercentShow its text form; each is set on its own.
        /// </summary>
        public decimal GoalPercentage { get; set; }
        public string GQPercentShow { get; set; }
        public decimal MQGoalPercentage { get; set; }
        public bool isMQConfigured { get; set; }

        public override String ToString()
        {
            return "Goal Quest component";
        }

        /// <summary>
        /// GroupId starts at AppConstants.GroupId.Invalid and each GoalQuestData gets its own empty
        /// Rewards collection, so callers can add GoalQuestItem entries without null checks; their
        /// dates, Achievement and qualifier values remain null.
        /// </summary>
        public GoalQuestDisplayModel()
        {
            this.GroupId = AppConstants.GroupId.Invalid;
            RewardsData = new GoalQuestData() { Rewards = new ObservableCollection<GoalQuestItem>() };
            MQData = new GoalQuestData() { Rewards = new ObservableCollection<GoalQuestItem>() };
        }
    }

    public class GoalQuestData
    {
        public string GoalSelectionStartDate { get; set; }
        public string GoalSelectionEndDate { get; set; }
        /// <summary>
        /// Nullable longs, so a value never set reads null rather than 0.
        /// </summary>
        public long? Achievement { get; set; }
        public bool isMinimumQualifier { get; set; }
        public long? MinimumQualifierAchieved { get; set; }
        public string MQEndDate { get; set; }
        public ObservableCollection<GoalQuestItem> Rewards { get; set; }
        public long? MinimumQualifierList { get; set; }
    }

    public class GoalQuestItem
    {
        public long TargetLevel { get; set; }
        public long Target { get; set; }
        public long Points { get; set; }
        public string Id { get; set; }
        public bool IsSelected { get; set; }
        /// <summary>
        /// MQTarget is a string while Target is a long, so the two are filled separately.
        /// </summary>
        public string MQTarget { get; set; }
        public bool isMinimumQualifier { get; set; }
    }

    public class MyAwardsDisplayModel : HubComponentDisplayModel
    {
        public long GroupId { get; set; }

        /// <summary>
        /// GroupId starts at AppConstants.GroupId.Invalid; the infographic and list subclasses
        /// inherit this through the implicit call to this constructor.
        /// </summary>
        public MyAwardsDisplayModel()
        {
            this.GroupId = AppConstants.GroupId.Invalid;
        }
        public override String ToString()
        {
            return "MyAwards model";
        }
    }
    public class MyAwardsInfographicDisplayModel : MyAwardsDisplayModel
    {
        public MyAwardsInfographicData InfographicData { get; set; }

        public override String ToString()
        {
            return "MyAwards Infographic model";
        }
    }

    /// <summary>
    /// Has no members, so an InfographicData value carries only its type and whether it is null.
    /// </summary>
    public class MyAwardsInfographicData
    {
    }

    public class MyAwardsListDisplayModel : MyAwardsDisplayModel
    {
        public MyAwardsListData ListData { get; set; }
        public bool IsMyAwardsPreviousVisible { get; set; }
        public bool IsMyAwardsNextVisible { get; set; }
        /// <summary>
        /// Recomputed on each read with no change notification. Example: a null ListData, a null
        /// Items or zero items gives true; three items give false.
        /// </summary>
        public bool ShowNodataAvailable => ListData?.Items == null || ListData.Items.Count == 0;
    }

    public class MyAwardsListData
    {
        public IList<MyAwardsSale> Items { get; set; }
    }

    public class MyAwardsSale
    {
        public string SaleId { get; set; }
        public long Points { get; set; }
        /// <summary>
        /// Each date is held both as a DateTimeOffset and as a string; nothing here keeps the pair
        /// in step, so whoever sets one must set the other.
        /// </summary>
        public DateTimeOffset DateOfSale_DateTimeOffset { get; set; }
        public DateTimeOffset DateOfClaim_DateTimeOffset { get; set; }
        public string DateOfSale_OnlyDateAsString { get; set; }
        public string DateOfClaim_OnlyDateAsString { get; set; }
        public string Description { get; set; }
        public string Product { get; set; }
        public long Quantity { get; set; }
        public double Value { get; set; }
        public string SellingUser { get; set; }
    }

    public class ClaimFormDisplayModel : HubComponentDisplayModel
    {
        /// <summary>
        /// Property initializers give every new instance a ClaimFormData and an Invalid GroupId;
        /// that ClaimFormData's Items and IncludedColumns still start null.
        /// </summary>
        public ClaimFormData Data { get; set; } = new ClaimFormData();
        public long GroupId { get; set; } = AppConstants.GroupId.Invalid;
        public bool IsClaimFormsPreviousVisible { get; set; }
        public bool IsClaimFormsNextVisible { get; set; }
    }

    public class ClaimFormData
    {
        public bool CanClaim { get; set; }
        public string Instructions { get; set; }
        public string Name { get; set; }
        public ObservableCollection<Sale> Items { get; set; }
        public List<IncludedColumn> IncludedColumns { get; set; }
    }

    public class Sale
    {
        public string SaleId { get; set; }
        /// <summary>
        /// Claim state is stored both as ClaimStatusName with its display name and as four separate
        /// bool flags, all set independently.
        /// </summary>
        public bool CanBeClaimed { get; set; }
        public string ClaimStatusName { get; set; }
        public string ClaimStatusDisplayName { get; set; }
        public string Description { get; set; }
        public string Product { get; set; }
        public long Quantity { get; set; }
        public double Value { get; set; }
        /// <summary>
        /// As in MyAwardsSale, each date comes as a DateTimeOffset plus an only-date string, set
        /// separately.
        /// </summary>
        public DateTimeOffset SaleDateTimeOffset { get; set; }
        public string OnlySaleDateAsString { get; set; }
        public DateTimeOffset ClaimDateTimeOffset { get; set; }
        public string OnlyClaimDateAsString { get; set; }
        public string SellingUser { get; set; }
        public bool IsAvailableForClaiming { get; set; }
        public bool IsClaimedByAnother { get; set; }
        public bool IsClaimedBySelf { get; set; }
        public string ChallengeReason { get; set; }
    }

    public class LinksDisplayModel : HubComponentDisplayModel
    {
        public LinksData Data { get; set; }
        public long GroupId { get; set; }
    }

    public class LinksData
    {
        public ObservableCollection<LinkItem> Links { get; set; }
    }

    public class LinkItem
    {
        public string DisplayName { get; set; }
        public string Link { get; set; }
    }

    public class ManagerViewDisplayModel : HubComponentDisplayModel
    {
        public bool IsMinimumQualifierEnabled { get; set; }
        public int GoalSelectedParticipantCount { get; set; }
        public int GoalNotSelectedParticipantCount { get; set; }
        public string GoalSelectionLastDate { get; set; }
        /// <summary>
        /// The participant lists start null and the count fields are separate ints, so a count need
        /// not equal its list's length.
        /// </summary>
        public List<ManagerViewParticipant> ParticipantGoalAchieved { get; set; }
        public long ManagerEarnedPoints { get; set; }
        public List<ManagerViewParticipant> ParticipantsGoalSelection { get; set; }
        public int ParticipantsAchivedTargetCount { get; set; }
        public int ParticipantsNotAchivedTargetCount { get; set; }
        public string PromotionLastDate { get; set; }
        public bool CanSelectTarget { get; set; }
        /// <summary>
        /// The four height ints are set by callers; nothing in this class computes them from the
        /// participant counts.
        /// </summary>
        public int HeightForSelectTarget { get; set; }
        public int HeightForSelectTargetOver { get; set; }
        public int HeightRequestForMQEnabled { get; set; }
        public int HeightRequestForMQDisabled { get; set; }
    }
}
