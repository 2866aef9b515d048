using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Newtonsoft.Json;

namespace FendaRex.Elnovia.Models
{

    /// <summary>
    /// One DTO for every page component type; each component fills only the members for its own
    /// kind (article list, league table, target, goal reward, claimable sales), so any member may
    /// be null for a given component.
    /// </summary>
    public class ComponentData
    {
        [JsonProperty("LiveContent")]
        public string LiveContent { get; set; }
        [JsonProperty("Id")]
        public string Id { get; set; }
        [JsonProperty("DisplayType")]
        public string[] DisplayType { get; set; }
        [JsonProperty("Articles")]
        public ObservableCollection<Article> Articles { get; set; }
        [JsonProperty("Categories")]
        public ObservableCollection<ArticleCategory> Categories { get; set; }
        [JsonProperty("TextForAboveLeague")]
        public string TextForAboveLeague { get; set; }
        [JsonProperty("TextForBelowLeague")]
        public string TextForBelowLeague { get; set; }
        /// <summary>
        /// Nullable so that a component without a league table deserializes without a default of 0
        /// that would read as "no positions".
        /// </summary>
        [JsonProperty("QuantityOfPosition")]
        public int? QuantityOfPosition { get; set; }
        /// <summary>
        /// Has no JsonProperty and its name matches no JSON key here, so deserialization never sets
        /// it; it keeps whatever value the app assigns after reading QuantityOfPosition.
        /// </summary>
        public int NumberOfParticipants { get; set; }
        [JsonProperty("WinningPositions")]
        public int? WinningPositions { get; set; }
        /// <summary>
        /// Also outside the JSON mapping; it stays 0 unless app code copies it from
        /// WinningPositions.
        /// </summary>
        public int NumberOfWinners { get; set; }
        [JsonProperty("ShowParticipantColumn")]
        public bool? ShowParticipantColumn { get; set; }
        [JsonProperty("ShowOrganisationNameColumn")]
        public bool? ShowOrganisationNameColumn { get; set; }
        [JsonProperty("ShowOrganisationCodeColumn")]
        public bool? ShowOrganisationCodeColumn { get; set; }
        [JsonProperty("ShowJobRoleColumn")]
        public bool? ShowJobRoleColumn { get; set; }
        [JsonProperty("ShowRank")]
        public bool? ShowRank { get; set; }
        [JsonProperty("ShowResult")]
        public bool? ShowResult { get; set; }
        [JsonProperty("Items")]
        public List<Item> Items { get; set; }
        /// <summary>
        /// Achieved and Achievement are separate JSON keys; each component type sends one of them,
        /// so code must read the one its component type supplies.
        /// </summary>
        [JsonProperty("Achieved")]
        public long? Achieved { get; set; }
        /// <summary>
        /// Dates are kept as raw strings, so no culture or time zone is applied during
        /// deserialization; any parsing happens where they are displayed.
        /// </summary>
        [JsonProperty("StartDate")]
        public string StartDate { get; set; }
        [JsonProperty("EndDate")]
        public string EndDate { get; set; }
        [JsonProperty("LastUpdated")]
        public string LastUpdated { get; set; }
        [JsonProperty("Targets")]
        public Target[] Targets { get; set; }
        [JsonProperty("WindowState")]
        public string WindowState { get; set; }
        [JsonProperty("DisplayName")]
        public string DisplayName { get; set; }
        /// <summary>
        /// A single Reward, not an array, even though the name is plural; a JSON array under this
        /// key would fail to deserialize.
        /// </summary>
        [JsonProperty("SelectedRewards")]
        public Reward SelectedRewards { get; set; }
        [JsonProperty("ShowDetailedRewards")]
        public bool? ShowDetailedRewards { get; set; }
        [JsonProperty("PromotionEndDate")]
        public string PromotionEndDate { get; set; }
        [JsonProperty("GoalSelectionStartDate")]
        public string GoalSelectionStartDate { get; set; }
        [JsonProperty("GoalSelectionEndDate")]
        public string GoalSelectionEndDate { get; set; }
        [JsonProperty("Achievement")]
        public long? Achievement { get; set; }
        [JsonProperty("HtmlContent")]
        public string HtmlContent { get; set; }
        [JsonProperty("Rewards")]
        public Reward[] Rewards { get; set; }
        [JsonProperty("Data")]
        public DataData Data { get; set; }
        [JsonProperty("CanClaim")]
        public bool? CanClaim { get; set; }
        [JsonProperty("Instructions")]
        public string Instructions { get; set; }
        [JsonProperty("Name")]
        public string Name { get; set; }
        /// <summary>
        /// The key starts with a lowercase letter, unlike its neighbours; the JsonProperty name
        /// must match the service exactly.
        /// </summary>
        [JsonProperty("includedColumns")]
        public List<IncludedColumn> IncludedColumns { get; set; }
        [JsonProperty("DataItems")]
        public ItemElement[] DataItems { get; set; }
        [JsonProperty("Links")]
        public Link[] Links { get; set; }
        [JsonProperty("IsToDisplayAvaliableBalance")]
        public bool IsToDisplayAvaliableBalance { get; set; }
        [JsonProperty("IsToDisplayRedemeedPoints")]
        public bool IsToDisplayRedemeedPoints { get; set; }
        [JsonProperty("IsToDisplayEarnedPoints")]
        public bool IsToDisplayEarnedPoints { get; set; }
        [JsonProperty("avaliableBalanceLabel")]
        public string AvaliableBalanceLable { get; set; }
        [JsonProperty("earnedPointsLabel")]
        public object EarnedPointLable { get; set; }
        [JsonProperty("redemeedPointsLabel")]
        public object RedeemedPointsLable { get; set; }
        [JsonProperty("htmlContent")]
        public object TempliateContent { get; set; }
        [JsonProperty("displayContent")]
        public bool displayContent { get; set; }
        [JsonProperty("pointsStatement")]
        public bool pointsStatement { get; set; }
        [JsonProperty("pointsStatementLink")]
        public string pointsStatementLink { get; set; }
        [JsonProperty("IsMinimumQualifier")]
        public bool IsMinimumQualifier { get; set; }
        [JsonProperty("IsMinimumQualifierEnabled")]
        public bool IsMinimumQualifierEnabled { get; set; }
        [JsonProperty("MinimumQualifier")]
        public Reward MinimumQualifier { get; set; }
        [JsonProperty("MinimumQualifierAchived")]
        public long? MinimumQualifierAchived { get; set; }
        [JsonProperty("CanSelectTarget")]
        public bool CanSelectTarget { get; set; }
        [JsonProperty("GoalSelectedParticipantCount")]
        public int GoalSelectedParticipantCount { get; set; }
        [JsonProperty("GoalNotSelectedParticipantCount")]
        public int GoalNotSelectedParticipantCount { get; set; }
        [JsonProperty("ManagerEarnedPoints")]
        public long ManagerEarnedPoints { get; set; }
        [JsonProperty("ParticipantsGoalSelection")]
        public List<ManagerViewParticipant> ParticipantsGoalSelection { get; set; }
        [JsonProperty("ParticipantGoalAchieved")]
        public List<ManagerViewParticipant> ParticipantGoalAchieved { get; set; }
        [JsonProperty("ParticipantsAchivedTargetCount")]
        public int ParticipantsAchivedTargetCount { get; set; }
        [JsonProperty("ParticipantsNotAchivedTargetCount")]
        public int ParticipantsNotAchivedTargetCount { get; set; }
        [JsonProperty("PromotionLastDate")]
        public string PromotionLastDate { get; set; }
    }

