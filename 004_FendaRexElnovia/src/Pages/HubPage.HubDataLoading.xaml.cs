/*
 * Builds the hub screen's component list from the hub-data service and binds it to
 * ComponentListView. FetchData makes sure a bearer token exists, requests the hub in the current
 * UI culture and deserializes the reply into the shared Data.HubPageData. It then walks the
 * components in order, matching each Type string to a display model appended to HubItems. Paged
 * sections (league, awards, claim forms) store their full lists in Global and show only a
 * first-page slice. Several sections write into page members (GoalQuestModel, MyAwardsModel,
 * ClaimModel, model) instead of locals. Any exception outside the per-component catches ends in
 * the outer catch, which falls back to the cached hub.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.DataLayer;
using Microcharts;
using Newtonsoft.Json;
using Plugin.Multilingual;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.Util;

namespace FendaRex.Elnovia.Pages
{
    public partial class HubPage : ContentPage
    {
        /// <summary>
        /// Runs its awaits on the page's own context, so the page members and ComponentListView are
        /// updated from the same flow. Both the success path and the outer catch end by clearing
        /// the network indicator, and both set IsDataReady true and IsDataNotReady false.
        /// </summary>
        private async Task FetchData()
        {
            // Shown before any network call; the success path turns it off only after FetchPoints,
            // the failure path in the outer catch.
            ShowNetworkOpIndicator(true);
            // Reused for every request below (profile, hub, points summary), so after the hub
            // request it no longer holds the hub reply.
            ServiceResponse response = null;
            try
            {
                // The profile, and with it the user's culture, is fetched only when no token is
                // held yet. A later call with a token already set keeps whatever culture is
                // active.
                if (String.IsNullOrEmpty(Data.userBearerToken))
                {
                    await this.GetUserBearerTokenAsync();
                    // Uses the token that GetUserBearerTokenAsync has just stored in
                    // Data.userBearerToken, so the two calls must stay in this order.
                    response = await App.servicesClient.FetchProfileInfoAsync(Data.userBearerToken);
                    Global.userdata = JsonConvert.DeserializeObject<UserData>(response.Content);
                    // The profile's culture string becomes the plugin's current culture and the
                    // resource culture, which the hub request below then reads back through
                    // AppResources.Culture.Name.
                    CrossMultilingual.Current.CurrentCultureInfo = new System.Globalization.CultureInfo(Global.userdata.culture);
                    AppResources.Culture = CrossMultilingual.Current.CurrentCultureInfo;
                }
                // An empty Name is what the invariant culture reports, so in that case a concrete
                // language is sent to the service instead.
                if (string.IsNullOrEmpty(AppResources.Culture.Name))
                {
                    // Falls back to en-GB only when no platform default was recorded; a set value,
                    // even an unusual one, is passed through unchanged.
                    if (Models.Global.defaultPlatformLanguage==null)
                    {
                        Models.Global.defaultPlatformLanguage = "en-GB";
                    }
                    response = await App.servicesClient.GetHubDataAsync(Data.userBearerToken, objHubId, Models.Global.defaultPlatformLanguage);
                }
                else
                {
                    response = await App.servicesClient.GetHubDataAsync(Data.userBearerToken, objHubId, AppResources.Culture.Name);
                }

                // Only a 200 reply is parsed. Any other status leaves Data.HubPageData at whatever
                // it already held, apart from the Forbidden case below.
                if (response != null && response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    try
                    {
                        // Malformed or mismatched JSON sets HubPageData to null, which sends the
                        // flow to the branch that collapses the list instead of failing the whole
                        // load.
                        Data.HubPageData = JsonConvert.DeserializeObject<HubPageData>(response.Content);
                    }
                    catch (JsonReaderException)
                    {
                        Data.HubPageData = null;
                    }
                    catch (JsonSerializationException)
                    {
                        Data.HubPageData = null;
                    }


                }
                else
                {
                    // Forbidden means the user has no hub; the alert is awaited before the list is
                    // collapsed to zero height. Other failing statuses show nothing here.
                    if (response.StatusCode == System.Net.HttpStatusCode.Forbidden)
                    {
                        await DisplayAlert("Alert", "No data available for the logged in user", "OK");
                        ComponentListView.HeightRequest = 0;
                    }
                }

                // With no hub data the list is collapsed. HubItems is not replaced in that case,
                // so the ItemsSource assignment further down binds whatever collection HubItems
                // already referenced.
                if (Data.HubPageData != null)
                {
                    if (Data.HubPageData.Components != null)
                    {
                        // A fresh collection per load, so items from an earlier call are not mixed
                        // in; it is only created when Components is non-null.
                        HubItems = new ObservableCollection<HubComponentDisplayModel>();
                        // Components are handled in the order the service returns them, and each
                        // adds at most one item to HubItems. The pointssummary and CMS checks are
                        // separate ifs, so control falls on into the later checks;
                        // managergoalquest ends with continue; from MessagePage onward the checks
                        // form one if/else-if chain.
                        foreach (Models.Component component in Data.HubPageData.Components)
                        {
                            // A points-summary section needs a second request for the user's
                            // balances, made once for each such component.
                            if (component.Type.Equals("pointssummary"))
                            {
                                PointsSummary pointsData = new PointsSummary();
                                // On a non-OK reply pointsData stays the empty PointsSummary
                                // created above, so the balances come from that object's defaults
                                // rather than from the zero strings below.
                                response = await App.servicesClient.GetUserCurrentPointsSummary(Data.userBearerToken);
                                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                                {
                                    pointsData = JsonConvert.DeserializeObject<PointsSummary>(response.Content);
                                }
                                // The three visibility flags are also stored on the page, so the
                                // last points-summary component processed decides their page-wide
                                // values.
                                ShowAvailablePoints = component.Data.IsToDisplayAvaliableBalance;
                                ShowRedeemedPoints = component.Data.IsToDisplayRedemeedPoints;
                                ShowEarnedPoints = component.Data.IsToDisplayEarnedPoints;
                               
                                // Any failure while building the model is swallowed, and the
                                // points section is simply left out of HubItems.
                                try
                                {
                                    PointsSummaryDisplayModel model = new PointsSummaryDisplayModel()
                                    {
                                        Name = component.Data.DisplayName,
                                        DisplayName = component.Data.DisplayName,
                                        displayContent = component.Data.displayContent,
                                        IsToDisplayAvaliableBalance = ShowAvailablePoints,
                                        IsToDisplayEarnedPoints = ShowEarnedPoints,
                                        pointsStatement = component.Data.pointsStatement,
                                        IsToDisplayRedemeedPoints = ShowRedeemedPoints,
                                        AvaliableBalanceLable = component.Data.AvaliableBalanceLable,
                                        RedeemedPointsLable = component.Data.RedeemedPointsLable
                                    };
                                    // An empty or missing link text falls back to a fixed English
                                    // prompt.
                                    model.pointsStatementLink = String.IsNullOrEmpty(component.Data.pointsStatementLink) ? "Click here to view the detailed statement" : component.Data.pointsStatementLink;
                                    model.EarnedPointLable = component.Data.EarnedPointLable;
                                    // The template content is reduced to plain text with
                                    // StringUtil.StripHTML; a null template gives an empty string.
                                    model.TempliateContent = component.Data.TempliateContent!=null ? FendaRex.Elnovia.Util.StringUtil.StripHTML(component.Data.TempliateContent.ToString()) : "";
                                    // The "0" fallbacks apply only when deserialization produced
                                    // null (for example a literal null body); otherwise the
                                    // numbers are formatted with ToString.
                                    model.AvailablePoints = pointsData==null ? "0" : pointsData.endingBalance.ToString();
                                    model.RedeemedPoints = pointsData == null ? "0" : pointsData.totalRedeemed.ToString();
                                    model.EarnedPoints = pointsData == null ? "0" : pointsData.totalEarned.ToString();
                                    HubItems.Add(model);
                                }
                                catch (Exception)
                                {
                                }
                                
                            }
                            // A CMS component is shown as raw HTML: LiveContent is wrapped in a
                            // bare html/head/body shell, and the web view is switched on.
                            if (component.Type.Equals(AppConstants.ComponentType.CmsPage))
                            {
                                int ErrOnCMS = 0;
                                Exception cmsError = null;
                                try
                                {
                                    IsWebViewVisible = true;
                                    var CMSCount = Data.HubPageData.Components.Count;
                                    CmsPageDisplayModel model = new CmsPageDisplayModel()
                                    {
                                        Id = component.Id,
                                        DisplayOrder = component.DisplayOrder,
                                        Body = String.Concat("<html><head></head><body>", component.Data.LiveContent, "</body></html>")
                                    };
                                    // CMSContentBody is a single page member, so with several CMS
                                    // components it ends up holding the body of the last one.
                                    CMSContentBody = model.Body;
                                    HubItems.Add(model);
                                }
                                catch(Exception cms)
                                {
                                    cmsError = cms;
                                    ErrOnCMS = 1;
                                }

                                // The failure is only flagged inside the catch and the alert is
                                // awaited afterwards, with the exception message as the alert
                                // title; the loop then goes on to the next checks.
                                if (ErrOnCMS == 1)
                                {
                                    await DisplayAlert(cmsError.Message, "","Ok");
                                }

                            }
                            // The manager view copies its counts and dates straight from the
                            // component data with no null checks on component.Data.
                            if (component.Type.Equals("managergoalquest"))
                            {

                                ManagerViewDisplayModel managerViewModel = new ManagerViewDisplayModel();

                                managerViewModel.IsMinimumQualifierEnabled = component.Data.IsMinimumQualifierEnabled;
                                managerViewModel.GoalNotSelectedParticipantCount = component.Data.GoalNotSelectedParticipantCount;
                                managerViewModel.GoalSelectedParticipantCount = component.Data.GoalSelectedParticipantCount;
                                managerViewModel.GoalSelectionLastDate = component.Data.GoalSelectionEndDate;
                                managerViewModel.ParticipantGoalAchieved = component.Data.ParticipantGoalAchieved;
                                managerViewModel.ManagerEarnedPoints = component.Data.ManagerEarnedPoints;
                                managerViewModel.ParticipantsGoalSelection = component.Data.ParticipantsGoalSelection;
                                managerViewModel.ParticipantsAchivedTargetCount = component.Data.ParticipantsAchivedTargetCount;
                                managerViewModel.ParticipantsNotAchivedTargetCount = component.Data.ParticipantsNotAchivedTargetCount;
                                managerViewModel.PromotionLastDate = component.Data.PromotionLastDate;

                                managerViewModel.CanSelectTarget = component.Data.CanSelectTarget;

                                // Exactly one of the two heights is 600 and the other 0, so only
                                // one of the two target-selection layouts takes up space.
                                if (managerViewModel.CanSelectTarget) {
                                    managerViewModel.HeightForSelectTarget = 600;
                                    managerViewModel.HeightForSelectTargetOver = 0;
                                } else {
                                    managerViewModel.HeightForSelectTarget = 0;
                                    managerViewModel.HeightForSelectTargetOver = 600;
                                }

                                // The same one-of-two height rule, chosen by whether the minimum
                                // qualifier is enabled.
                                if (managerViewModel.IsMinimumQualifierEnabled) {
                                    managerViewModel.HeightRequestForMQDisabled = 0;
                                    managerViewModel.HeightRequestForMQEnabled = 600;
                                } else {
                                    managerViewModel.HeightRequestForMQEnabled = 0;
                                    managerViewModel.HeightRequestForMQDisabled = 600;
                                }

                                // Both paths continue, so the remaining type checks are skipped
                                // for this component whether or not the add succeeds.
                                try
                                {
                                    HubItems.Add(managerViewModel);
                                    continue;
                                }
                                catch (Exception)
                                {
                                    continue;
                                }

                            }

                            // Message pages tolerate a null component.Data: the id and display
                            // type fall back to default, and the article and category lists stay
                            // empty.
                            if (component.Type.Equals(AppConstants.ComponentType.MessagePage))
                            {
                                // Only the first entry of DisplayType is kept; a null or empty
                                // DisplayType gives default.
                                MessageDisplayModelData data = new MessageDisplayModelData()
                                {
                                    Id = component.Data != null ? component.Data.Id : default,
                                    DisplayType = component.Data?.DisplayType != null && component.Data.DisplayType.Any() ? component.Data.DisplayType[0] : default,
                                    Articles = new ObservableCollection<MessageArticle>(),
                                    Categories = new ObservableCollection<ArticleCategory>()
                                };

                                if (component.Data != null && component.Data.Articles != null)
                                {
                                    foreach (Article article in component.Data.Articles)
                                    {
                                        // Each article is tagged with the owning message page's
                                        // data id, so an article item can later be tied back to
                                        // its page.
                                        var ret = new MessageArticle()
                                        {
                                            ArticleId = article.Id,
                                            ArticleDate = article.ArticleDate,
                                            Title = article.Title,
                                            TeaserText = article.TeaserText,
                                            TeaserImage = article.TeaserImage,
                                            MessagePageId = component.Data.Id
                                        };
                                        data.Articles.Add(ret);
                                    }
                                }


                                if (component.Data != null && component.Data.Categories != null)
                                {
                                    foreach (ArticleCategory category in component.Data.Categories)
                                    {
                                        // Categories are copied into new ArticleCategory objects
                                        // instead of reusing the deserialized ones, keeping only
                                        // Id and Name.
                                        var ret = new ArticleCategory()
                                        {
                                            Id = category.Id,
                                            Name = category.Name
                                        };
                                        data.Categories.Add(ret);
                                    }
                                }
                                
                                // Called only after both collections are filled, so it works on
                                // the complete article list.
                                data.SetTitleAndTextVisibilityForArticles();

                                // A missing group id becomes AppConstants.GroupId.Invalid rather
                                // than null.
                                var model = new MessagePageDisplayModel()
                                {
                                    Id = component.Id,
                                    DisplayOrder = component.DisplayOrder,
                                    GroupId = component.GroupId ?? AppConstants.GroupId.Invalid,
                                    Data = data
                                };
                                HubItems.Add(model);
                            }
                            else if (component.Type.Equals(AppConstants.ComponentType.League))
                            {
                                // The defaults follow the null-coalescing below: no position limit
                                // (0), one winning position, and every optional column hidden.
                                // These reads go through component.Data directly, so a null Data
                                // throws here, before the Items check below.
                                LeagueDisplayModelData data = new LeagueDisplayModelData()
                                {
                                    TextForAboveLeague = StringUtil.StripHTML(component.Data.TextForAboveLeague),
                                    TextForBelowLeague = StringUtil.StripHTML(component.Data.TextForBelowLeague),
                                    QuantityOfPosition = component.Data.QuantityOfPosition ?? 0,
                                    WinningPositions = component.Data.WinningPositions ?? 1,
                                    ShowParticipantColumn = component.Data.ShowParticipantColumn ?? false,
                                    ShowOrganisationNameColumn = component.Data.ShowOrganisationNameColumn ?? false,
                                    ShowOrganisationCodeColumn = component.Data.ShowOrganisationCodeColumn ?? false,
                                    ShowJobRoleColumn = component.Data.ShowJobRoleColumn ?? false,
                                    Items = new ObservableCollection<LeagueItem>()
                                };

                                if (component.Data != null && component.Data.Items != null)
                                {
                                    // i counts items added, to enforce QuantityOfPosition; counter
                                    // counts winners flagged, to enforce WinningPositions.
                                    int i = 0, counter = 0;
                                    foreach (Item item in component.Data.Items)
                                    {
                                        var li = new LeagueItem()
                                        {
                                            Email = item.Email,
                                            Username = item.Username,
                                            FullName = string.Format("{0} {1}", item.FirstName, item.LastName),
                                            OrganisationCode = item.OrganisationCode,
                                            OrganisationName = item.OrganisationName,
                                            JobRole = item.JobRole,
                                            Rank = item.Rank ?? 0,
                                            Result = item.Result ?? 0
                                        };

                                        // Winners are the first WinningPositions items in service
                                        // order. For example, with WinningPositions 3 and eight
                                        // items, items one to three get IsWinner.
                                        if (counter < data.WinningPositions)
                                        {
                                            li.IsWinner = true;
                                            counter++;
                                        }

                                        data.Items.Add(li);

                                        i++;
                                        // A positive QuantityOfPosition caps the list, and 0 means
                                        // no cap. For example, QuantityOfPosition 5 with eight
                                        // items keeps five, and the loop breaks right after the
                                        // fifth is added.
                                        if (data.QuantityOfPosition > 0 && i >= data.QuantityOfPosition)
                                        {
                                            break;
                                        }
                                    }
                                }

                                int leagueTotalRecords = data.Items.Count();
                                // Ceiling division for the page count. For example, 23 records at
                                // 10 per page: 23 % 10 is 3, so 23 / 10 + 1 = 3 pages; 20 records
                                // give exactly 2; 0 records give 0 pages.
                                if (leagueTotalRecords%LeagueRecordsPerPage==0)
                                {
                                    LeagueTotalPageNumber = leagueTotalRecords / LeagueRecordsPerPage;
                                }
                                else
                                {
                                    LeagueTotalPageNumber = (leagueTotalRecords / LeagueRecordsPerPage)+1;
                                }
                                // Global keeps the full league collection built above;
                                // model.Data.Items is swapped below for a page slice and does not
                                // touch this reference.
                                Global.leagueDisplayModel = data.Items;
                                // model is not declared in this branch, so this writes into a page
                                // member that is reused rather than built new.
                                model.Id = component.Id;
                                model.DisplayOrder = component.DisplayOrder;
                                model.GroupId = component.GroupId ?? AppConstants.GroupId.Invalid;
                                model.Data = data;

                                // To work out the League Visiblity
                                IsLeagueVisibleStatus();
                                // To pick sublist to be shown on view
                                var listItemsLeaguePageView = new ObservableCollection<LeagueItem>(model.Data.Items.Skip(LeagueStart).Take(LeagueEnd));
                                // Take is given LeagueEnd as a count, not as an end index. For
                                // example, LeagueStart 0 and LeagueEnd 10 give items 0 to 9, and
                                // LeagueStart 10 with LeagueEnd 10 gives items 10 to 19.
                                model.Data.Items = listItemsLeaguePageView;
                                HubItems.Add(model);
                            }
                            else if (component.Type.Equals(AppConstants.ComponentType.MyPerformance))
                            {
                                // The performance gauge has no null check on component.Data, so a
                                // missing Data throws to the outer catch.
                                MyPerformancePieChartDisplayModel myPerfPieObj = new MyPerformancePieChartDisplayModel();
                                myPerfPieObj.Id = component.Id;
                                myPerfPieObj.SectionTitle = (String.IsNullOrEmpty(component.Data.DisplayName) ? "My Performance" : component.Data.DisplayName);
                                // Unlike the other sections, a missing group id becomes 0 here
                                // rather than AppConstants.GroupId.Invalid.
                                myPerfPieObj.GroupId = component.GroupId ?? 0;
                                myPerfPieObj.Achieved = component.Data.Achieved ?? 0;
                                myPerfPieObj.StartDate_AsString = component.Data.StartDate ?? String.Empty;
                                myPerfPieObj.EndDate_AsString = component.Data.EndDate ?? String.Empty;
                                myPerfPieObj.LastUpdatedDate_AsString = component.Data.LastUpdated ?? String.Empty;
                                // Calculation of my perofrmance percentage.
                                float tempMyPerfAchieved = component.Data.Achieved ?? 0; // to not lose the unmodified achieved value.
                                // Holds the target that the percentage is measured against; it
                                // starts as the first target and may move to a higher one in the
                                // loop below.
                                float newTargetBen = 0;

                                // With no targets, Target and Level stay unset and the display
                                // reads 0%, but the chart below is still built from whatever
                                // Target and Achieved hold.
                                if ((component.Data.Targets != null) && (component.Data.Targets.Count() > 0))
                                {
                                    myPerfPieObj.Level = component.Data.Targets[0].Level;
                                    myPerfPieObj.Target = component.Data.Targets[0].TargetTarget;
                                    newTargetBen = component.Data.Targets[0].TargetTarget;

                                    // Picks the first target, in list order, that the achieved
                                    // value has not yet passed. For example, with targets 100,
                                    // 200, 300 and achieved 150, the result is 200. If achieved
                                    // exceeds them all, the first target is kept.
                                    foreach (var tr in component.Data.Targets)
                                    {
                                        if (tempMyPerfAchieved <= tr.TargetTarget)
                                        {
                                            newTargetBen = tr.TargetTarget;
                                            break;
                                        }
                                    }
                                    // The float target is cut to a long; a fractional target loses
                                    // its fraction for display and for the chart.
                                    myPerfPieObj.Target = (long)newTargetBen;

                                    // Caps the shown achievement at the target so the gauge never
                                    // overflows. For example, achieved 350 against target 100
                                    // becomes 100, while tempMyPerfAchieved keeps 350 for the
                                    // ratio.
                                    if (myPerfPieObj.Achieved > myPerfPieObj.Target)
                                        myPerfPieObj.Achieved = myPerfPieObj.Target;

                                    // Level and Reward always come from the first target, even
                                    // when the loop picked a later one.
                                    myPerfPieObj.Reward = component.Data.Targets[0].Reward;
                                    // Uses the uncapped achievement. With a target of 0 the float
                                    // division gives Infinity or NaN, the decimal conversion then
                                    // throws OverflowException, and the outer catch handles it.
                                    myPerfPieObj.PerfPercentage = (decimal)(tempMyPerfAchieved / newTargetBen);
                                    if (myPerfPieObj.PerfPercentage >= decimal.One)
                                        myPerfPieObj.PerfPercentage = decimal.One;

                                    // The ratio is capped at 1 before scaling. For example, 150 /
                                    // 200 = 0.75 becomes 75 and is shown as "75%"; 350 / 100 = 3.5
                                    // becomes 1 and shows "100%". The int cast truncates, so 66.9
                                    // shows "66%".
                                    myPerfPieObj.PerfPercentage = myPerfPieObj.PerfPercentage * 100;
                                    myPerfPieObj.PerfPercentageDisplay = String.Format("{0}%", ((int)(myPerfPieObj.PerfPercentage)).ToString());
                                }
                                else
                                {
                                    // No targets means no ratio can be formed, so only the text is
                                    // set and PerfPercentage keeps its default.
                                    myPerfPieObj.PerfPercentageDisplay = "0%";
                                }
                                // End: Calculation of my perofrmance percentage.

                                var entries = new[]
                                {
                                    new ChartEntry ((float)myPerfPieObj.Target)
                                    {
                                        Color = SkiaSharp.SKColor.Parse("#FFFFFF")
                                    },
                                    new ChartEntry ((float)myPerfPieObj.Achieved)
                                    {
                                        Color = SkiaSharp.SKColor.Parse("#87ceeb")
                                    },
                                };
                                // A two-entry radial gauge: the white entry is the target and the
                                // sky-blue entry is the capped achievement.
                                myPerfPieObj.Chart = new RadialGaugeChart { Entries = entries };
                                HubItems.Add(myPerfPieObj);
                            }

                            else if (component.Type.Equals(AppConstants.ComponentType.GoalQuest))
                            {
                                
                                // A parse failure or a null reference anywhere in the goal quest
                                // section lands in the catch at the end, which skips the component
                                // without affecting the rest of the hub.
                                try {
                                DateTime dtNow = DateTime.Now;
                                // DateTime.Parse reads the strings using the current culture,
                                // which was set above; a null or badly formatted date throws and
                                // the component is skipped.
                                DateTime dtStart = DateTime.Parse(component.Data.GoalSelectionStartDate);
                                DateTime dtEnd = DateTime.Parse(component.Data.GoalSelectionEndDate);
                                // Kept on the page so a later user selection can be checked
                                // against this quest's id.
                                GoalQuestID = component.Data.Id; //Used to be compared with the one from user selection
                                    // Built on both paths but only used by the list-view path; the
                                    // closed-selection path continues before RewardsData is
                                    // attached.
                                    var RewardsData = new GoalQuestData()
                                    {
                                        GoalSelectionStartDate = component.Data.GoalSelectionStartDate,
                                        GoalSelectionEndDate = component.Data.GoalSelectionEndDate,
                                        Achievement = component.Data.Achievement,
                                        isMinimumQualifier = component.Data.IsMinimumQualifier,
                                        MinimumQualifierAchieved = component.Data.MinimumQualifierAchived
                                    };
                                    // Once the goal-selection window has ended, the quest is shown
                                    // as progress gauges. While the window is open, the code after
                                    // this block builds the reward list instead.
                                    if (dtNow > dtEnd)
                                    {
                                        // This path writes into the existing GoalQuestModel member
                                        // rather than creating one; if none is set, the null
                                        // reference is caught and the component skipped.
                                        GoalQuestModel.InfoGraphicStatus = true;
                                        GoalQuestModel.ListViewStatus = false;
                                        GoalQuestModel.isMinimumQualifier = component.Data.IsMinimumQualifier;
                                        ChartEntry[] goalEntries = new ChartEntry[2];
                                        ChartEntry[] mqGoalEntries = new ChartEntry[2];

                                        // Null value received from Model for Achievement is set to zero.
                                        if (component.Data.MinimumQualifierAchived == null)
                                        {
                                            // A null achievement is treated as 0 here, which also
                                            // makes the later int and float casts of this value
                                            // safe.
                                            component.Data.MinimumQualifierAchived = 0;
                                        }

                                        // isMQConfigured is set only when a minimum qualifier is
                                        // required; otherwise it keeps its previous value.
                                        if (component.Data.IsMinimumQualifier && component.Data.MinimumQualifier == null)
                                        {
                                            GoalQuestModel.isMQConfigured = false;

                                        }
                                        else if (component.Data.IsMinimumQualifier && component.Data.MinimumQualifier != null)
                                            GoalQuestModel.isMQConfigured = true;

                                        //This is to check if MQ is required in this target
                                        if (GoalQuestModel.isMinimumQualifier)
                                        {
                                            // The sky-blue entry is the qualifier achievement; the
                                            // white entry added next is the qualifier target, or 0
                                            // when there is none.
                                            mqGoalEntries[0] = new ChartEntry((float)component.Data.MinimumQualifierAchived)
                                            {
                                                Color = SkiaSharp.SKColor.Parse("#87ceeb")
                                            };
                                            // With a non-zero target the qualifier percentage is a
                                            // 0 to 1 ratio. For example, 30 achieved against 40
                                            // gives 0.75, and 50 against 40 is capped at 1.
                                            if (component.Data.MinimumQualifier != null && component.Data.MinimumQualifier.Target != 0)
                                            {
                                                mqGoalEntries[1] = new ChartEntry((float)component.Data.MinimumQualifier.Target)
                                                {
                                                    Color = SkiaSharp.SKColor.Parse("#FFFFFF")
                                                };
                                                decimal? tempMQAchievement = component.Data.MinimumQualifierAchived;
                                                decimal tempMQTarget = (decimal)component.Data.MinimumQualifier.Target;
                                                decimal? temp = tempMQAchievement / tempMQTarget;
                                                if (temp.Value > 1)
                                                {
                                                    GoalQuestModel.MQGoalPercentage = 1;
                                                }
                                                else
                                                {
                                                    GoalQuestModel.MQGoalPercentage = (decimal)component.Data.MinimumQualifierAchived / (decimal)(component.Data.MinimumQualifier.Target);
                                                }

                                            }
                                            else //if there is NC or NA, then the chart will show 0
                                            {
                                                // With no target or a zero target the chart target
                                                // is 0, and MQGoalPercentage holds the raw
                                                // achievement cut to an int and capped at 100. This
                                                // is a 0 to 100 value, not a ratio; for example, 250
                                                // becomes 100.
                                                mqGoalEntries[1] = new ChartEntry(0)
                                                {
                                                    Color = SkiaSharp.SKColor.Parse("#FFFFFF")
                                                };
                                                int temp = (int)component.Data.MinimumQualifierAchived;
                                                if (temp > 100)
                                                {
                                                    temp = 100;
                                                }
                                                GoalQuestModel.MQGoalPercentage = (decimal)(temp);
                                            }
                                        }

                                        // Rewards are sorted by ascending Target before use; a
                                        // null Rewards stays null and falls through to the
                                        // zero-progress branch.
                                        component.Data.Rewards = component.Data.Rewards?.OrderBy(R => R.Target).ToArray();
                                        if (component.Data.Rewards != null && component.Data.Rewards.Count() > 0)
                                        {
                                            decimal percentage = 0;
                                            // With a chosen reward the first gauge entry is the
                                            // achievement ratio capped at 1. For example, 60
                                            // achieved against a target of 80 gives 0.75.
                                            if (component.Data.SelectedRewards != null && component.Data.SelectedRewards.Target != 0)
                                            {
                                                //if a reward were selected in the target then display the percentage of the goal achieved so far
                                                decimal? tempAchievementDecimal = component.Data.Achievement;
                                                decimal tempSelectedRewards = (decimal)component.Data.SelectedRewards.Target;
                                                decimal? temp = tempAchievementDecimal / tempSelectedRewards;
                                                // A null Achievement leaves temp null, so .Value
                                                // throws and the catch skips the component.
                                                if (temp.Value > 1)
                                                {
                                                    percentage = 1;
                                                }
                                                else
                                                {
                                                    decimal? tempDecimal = component.Data.Achievement / (decimal)component.Data.SelectedRewards.Target;
                                                    percentage = tempDecimal.Value;
                                                }


                                                goalEntries[0] = new ChartEntry((float)percentage)
                                                {
                                                    Color = SkiaSharp.SKColor.Parse("#87ceeb")
                                                };

                                            }
                                            else
                                            {
                                                // Without a chosen reward the raw achievement,
                                                // capped at 100, becomes the entry value instead of
                                                // a ratio.
                                                decimal tempDecimal = (decimal)component.Data.Achievement;
                                                if (tempDecimal > 100)
                                                {
                                                    tempDecimal = 100;
                                                }
                                                goalEntries[0] = new ChartEntry((float)tempDecimal)
                                                {
                                                    Color = SkiaSharp.SKColor.Parse("#87ceeb")
                                                };
                                            }

                                            // When a reward is chosen the second entry repeats the
                                            // same capped ratio. Here Target is not tested for
                                            // zero, so a zero target throws DivideByZeroException
                                            // and the catch skips the component.
                                            if (component.Data.SelectedRewards != null)
                                            {
                                                var empty = (decimal)0;
                                                decimal? tempAchievementDecimal = component.Data.Achievement;
                                                decimal tempSelectedRewards = (decimal)component.Data.SelectedRewards.Target;
                                                decimal? temp = tempAchievementDecimal / tempSelectedRewards;
                                                empty = temp.Value;
                                                if (empty > 1)
                                                {
                                                    empty = 1;
                                                }
                                                goalEntries[1] = new ChartEntry((float)empty)
                                                {
                                                    Color = SkiaSharp.SKColor.Parse("#FFFFFF")
                                                };
                                            }
                                            else
                                            {
                                                goalEntries[1] = new ChartEntry(0)
                                                {
                                                    Color = SkiaSharp.SKColor.Parse("#FFFFFF")
                                                };
                                            }

                                            // GoalPercentage is always a 0 to 1 ratio. With a
                                            // chosen reward it is achievement over that reward's
                                            // target; otherwise it is measured against the
                                            // lowest-TargetLevel reward.
                                            if (component.Data.SelectedRewards != null && component.Data.SelectedRewards.Target != 0)
                                            {
                                                decimal? tempAchievementDecimal = component.Data.Achievement;
                                                decimal tempSelectedRewards = (decimal)component.Data.SelectedRewards.Target;
                                                decimal? temp = tempAchievementDecimal / tempSelectedRewards;
                                                if (temp.Value > 1)
                                                {
                                                    GoalQuestModel.GoalPercentage = 1;
                                                }
                                                else
                                                {
                                                    GoalQuestModel.GoalPercentage = (decimal)(component.Data.Achievement) / (decimal)component.Data.SelectedRewards.Target;
                                                }

                                            }
                                            else
                                            {
                                                // Re-sorts by TargetLevel, not by Target, so the
                                                // baseline is the lowest-level reward. For example,
                                                // achievement 45 against that reward's target 60
                                                // gives 0.75; a zero target throws and the component
                                                // is skipped.
                                                List<Reward> ordRew = component.Data.Rewards.OrderBy(x => x.TargetLevel).ToList();
                                                decimal progress = (decimal)component.Data.Achievement / (decimal)ordRew[0].Target;
                                                if (progress > 1)
                                                {
                                                    progress = 1;
                                                }
                                                GoalQuestModel.GoalPercentage = progress;
                                            }

                                            //Display the percentage show for GOAL QUEST
                                            int GQPercentShow = (int)(GoalQuestModel.GoalPercentage * 100);
                                            // The ratio is scaled and truncated. For example,
                                            // 0.756 becomes 75 and is shown as "75%".
                                            GoalQuestModel.GQPercentShow = GQPercentShow.ToString() + "%";

                                            // goalEntries is always a new array here, so the chart
                                            // is always rebuilt from these two entries.
                                            if (goalEntries != null) GoalQuestModel.Chart = (Microcharts.Chart)new RadialGaugeChart { Entries = goalEntries };
                                            // The qualifier chart is built only when a qualifier
                                            // is required; otherwise mqGoalEntries is never filled
                                            // and MinimumQualifierChart keeps its previous value.
                                            if (component.Data.IsMinimumQualifier) GoalQuestModel.MinimumQualifierChart = (Microcharts.Chart)new RadialGaugeChart { Entries = mqGoalEntries };

                                        }
                                        else
                                        {
                                            //This will show no Progress Bar is configured unavailable value set to Zero.
                                            int emptyValue = 0;
                                            // With no rewards both entries are zero-valued and
                                            // white, so the gauge shows no progress and the label
                                            // reads "0%".
                                            goalEntries[0] = new ChartEntry(emptyValue)
                                            {
                                                Color = SkiaSharp.SKColor.Parse("#FFFFFF")
                                            };
                                            goalEntries[1] = new ChartEntry(emptyValue)
                                            {
                                                Color = SkiaSharp.SKColor.Parse("#FFFFFF")
                                            };
                                            GoalQuestModel.GQPercentShow = "0%";
                                            if (goalEntries != null) GoalQuestModel.Chart = (Microcharts.Chart)new RadialGaugeChart { Entries = goalEntries };
                                        }

                                        //----------------------------Code Ended for Progress Bar here ------------------

                                        HubItems.Add(GoalQuestModel);
                                        // Skips the list-view setup below, which is only for
                                        // quests whose selection window is still open.
                                        continue;
                                    }
                                    
                                    
                                    //----------------------------Code Started for GoalQuest List View here ------------------
                                    var GQMinimumQualifier = 0 as object ;

                                    // The three cases cover every combination of the flag and the
                                    // qualifier, so the initial 0 is always replaced: "NC" means
                                    // required but not configured, the qualifier's Target means
                                    // configured, and "NA" means not required.
                                    if (component.Data.IsMinimumQualifier && component.Data.MinimumQualifier == null ) {
                                        GQMinimumQualifier = "NC";
                                    } else if (component.Data.IsMinimumQualifier && component.Data.MinimumQualifier != null) {
                                        GQMinimumQualifier = component.Data.MinimumQualifier.Target;
                                    } else if  (!component.Data.IsMinimumQualifier) {
                                        GQMinimumQualifier = "NA";
                                    }


                                    // The qualifier value, string or number, is passed as an
                                    // object to ModelConverter together with the rewards and the
                                    // chosen reward.
                                    RewardsData.Rewards = ModelConverter.GetGoalQuestRewards(component.Data.Rewards, component.Data.SelectedRewards, GQMinimumQualifier);
                                    RewardsData.Rewards.All(c => c.isMinimumQualifier = component.Data.IsMinimumQualifier);
                                    var mqItems = new ObservableCollection<GoalQuestItem>();

                                    // Holds at most one item, and only its Target is kept, as
                                    // MinimumQualifierList.
                                    if (component.Data.IsMinimumQualifier && component.Data.MinimumQualifier != null)
                                    {
                                        var mq = new GoalQuestItem()
                                        {
                                            Target = component.Data.MinimumQualifier.Target,
                                            Id = component.Data.MinimumQualifier.Id,
                                            IsSelected = false
                                        };
                                        mqItems.Add(mq);
                                        RewardsData.MinimumQualifierList = mqItems[0].Target;
                                    }


                                    // The list view replaces the GoalQuestModel member with a new
                                    // instance, so the closed-selection path of a later load
                                    // writes into this object.
                                    GoalQuestModel = new GoalQuestDisplayModel()
                                    {
                                        Id = component.Id,
                                        GroupId = component.GroupId ?? AppConstants.GroupId.Invalid,
                                        RewardsData = RewardsData,
                                        isMinimumQualifier = component.Data.IsMinimumQualifier

                                    };
                                        // The two flags are opposites, so only the reward list or
                                        // the gauge layout is shown.
                                        GoalQuestModel.ListViewStatus = true;
                                        GoalQuestModel.InfoGraphicStatus = false;
                                    //----------------------------Code Ended for GoalQuest List View here ------------------


                                    HubItems.Add(GoalQuestModel);
                                }
                                catch (Exception)
                                {
                                    // Only the goal quest component is dropped; the loop goes on
                                    // with the next one.
                                    continue;
                                }
                            }
                            else if (component.Type.Equals(AppConstants.ComponentType.MyAwards))
                            {
                                // Awards are added only when items exist; a null Items adds
                                // nothing for this component.
                                if (component.Data.Items != null)
                                {

                                    var data = ModelConverter.GetMyAwardsListData(component.Data.Items);
                                    var myAwardsTotalRows= data.Items.Count();
                                    // When awards are the only hub component, the page size is
                                    // forced to 10 and the first slice ends at 10; otherwise the
                                    // current page-size member is used unchanged.
                                    if (Data.HubPageData.Components.Count==1)
                                    {
                                        MyAwardsRecordsPerPage = 10;
                                        MyAwardsEnd = MyAwardsRecordsPerPage;
                                    }
                                    // Same ceiling division as the league, using the awards page
                                    // size. For example, 25 rows at 10 per page give 3 pages.
                                    if (myAwardsTotalRows%MyAwardsRecordsPerPage==0)
                                    {

                                        MyAwardsTotalPageNumber = myAwardsTotalRows / MyAwardsRecordsPerPage;
                                    }
                                    else
                                    {
                                        MyAwardsTotalPageNumber = (myAwardsTotalRows / MyAwardsRecordsPerPage) + 1;
                                    }
                                    // The full award list is kept globally, and the member model's
                                    // list is then narrowed to the current slice.
                                    Global.myAwardsDisplayModel = data.Items;
                                    MyAwardsModel.Id = component.Id;
                                    MyAwardsModel.GroupId = component.GroupId ?? AppConstants.GroupId.Invalid;
                                    MyAwardsModel.ListData = data;

                                    //To display the my awards section accroding to data availability and Mobile flag
                                    IsMyAwardsVisibleStatus();

                                    // To pick sublist to be shown on view
                                    var awardsItemsListView = new ObservableCollection<MyAwardsSale>(MyAwardsModel.ListData.Items.Skip(MyAwardsStart).Take(MyAwardsEnd));
                                    // Skip and Take here read MyAwardsStart as an offset and
                                    // MyAwardsEnd as a count, as with the league slice.
                                    MyAwardsModel.ListData.Items = awardsItemsListView;


                                    HubItems.Add(MyAwardsModel);
                                }
                            }
                            else if (component.Type.Equals(AppConstants.ComponentType.ClaimForm))
                            {
                                // CanClaim defaults to false when missing. Name and Instructions
                                // are copied as they are, null included.
                                var displayData = new ClaimFormData()
                                {
                                    CanClaim = component.Data.CanClaim ?? false,
                                    Instructions = component.Data.Instructions,
                                    Name = component.Data.Name
                                };

                                // The claim form has no null check on component.Data before these
                                // reads.
                                displayData.Items = ModelConverter.GetClaimFormSales(component.Data.Items);
                                var claimFormTotalRows = displayData.Items.Count();
                                // A single-component hub uses 10 rows per page, as with the
                                // awards.
                                if (Data.HubPageData.Components.Count==1)
                                {
                                    ClaimFormsRecordsPerPage = 10;
                                    ClaimFormsEnd = ClaimFormsRecordsPerPage;
                                }
                                // Ceiling division again. For example, 10 rows at 10 per page give
                                // exactly 1 page.
                                if (claimFormTotalRows%ClaimFormsRecordsPerPage==0)
                                {
                                    ClaimFormsTotalPageNumber = claimFormTotalRows / ClaimFormsRecordsPerPage;
                                }
                                else
                                {
                                    ClaimFormsTotalPageNumber = (claimFormTotalRows / ClaimFormsRecordsPerPage) + 1;
                                }
                                // Global keeps every claim row for later paging, and ClaimModel is
                                // given only the first slice.
                                Global.claimFormsDisplayModel = displayData.Items;
                                ClaimModel.Id = component.Id;
                                ClaimModel.DisplayOrder = component.DisplayOrder;
                                ClaimModel.GroupId = component.GroupId ?? AppConstants.GroupId.Invalid;
                                ClaimModel.Data = displayData;
                                
                                // To display the claim form section accroding to data availability and Mobile flag
                                IsClaimFormsVisibleStatus();
                                // To pick sublist to be shown on view
                                var sailsList = new ObservableCollection<Sale>(ClaimModel.Data.Items.Skip(ClaimFormsStart).Take(ClaimFormsEnd));
                                // Take uses ClaimFormsEnd as a row count starting at
                                // ClaimFormsStart.
                                ClaimModel.Data.Items = sailsList;
                                HubItems.Add(ClaimModel);
                            }
                            else if (component.Type.Equals(AppConstants.ComponentType.Links))
                            {
                                // A null component.Data or Links gives an empty link list, but the
                                // section is still added.
                                LinksData data = new LinksData()
                                {
                                    Links = new ObservableCollection<LinkItem>()
                                };

                                if (component.Data != null && component.Data.Links != null)
                                {
                                    foreach (Models.Link link in component.Data.Links)
                                    {
                                        // LinkLink on the service model becomes Link on the
                                        // display item.
                                        var li = new LinkItem()
                                        {
                                            DisplayName = link.DisplayName,
                                            Link = link.LinkLink
                                        };
                                        data.Links.Add(li);
                                    }
                                }

                                // Like the message page, a missing group id maps to
                                // AppConstants.GroupId.Invalid.
                                var model = new LinksDisplayModel()
                                {
                                    Id = component.Id,
                                    DisplayOrder = component.DisplayOrder,
                                    GroupId = component.GroupId ?? AppConstants.GroupId.Invalid,
                                    Data = data
                                };
                                HubItems.Add(model);
                            }
                        }
                    }
                }
                else
                {
                    // Reached when the hub reply was Forbidden, unparsable, or never set, so the
                    // empty list takes no space.
                    ComponentListView.HeightRequest = 0;
                }

                // These flags flip even when the list is empty or collapsed, so the loading state
                // always ends here.
                IsDataReady = true;
                IsDataNotReady = false;
                // The binding is set after every component has been processed, so the list view
                // receives the finished collection.
                ComponentListView.ItemsSource = HubItems;
                // Points are fetched after the list is bound, and the indicator stays on until
                // this finishes.
                await FetchPoints();
                ShowNetworkOpIndicator(false);

            }
            catch (Exception)
            {
                // Any exception not caught inside the loop sets HubItems to the cached hub from
                // AppConstants.Settings; ItemsSource is not reassigned on this path.
                HubItems = new ObservableCollection<HubComponentDisplayModel>();
                HubItems = Constants.AppConstants.Settings.cachedHub;
                IsDataReady = true;
                IsDataNotReady = false;
                ShowNetworkOpIndicator(false);
            }
        }
    }
}