    public class HubPageData
    {
        [JsonProperty("Id")]
        public string Id { get; set; }
        [JsonProperty("Components")]
        public List<Component> Components { get; set; }
    }

    public class Component
    {
        [JsonProperty("Id")]
        public string Id { get; set; }
        [JsonProperty("Type")]
        public string Type { get; set; }
        [JsonProperty("DisplayOrder")]
        public long DisplayOrder { get; set; }
        [JsonProperty("GroupId")]
        public long? GroupId { get; set; }
        [JsonProperty("Data")]
        public ComponentData Data { get; set; }
    }

    /// <summary>
    /// A participant row of the manager goal quest view; the members are the view's binding paths.
    /// </summary>
    public class ManagerViewParticipant
    {
        public string UserName { get; set; }
        public string DisplayTarget { get; set; }
        public string DisplayAchived { get; set; }
        public string DisplayMQTarget { get; set; }
        public string DisplayMQAchieved { get; set; }
        public bool IsMinimumQualifierEnabled { get; set; }
    }

    public class IncludedColumn
    {
    }

    public partial class Article
    {
        [JsonProperty("Id")]
        public string Id { get; set; }
        [JsonProperty("ArticleDate")]
        public string ArticleDate { get; set; }
        [JsonProperty("Title")]
        public string Title { get; set; }
        [JsonProperty("TeaserText")]
        public string TeaserText { get; set; }
        [JsonProperty("TeaserImage")]
        public string TeaserImage { get; set; }
    }

    public partial class DataData
    {
        [JsonProperty("NoOfSales")]
        public long NoOfSales { get; set; }
        [JsonProperty("Points")]
        public long Points { get; set; }
    }

    public partial class ItemElement
    {
        [JsonProperty("SaleId")]
        public string SaleId { get; set; }
        /// <summary>
        /// ClaimStatus here is a DataType object with display name, name and index, while
        /// Item.ClaimStatus uses a separate ClaimStatus type; the two classes are not
        /// interchangeable.
        /// </summary>
        [JsonProperty("ClaimStatus")]
        public DataType ClaimStatus { get; set; }
        [JsonProperty("DateOfStatusChange")]
        public DateTimeOffset? DateOfStatusChange { get; set; }
        [JsonProperty("attributes")]
        public Attribute[] Attributes { get; set; }
        [JsonProperty("sellerId")]
        public string SellerId { get; set; }
        [JsonProperty("ProductId")]
        public string ProductId { get; set; }
        /// <summary>
        /// Typed as object, so whatever JSON arrives (null, string or object) deserializes without
        /// error; callers must check its runtime type before use.
        /// </summary>
        [JsonProperty("LastClaimById")]
        public object LastClaimById { get; set; }
        [JsonProperty("dateOfSale")]
        public DateTimeOffset? DateOfSale { get; set; }
        [JsonProperty("dateOfClaim")]
        public DateTimeOffset? DateOfClaim { get; set; }
        [JsonProperty("points")]
        public long? Points { get; set; }
        [JsonProperty("CanBeClaimed")]
        public bool CanBeClaimed { get; set; }
        [JsonProperty("CanBeChallenged")]
        public bool CanBeChallenged { get; set; }
        [JsonProperty("CanBeResolved")]
        public bool CanBeResolved { get; set; }
    }

    public partial class Attribute
    {
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("dataType")]
        public DataType DataType { get; set; }
        [JsonProperty("valueAsString")]
        public string ValueAsString { get; set; }
        [JsonProperty("valueAsDate")]
        public DateTimeOffset? ValueAsDate { get; set; }
        [JsonProperty("attributeLocation")]
        public string AttributeLocation { get; set; }
    }

    public partial class DataType
    {
        [JsonProperty("displayName")]
        public string DisplayName { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        /// <summary>
        /// Index orders or identifies the status or data type; long matches the width the service
        /// may send without overflow.
        /// </summary>
        [JsonProperty("index")]
        public long Index { get; set; }
    }
    public partial class Item
    {

        [JsonProperty("Email")]
        public string Email { get; set; }
        [JsonProperty("Username")]
        public string Username { get; set; }
        [JsonProperty("FirstName")]
        public string FirstName { get; set; }
        [JsonProperty("LastName")]
        public string LastName { get; set; }
        [JsonProperty("OrganisationCode")]
        public string OrganisationCode { get; set; }
        [JsonProperty("OrganisationName")]
        public string OrganisationName { get; set; }
        [JsonProperty("JobRole")]
        public string JobRole { get; set; }


        [JsonProperty("Rank")]
        public long? Rank { get; set; }
        [JsonProperty("Result")]
        public long? Result { get; set; }

        [JsonProperty("SaleId")]
        public string SaleId { get; set; }
        [JsonProperty("attributes")]
        public Attribute[] Attributes { get; set; }
        [JsonProperty("dateOfSale")]
        public DateTimeOffset? DateOfSale { get; set; }
        [JsonProperty("dateOfClaim")]
        public DateTimeOffset? DateOfClaim { get; set; }
        [JsonProperty("points")]
        public long? Points { get; set; }
        [JsonProperty("SellerId")]
        public string SellerId { get; set; }
        /// <summary>
        /// The ClaimStatus type is not defined in this file.
        /// </summary>
        [JsonProperty("ClaimStatus")]
        public ClaimStatus ClaimStatus { get; set; }

        [JsonProperty("CanBeClaimed")]
        public bool CanBeClaimed { get; set; }
        /// <summary>
        /// Lower-case property name matches the JSON key; the attribute is still what binds it, so
        /// renaming the property alone does not affect deserialization.
        /// </summary>
        [JsonProperty("dateOfStatusChange")]
        public DateTimeOffset? dateOfStatusChange { get; set; }

        /// <summary>
        /// Has no JsonProperty, but Json.NET still binds it case-insensitively to an
        /// "IncludedColumns" key if present; otherwise it stays null until set in code.
        /// </summary>
        public List<IncludedColumn> IncludedColumns { get; set; }
    }



    public partial class Link
    {
        [JsonProperty("DisplayName")]
        public string DisplayName { get; set; }
        /// <summary>
        /// Named LinkLink because a member cannot share its enclosing class name Link; the JSON key
        /// remains "Link".
        /// </summary>
        [JsonProperty("Link")]
        public string LinkLink { get; set; }
        [JsonProperty("Target")]
        public string Target { get; set; }
    }

    public partial class Reward
    {
        [JsonProperty("Id")]
        public string Id { get; set; }
        [JsonProperty("TargetLevel")]
        public long TargetLevel { get; set; }
        [JsonProperty("Target")]
        public long Target { get; set; }
        [JsonProperty("Points")]
        public long Points { get; set; }
        [JsonProperty("RewardDescription")]
        public string RewardDescription { get; set; }
        [JsonProperty("ImageUrl")]
        public string ImageUrl { get; set; }
        [JsonProperty("Selected")]
        public bool Selected { get; set; }
    }
    public partial class Target
    {
        [JsonProperty("Level")]
        public long Level { get; set; }
        /// <summary>
        /// TargetTarget for the same reason: a member cannot be named Target inside class Target.
        /// </summary>
        [JsonProperty("Target")]
        public long TargetTarget { get; set; }
        [JsonProperty("Reward")]
        public long Reward { get; set; }
    }

#if false // one copy: the fuller class stands in 004_FendaRexElnovia/src/Models
    public partial class MyProfileExtension
    {
        /// <summary>
        /// No JsonProperty attributes; Json.NET matches keys case-insensitively, so these
        /// camel-case names bind to the service's keys as they are.
        /// </summary>
        public string userId { get; set; }
        /// <summary>
        /// The object-typed members accept any JSON value, including null, without failing
        /// deserialization.
        /// </summary>
        public object salesManagerId { get; set; }
        public object userName { get; set; }
        public string dialCode { get; set; }
        public object mobilePhoneNumber { get; set; }
        public string gender { get; set; }
        public string birthMonth { get; set; }
        public string salesManagerEmailId { get; set; }
        public string branchId { get; set; }
        public string culture { get; set; }
        public bool isPreMigratedUser { get; set; }
        public object profilePicture { get; set; }
        public object identityType { get; set; }
        public string identityNumber { get; set; }
    }
#endif

    public partial class Instance
    {
        [JsonProperty("code")]
        public string Code { get; set; }
        [JsonProperty("clientName")]
        public string ClientName { get; set; }
        [JsonProperty("apiInstanceURL")]
        public string ApiInstanceUrl { get; set; }
        /// <summary>
        /// Client and environment keys come from the instance lookup and identify which backend the
        /// app talks to along with ApiInstanceUrl.
        /// </summary>
        [JsonProperty("clientKey")]
        public string ClientKey { get; set; }
        [JsonProperty("environmentKey")]
        public string EnvironmentKey { get; set; }
        [JsonProperty("logoUrl")]
        public string LogoUrl { get; set; }
        /// <summary>
        /// Colors are strings as sent; converting them to Xamarin.Forms colors is left to the
        /// consumer.
        /// </summary>
        [JsonProperty("primaryColor")]
        public string PrimaryColor { get; set; }
        [JsonProperty("secondaryColor")]
        public string SecondaryColor { get; set; }
        [JsonProperty("tertiaryColor")]
        public string TertiaryColor { get; set; }
        [JsonProperty("privacyPolicyUrl")]
        public string PrivacyPolicyUrl { get; set; }
        [JsonProperty("termsOfUseUrl")]
        public string TermsOfUseUrl { get; set; }
    }

    public partial class PointsSummaryList
    {
        public int endingBalance { get; set; }
        public int totalEarned { get; set; }
        /// <summary>
        /// A string while the other totals are int, so a numeric JSON value is read into text;
        /// arithmetic on it needs parsing first.
        /// </summary>
        public string totalRedeemed { get; set; }
        public int TotalPointsExpired { get; set; }
        public int TotalPointsDueForExpiry { get; set; }
    }

    public partial class JobRoleResponse
    {
        [JsonProperty("id")]
        public Guid Id { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("accessLevelId")]
        public Guid? AccessLevelId { get; set; }

        [JsonProperty("accessLevelDescription")]
        public string AccessLevelDescription { get; set; }

        [JsonProperty("brand")]
        public string Brand { get; set; }

        [JsonProperty("comments")]
        public string Comments { get; set; }

        [JsonProperty("isAttachedToUserOrAudience")]
        public bool IsAttachedToUserOrAudience { get; set; }
    }

    public partial class Status
    {
        public bool status { get; set; }
    }

    public partial class redirectionUrl
    {
        public string redirectUrl { get; set; }
    }

#if false // one copy: the fuller class stands in 004_FendaRexElnovia/src/Models
    public partial class RewardsSSO
    {
        [JsonProperty("redirectUrl")]
        public string RedirectURL { get; set; }
    }
#endif

#if false // one copy: the fuller class stands in 004_FendaRexElnovia/src/Models
    public partial class LanguageResponse
    {
        public string organisationUpdateMethod { get; set; }
        public string userUpdateMethod { get; set; }
        public string platformAdminEmail { get; set; }
        public bool autoAccountActivationEmail { get; set; }
        public bool autoAccountActivationReminderEmail { get; set; }
        /// <summary>
        /// Whole days; 0 is a valid value.
        /// </summary>
        public int accountActivationReminderEmailDelayInDays { get; set; }
        public bool showPointBalanceInPlatform { get; set; }
        public string ianaTimeZone { get; set; }
        public string analyticsTrackingId { get; set; }
        public string defaultPlatformLanguage { get; set; }
        public Platformlanguage[] platformLanguages { get; set; }
        public Cataloguereference[] catalogueReferences { get; set; }
        public string automatedUploadEmail { get; set; }
        public string automatedUploadFolder { get; set; }
        public bool accountCreatedEmail { get; set; }
    }
#endif

#if false // one copy: the fuller class stands in 004_FendaRexElnovia/src/Models
    public partial class Platformlanguage
    {
        public string languageCulture { get; set; }
        public string languageName { get; set; }
        /// <summary>
        /// Not part of the service payload as far as this type declares; used as UI selection state
        /// and defaults to false after deserialization.
        /// </summary>
        public bool IsSelected { get; set; }
    }
#endif

#if false // one copy: the fuller class stands in 004_FendaRexElnovia/src/Models
    public partial class Cataloguereference
    {
        public string isoCode { get; set; }
        public string catalogueId { get; set; }
    }
#endif

    public partial class TncStatus
    {
        [JsonProperty("termsAcceptedStatus")]
        public bool TermsAcceptedStatus { get; set; }
    }

#if false // one copy: the fuller class stands in 004_FendaRexElnovia/src/Models
    /// <summary>
    /// Built by the app from league Items for display; Rank and Result are non-nullable here, so
    /// null values from Item must be mapped before filling it.
    /// </summary>
    public class LeagueDisplayItem
    {
        public long Rank { get; set; }
        public string FullName { get; set; }
        public long Result { get; set; }
    }
#endif

    public class MenuArticlePageResponse
    {
        public List<MenuArticles> menuArticles { get; set; }
        public List<ArticleCategory> articleCategories { get; set; }
    }
    public class MenuArticles
    {
        public string id { get; set; }
        public string messagePageId { get; set; }
        /// <summary>
        /// Non-nullable DateTime: a missing date yields DateTime.MinValue, and a JSON null here
        /// makes Json.NET throw.
        /// </summary>
        public DateTime articleDate { get; set; }
        public string title { get; set; }
        public string teaserText { get; set; }
        public string teaserImage { get; set; }
        /// <summary>
        /// A Xamarin.Forms image object, not service data; it is filled on the client, typically
        /// from teaserImage, and has no JSON counterpart.
        /// </summary>
        public Xamarin.Forms.ImageSource source { get; set; }
        /// <summary>
        /// Links an article to ArticleCategory.Id values from the same response's
        /// articleCategories.
        /// </summary>
        public string[] categoryIds { get; set; }
    }

    public class ArticleCategory
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    public partial class CountryCulture
    {
        public string isoCode { get; set; }
        public string culture { get; set; }
    }

    public partial class MenuItem
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// object because the value can be null for top-level items or a string id for children.
        /// </summary>
        [JsonProperty("parentId")]
        public object ParentId { get; set; }

        [JsonProperty("menuId")]
        public string MenuId { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }

        /// <summary>
        /// Keyed by culture name such as "en-GB"; a missing culture key means no translation for
        /// that language.
        /// </summary>
        [JsonProperty("translations")]
        public Dictionary<string, string> Translations { get; set; }

        /// <summary>
        /// Recursive: children are MenuItem too, so the menu forms a tree of any depth and walking
        /// it needs recursion or a stack.
        /// </summary>
        [JsonProperty("children")]
        public MenuItem[] Children { get; set; }

        /// <summary>
        /// Sorting is left to callers; the service order of Children is not assumed.
        /// </summary>
        [JsonProperty("sortOrder")]
        public int SortOrder { get; set; }

        /// <summary>
        /// Holds a nested JSON document as text; it must be deserialized separately.
        /// </summary>
        [JsonProperty("attributesJson")]
        public string AttributesJson { get; set; }

        [JsonProperty("menuType")]
        public string MenuType { get; set; }

        [JsonProperty("show")]
        public bool Show { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }
    public partial class Translations
    {
        /// <summary>
        /// Binds only the "en-GB" key; other cultures in a translations object are dropped when
        /// this type is used instead of MenuItem's dictionary.
        /// </summary>
        [JsonProperty("en-GB")]
        public string enGB { get; set; }
    }

}
