/*
 * Loads the home page or a named hub for the signed-in user and turns each server component into a
 * display model in HubItems. FetchData first makes sure a bearer token and Global.userdata exist,
 * then fills the three points labels from the account summary. It then requests either the home
 * page or the hub given by hubPageId, in the current or the default language, and stores the
 * parsed result in the shared Data.HubPageData. Each component's Type picks a branch that builds
 * charts, paged slices or lists, writing page fields and Global lists as it goes. Afterwards it
 * marks the data ready and awaits FetchPoints, and any exception that escapes falls back to
 * AppConstants.Settings.cachedHub.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.DataLayer;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.Util;
using Microcharts;
using Newtonsoft.Json;
using Plugin.Multilingual;
using SkiaSharp;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CarouselView.FormsPlugin.Abstractions;
using FreshMvvm;

namespace FendaRex.Elnovia.Pages
{
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// Everything runs inside one outer try, so a failure in any request or branch ends in the
        /// cached-hub fallback instead of an unhandled exception. Inner try blocks around some
        /// component branches let one bad component be skipped without ending the load. The order
        /// of steps matters: the token and Global.userdata must exist before the account summary
        /// and hub requests, because both read them.
        /// </summary>
        private async Task FetchData()
        {

            // The indicator is switched off on both the normal path and the outer catch.
            ShowNetworkOpIndicator(true);
            // One response variable is reused for the profile, page and points-summary requests,
            // and each call overwrites it.
            ServiceResponse response = null;
            try
            {
                // An empty token means no session yet. A token is obtained, the profile is fetched
                // with it and deserialized into Global.userdata, and the profile's culture becomes
                // the app's UI culture. When a token already exists this block is skipped, and the
                // role check below reads whatever Global.userdata already holds.
                if (string.IsNullOrEmpty(FendaRex.Elnovia.DataLayer.Data.userBearerToken))
                {
                    await GetUserBearerTokenAsync();
                    response = await App.servicesClient.FetchProfileInfoAsync(FendaRex.Elnovia.DataLayer.Data.userBearerToken);
                    Global.userdata = JsonConvert.DeserializeObject<UserData>(response.Content);
                    // The multilingual plugin and AppResources get the same CultureInfo, so
                    // resource strings and the culture name used for the hub request agree. A
                    // culture name the CultureInfo constructor does not recognise throws, and that
                    // lands in the outer catch.
                    CrossMultilingual.Current.CurrentCultureInfo = new CultureInfo(Global.userdata.culture);
                    AppResources.Culture = CrossMultilingual.Current.CurrentCultureInfo;

                }

                // Retailers and mechanics see awarded, redeemed and balance points from the
                // account summary. Every other role sees only the cumulative earned points, with
                // the other two labels set to 0. In both branches the labels keep their previous
                // text when the call returns null or a status other than OK.
                if (Global.userdata.primaryJobRoleDescription == AppConstants.UserRole.Retailer || Global.userdata.primaryJobRoleDescription == AppConstants.UserRole.Mechanic)
                {
                    // The filter sets only the user id, so the summary covers that user and every
                    // other filter setting stays at its default.
                    var AccountSummaryFilterSettings = new AccountSummaryFilterSettings();
                    AccountSummaryFilterSettings.userId = Global.userdata.id;
                    var AccountSummaryResponse = await App.servicesClient.GetAccountSummaryAsync(FendaRex.Elnovia.DataLayer.Data.userBearerToken, AccountSummaryFilterSettings);
                    if (AccountSummaryResponse != null)
                    {
                        if (AccountSummaryResponse.StatusCode.Equals(HttpStatusCode.OK))
                        {
                            AccountSummaryReportResponse AccountSummaryResult = JsonConvert.DeserializeObject<AccountSummaryReportResponse>(AccountSummaryResponse.Content);
                            // A response body holding a JSON null deserializes to null, and this
                            // check then leaves the three labels untouched.
                            if (AccountSummaryResult != null)
                            {
                                EarnedPointsValueLabel.Text = AccountSummaryResult.PointsAwarded.ToString();
                                BurnedPointsValueLabel.Text = AccountSummaryResult.PointsRedeemed.ToString();
                                BalancePointsValueLabel.Text = AccountSummaryResult.PointsBalance.ToString();

                            }

                        }
                    }
                }
                else
                {
                    var AccountSummaryFilterSettings = new AccountSummaryFilterSettings();
                    AccountSummaryFilterSettings.userId = Global.userdata.id;
                    var AccountSummaryResponse = await App.servicesClient.GetAccountSummaryAsync(FendaRex.Elnovia.DataLayer.Data.userBearerToken, AccountSummaryFilterSettings);
                    if (AccountSummaryResponse != null)
                    {
                        if (AccountSummaryResponse.StatusCode.Equals(System.Net.HttpStatusCode.OK))
                        {
                            AccountSummaryReportResponse AccountSummaryResult = JsonConvert.DeserializeObject<AccountSummaryReportResponse>(AccountSummaryResponse.Content);
                            // For these roles the burned and balance labels are reset to 0 rather
                            // than left showing values from an earlier load.
                            EarnedPointsValueLabel.Text = AccountSummaryResult.CumulativeEarnedPoint.ToString();
                            BurnedPointsValueLabel.Text = "0";
                            BalancePointsValueLabel.Text = "0";
                        }
                    }
                }
                // Because updateFeedCache is set to false here, the home-page request in this
                // method uses Global.defaultPlatformLanguage rather than the UI culture name.
                var updateFeedCache = false;
                // With no hubPageId the home page is requested; with one set, that hub's data is
                // requested instead. Both calls send the same bearer token.
                if (string.IsNullOrEmpty(hubPageId))
                {
                    if (!updateFeedCache)
                    {
                        // An unset default language falls back to en-GB. The value is stored in
                        // Global, so later loads reuse it without reaching this branch.
                        if (Global.defaultPlatformLanguage == null)
                        {
                            Global.defaultPlatformLanguage = "en-GB";
                        }

                        response = await App.servicesClient.GetHomePageAsync(FendaRex.Elnovia.DataLayer.Data.userBearerToken, Global.defaultPlatformLanguage);
                    }
                    else
                    {
                        response = await App.servicesClient.GetHomePageAsync(FendaRex.Elnovia.DataLayer.Data.userBearerToken, AppResources.Culture.Name);

                    }
                }
                else
                {
                    // The hub request uses the current UI culture name when it has one. It falls
                    // back to the default platform language only when that name is empty, as it is
                    // for the invariant culture.
                    if (string.IsNullOrEmpty(AppResources.Culture.Name))
                    {
                        if (Global.defaultPlatformLanguage == null)
                        {
                            Global.defaultPlatformLanguage = "en-GB";
                        }

                        response = await App.servicesClient.GetHubDataAsync(FendaRex.Elnovia.DataLayer.Data.userBearerToken, hubPageId, Global.defaultPlatformLanguage);
                    }
                    else
                    {
                        response = await App.servicesClient.GetHubDataAsync(FendaRex.Elnovia.DataLayer.Data.userBearerToken, hubPageId, AppResources.Culture.Name);
                    }
                }

                // Only an OK response replaces Data.HubPageData. Malformed JSON, or JSON that does
                // not fit HubPageData, sets it to null so the list collapses below. Any other
                // status leaves Data.HubPageData holding whatever an earlier load stored there.
                if (response != null && response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    try
                    {
                        FendaRex.Elnovia.DataLayer.Data.HubPageData = JsonConvert.DeserializeObject<HubPageData>(response.Content);
                    }
                    catch (JsonReaderException e)
                    {
                        FendaRex.Elnovia.DataLayer.Data.HubPageData = null;
                    }
                    catch (JsonSerializationException e)
                    {
                        FendaRex.Elnovia.DataLayer.Data.HubPageData = null;

                    }

                }
                else if (response.StatusCode == System.Net.HttpStatusCode.Forbidden)
                {

                    // A Forbidden response hides the component list by giving it zero height. The
                    // rest of the method still runs on the existing Data.HubPageData.
                    ComponentListView.HeightRequest = 0;
                }

                // Components are built only when page data exists and has a component list.
                // Otherwise the list is collapsed in the else below.
                if (FendaRex.Elnovia.DataLayer.Data.HubPageData != null)
                {

                    if (FendaRex.Elnovia.DataLayer.Data.HubPageData.Components != null)
                    {
                        // HubItems is recreated here so that display models from an earlier load
                        // do not carry over into this one.
                        HubItems = new ObservableCollection<HubComponentDisplayModel>();

                        // Each component is matched on its Type string. The points summary and the
                        // CMS page are separate if statements, and the remaining types form an
                        // else-if chain hanging off the CMS check. A type that matches no branch
                        // adds nothing to HubItems.
                        foreach (Component component in FendaRex.Elnovia.DataLayer.Data.HubPageData.Components)
                        {
                            #region Points Summary Display

                            if (component.Type.Equals("pointssummary"))
                            {
                                // pointsData starts as an empty PointsSummary, so a status other
                                // than OK still produces a model. If the body deserializes to
                                // null, the "0" defaults below cover it.
                                var pointsData = new PointsSummary();

                                // Fetch points summary
                                response = await App.servicesClient.GetUserCurrentPointsSummary(FendaRex.Elnovia.DataLayer.Data.userBearerToken);

                                // The points-summary request is made once for each pointssummary
                                // component, and its response replaces the shared response
                                // variable.
                                if (response.StatusCode == HttpStatusCode.OK)
                                {
                                    pointsData = JsonConvert.DeserializeObject<PointsSummary>(response.Content);
                                }

                                #region MyRegion

                                // The three visibility flags are written to page properties as
                                // well as to the display model. With several points-summary
                                // components, the page properties end up holding the last
                                // component's flags.
                                ShowAvailablePoints = component.Data.IsToDisplayAvaliableBalance;
                                ShowRedeemedPoints = component.Data.IsToDisplayRedemeedPoints;
                                ShowEarnedPoints = component.Data.IsToDisplayEarnedPoints;

                                #endregion

                                #region Create Display Model

                                // Any exception while building the model is swallowed, so that
                                // component is skipped and PointsSection is not switched on.
                                try
                                {
                                    // Create display model
                                    var pointsComponent = new PointsSummaryDisplayModel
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
                                    pointsComponent.pointsStatementLink = string.IsNullOrEmpty(component.Data.pointsStatementLink)
                                        ? "Click here to view the detailed statement"
                                        : component.Data.pointsStatementLink;

                                    pointsComponent.EarnedPointLable = component.Data.EarnedPointLable;

                                    // The template content has its HTML stripped so that only text
                                    // reaches the model, and a null template becomes an empty
                                    // string.
                                    pointsComponent.TempliateContent = component.Data.TempliateContent != null
                                        ? StringUtil.StripHTML(component.Data.TempliateContent.ToString())
                                        : "";

                                    // Each figure becomes "0" when pointsData is null. Otherwise
                                    // the summary's ending balance, total redeemed and total
                                    // earned are used, converted with their default ToString.
                                    pointsComponent.AvailablePoints = pointsData == null ? "0" : pointsData.endingBalance.ToString();
                                    pointsComponent.RedeemedPoints = pointsData == null ? "0" : pointsData.totalRedeemed.ToString();
                                    pointsComponent.EarnedPoints = pointsData == null ? "0" : pointsData.totalEarned.ToString();

                                    HubItems.Add(pointsComponent);
                                    // PointsSection becomes visible only after the model has been
                                    // added, so a failure earlier in this try leaves its
                                    // visibility as it was.
                                    PointsSection.IsVisible = true;
                                }
                                catch (Exception e)
                                {
                                    // ignored
                                }

                                #endregion
                            }

                            #endregion

                            #region CMS Page  Display

                            // A CMS page turns on IsWebViewVisible and wraps the component's live
                            // HTML in a minimal html and body document. That document is kept both
                            // on the model and in CMSContentBody.
                            if (component.Type.Equals(AppConstants.ComponentType.CmsPage))
                            {
                                // flagChk and cmsException carry a failure out of the catch. The
                                // alert is then awaited after the try, and the loop goes on to the
                                // next component.
                                int flagChk = 0;
                                Exception cmsException = null;
                                try
                                {
                                    IsWebViewVisible = true;
                                    
                                    var cmsComponent = new CmsPageDisplayModel
                                    {
                                        Id = component.Id,
                                        DisplayOrder = component.DisplayOrder,
                                        Body = "<html><head></head><body>" + component.Data.LiveContent + "</body></html>"
                                    };
                                    CMSContentBody = cmsComponent.Body;
                                    HubItems.Add(cmsComponent);
                                }
                                catch (Exception e)
                                {
                                    cmsException = e;
                                    flagChk = 1;
                                }

                                // The alert uses the exception message as its title with an empty
                                // body. Awaiting it pauses the whole load until the user dismisses
                                // it.
                                if (flagChk == 1)
                                {
                                    //Pop uperror msg
                                    await DisplayAlert(cmsException.Message, "", "Ok");
                                }
                            }

                            #endregion

                            #region Manager GoalQuest Display

                            else if (component.Type.Equals("managergoalquest"))
                            {
                                // The manager view copies the goal-quest counts, dates and flags
                                // straight from the component data. Its panel heights are then
                                // derived from two of those flags.
                                var mangerGoalSetting = new ManagerViewDisplayModel();
                                mangerGoalSetting.IsMinimumQualifierEnabled = component.Data.IsMinimumQualifierEnabled;
                                mangerGoalSetting.GoalNotSelectedParticipantCount = component.Data.GoalNotSelectedParticipantCount;
                                mangerGoalSetting.GoalSelectedParticipantCount = component.Data.GoalSelectedParticipantCount;
                                mangerGoalSetting.GoalSelectionLastDate = component.Data.GoalSelectionEndDate;
                                mangerGoalSetting.ParticipantGoalAchieved = component.Data.ParticipantGoalAchieved;
                                mangerGoalSetting.ManagerEarnedPoints = component.Data.ManagerEarnedPoints;
                                mangerGoalSetting.ParticipantsGoalSelection = component.Data.ParticipantsGoalSelection;
                                mangerGoalSetting.ParticipantsAchivedTargetCount = component.Data.ParticipantsAchivedTargetCount;
                                mangerGoalSetting.ParticipantsNotAchivedTargetCount = component.Data.ParticipantsNotAchivedTargetCount;
                                mangerGoalSetting.PromotionLastDate = component.Data.PromotionLastDate;
                                mangerGoalSetting.CanSelectTarget = component.Data.CanSelectTarget;


                                // Each pair of heights shows one panel at 600 and collapses the
                                // other to 0. Here CanSelectTarget chooses between the
                                // select-target panel and the selection-over panel.
                                if (mangerGoalSetting.CanSelectTarget)
                                {
                                    mangerGoalSetting.HeightForSelectTarget = 600;
                                    mangerGoalSetting.HeightForSelectTargetOver = 0;
                                }
                                else
                                {
                                    mangerGoalSetting.HeightForSelectTarget = 0;
                                    mangerGoalSetting.HeightForSelectTargetOver = 600;
                                }

                                // The same 600 and 0 pairing chooses between the
                                // minimum-qualifier-enabled and minimum-qualifier-disabled
                                // layouts.
                                if (mangerGoalSetting.IsMinimumQualifierEnabled)
                                {
                                    mangerGoalSetting.HeightRequestForMQDisabled = 0;
                                    mangerGoalSetting.HeightRequestForMQEnabled = 600;
                                }
                                else
                                {
                                    mangerGoalSetting.HeightRequestForMQEnabled = 0;
                                    mangerGoalSetting.HeightRequestForMQDisabled = 600;
                                }
                                // Only the add to HubItems is guarded. An exception from it is
                                // ignored, and the component is simply left out.
                                try
                                {
                                    HubItems.Add(mangerGoalSetting);
                                }
                                catch (Exception e)
                                {
                                    // ignored
                                }
                            }

                            #endregion

                            #region Message Page Display

                            else if (component.Type.Equals(AppConstants.ComponentType.MessagePage))
                            {
                                // A null Data or an empty DisplayType leaves Id and DisplayType at
                                // their defaults instead of ending the whole load.
                                var messageData = new MessageDisplayModelData
                                {
                                    Id = component.Data != null ? component.Data.Id : default,
                                    DisplayType = component.Data?.DisplayType != null && component.Data.DisplayType.Any() ? component.Data.DisplayType[0] : default,
                                    Articles = new ObservableCollection<MessageArticle>(),
                                    Categories = new ObservableCollection<ArticleCategory>()
                                };


                                // Articles and categories are copied only when present. A message
                                // component with no data still yields a model, with empty article
                                // and category collections.
                                if (component.Data != null)
                                {
                                    if (component.Data.Articles != null)
                                    {
                                        foreach (var article in component.Data.Articles)
                                        {
                                            // Each article records the id of the message page
                                            // component it came from, next to its own id, date,
                                            // title and teaser.
                                            var messageArticle = new MessageArticle
                                            {
                                                ArticleId = article.Id,
                                                ArticleDate = article.ArticleDate,
                                                Title = article.Title,
                                                TeaserText = article.TeaserText,
                                                TeaserImage = article.TeaserImage,
                                                MessagePageId = component.Data.Id
                                            };

                                            messageData.Articles.Add(messageArticle);
                                        }
                                    }

                                    if (component.Data.Categories != null)
                                    {
                                        foreach (FendaRex.Elnovia.Models.ArticleCategory a in component.Data.Categories)
                                        {
                                            var ac = new ArticleCategory()
                                            {
                                                Id = a.Id,
                                                Name = a.Name
                                            };

                                            messageData.Categories.Add(ac);
                                        }
                                    }
                                }

                                messageData.SetTitleAndTextVisibilityForArticles();

                                // A missing group id becomes AppConstants.GroupId.Invalid, the
                                // same substitution the other grouped component types make.
                                var messageComponent = new MessagePageDisplayModel
                                {
                                    Id = component.Id,
                                    DisplayOrder = component.DisplayOrder,
                                    GroupId = component.GroupId ?? AppConstants.GroupId.Invalid,
                                    Data = messageData
                                };

                                HubItems.Add(messageComponent);
                            }

                            #endregion

                            #region League Page

                            else if (component.Type.Equals(AppConstants.ComponentType.League))
                            {
                                // League settings get defaults when the server omits them: 0
                                // positions (meaning no limit), one winning position, and every
                                // optional column hidden. The text above and below the league has
                                // its HTML stripped.
                                var leagueData = new LeagueDisplayModelData
                                {
                                    TextForAboveLeague = StringUtil.StripHTML(component.Data.TextForAboveLeague),
                                    TextForBelowLeague = StringUtil.StripHTML(component.Data.TextForBelowLeague),
                                    QuantityOfPosition = component.Data.QuantityOfPosition ?? 0,
                                    WinningPositions = component.Data.WinningPositions ?? 1,
                                    ShowParticipantColumn = component.Data.ShowParticipantColumn ?? false,
                                    ShowOrganisationNameColumn =
                                        component.Data.ShowOrganisationNameColumn ?? false,
                                    ShowOrganisationCodeColumn =
                                        component.Data.ShowOrganisationCodeColumn ?? false,
                                    ShowJobRoleColumn = component.Data.ShowJobRoleColumn ?? false,
                                    Items = new ObservableCollection<LeagueItem>()
                                };

                                if (component.Data != null)
                                {
                                    if (component.Data.Items != null)
                                    {
                                        // counter counts the items added, for the
                                        // QuantityOfPosition limit. winnerCounter counts how many
                                        // items have been flagged as winners so far.
                                        int counter = 0;
                                        int winnerCounter = 0;

                                        foreach (var item in component.Data.Items)
                                        {
                                            #region IsWinner Configuration

                                            // Rank and Result default to 0 when missing. The full
                                            // name joins first and last name with a space, so two
                                            // missing names give a single space.
                                            var leagueItem = new LeagueItem
                                            {
                                                Email = item.Email,
                                                Username = item.Username,
                                                FullName = $"{item.FirstName} {item.LastName}",
                                                OrganisationCode = item.OrganisationCode,
                                                OrganisationName = item.OrganisationName,
                                                JobRole = item.JobRole,
                                                Rank = item.Rank ?? 0,
                                                Result = item.Result ?? 0
                                            };

                                            // Set winner status
                                            if (winnerCounter < leagueData.WinningPositions)
                                            {
                                                // The first WinningPositions items, in the order the
                                                // server sent them, are marked as winners whatever
                                                // their Rank. With the default of 1, only the first
                                                // item wins.
                                                leagueItem.IsWinner = true;
                                                winnerCounter++;
                                            }

                                            #endregion

                                            leagueData.Items.Add(leagueItem);

                                            counter++;

                                            // A positive QuantityOfPosition cuts the list after
                                            // that many items, and 0 keeps them all. For example,
                                            // 8 items with QuantityOfPosition 5 and
                                            // WinningPositions 3 give 5 items, the first 3 flagged
                                            // as winners.
                                            if (leagueData.QuantityOfPosition > 0 &&
                                                counter >= leagueData.QuantityOfPosition)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }

                                var leaderBoardItemsCount = leagueData.Items.Count();

                                // The page count is the item count divided by
                                // LeagueRecordsPerPage, rounded up. At 10 per page, 23 items give
                                // 2 remainder 3, so 3 pages; 20 items give exactly 2; an empty
                                // league gives 0.
                                if (leaderBoardItemsCount % LeagueRecordsPerPage == 0)
                                {
                                    LeagueTotalPageNumber = leaderBoardItemsCount / LeagueRecordsPerPage;
                                }
                                else
                                {
                                    LeagueTotalPageNumber =
                                        leaderBoardItemsCount / LeagueRecordsPerPage + 1;
                                }

                                // Global.leagueDisplayModel keeps the full list, while
                                // model.Data.Items is cut down below to a single slice.
                                Global.leagueDisplayModel = leagueData.Items;

                                // model is a page-level field reused across loads, so its
                                // properties are overwritten instead of a new object being built.
                                // IsLeagueVisibleStatus runs once the model holds the full data
                                // and before the slice is taken.
                                model.Id = component.Id;
                                model.DisplayOrder = component.DisplayOrder;
                                model.GroupId = component.GroupId ?? AppConstants.GroupId.Invalid;
                                model.Data = leagueData;
                                IsLeagueVisibleStatus();

                                // Skip uses LeagueStart as the offset and Take uses LeagueEnd as a
                                // count. The slice therefore holds up to LeagueEnd items beginning
                                // at LeagueStart; with a start of 0 these are the first LeagueEnd
                                // items.
                                var leagueDataItems = new ObservableCollection<LeagueItem>(
                                    model.Data.Items.Skip(LeagueStart).Take(LeagueEnd));
                                model.Data.Items = leagueDataItems;

                                HubItems.Add(model);
                            }

                            #endregion

                            #region My Performance Page

                            else if (component.Type.Equals(AppConstants.ComponentType.MyPerformance))
                            {
                                // The performance card takes its title from the component's
                                // display name, falling back to "My Performance". A missing
                                // achieved value, dates or group id become 0 or an empty string.
                                var performanceModel = new MyPerformancePieChartDisplayModel();

                                performanceModel.Id = component.Id;
                                performanceModel.SectionTitle =
                                    string.IsNullOrEmpty(component.Data.DisplayName)
                                        ? "My Performance"
                                        : component.Data.DisplayName;
                                performanceModel.GroupId = component.GroupId ?? 0;
                                performanceModel.Achieved = component.Data.Achieved ?? 0;
                                performanceModel.StartDate_AsString = component.Data.StartDate ?? string.Empty;
                                performanceModel.EndDate_AsString = component.Data.EndDate ?? string.Empty;
                                performanceModel.LastUpdatedDate_AsString =
                                    component.Data.LastUpdated ?? string.Empty;

                                float performanceAchieved = component.Data.Achieved ?? 0;

                                // When targets exist, Level and Reward are read from the first
                                // target. The target used for the gauge and the percentage is the
                                // first one, in server order, whose value is at least the achieved
                                // value.
                                if (component.Data.Targets != null &&
                                    component.Data.Targets.Count() > 0)
                                {
                                    // Set default performance data
                                    performanceModel.Level = component.Data.Targets[0].Level;
                                    performanceModel.Target = component.Data.Targets[0].TargetTarget;
                                    float nextTarget = component.Data.Targets[0].TargetTarget;

                                    // get next target
                                    foreach (var target in component.Data.Targets)
                                    {
                                        // Example with targets 100, 200 and 300 in that order:
                                        // achieved 150 stops at 200, and achieved 100 stops at 100
                                        // because the test is <=. Achieved 350 matches none, so
                                        // nextTarget keeps the first target, 100.
                                        if (performanceAchieved <= target.TargetTarget)
                                        {
                                            nextTarget = target.TargetTarget;
                                            break;
                                        }
                                    }
                                    // The float target is cast to long for the model, dropping any
                                    // fraction.
                                    performanceModel.Target = (long)nextTarget;

                                    // Caps the gauge value at the target picked above so the
                                    // achieved segment cannot exceed the target segment. The
                                    // percentage still uses the raw value.
                                    if (performanceModel.Achieved > performanceModel.Target)
                                    {
                                        performanceModel.Achieved = performanceModel.Target;
                                    }

                                    performanceModel.Reward = component.Data.Targets[0].Reward;

                                    // set percentage
                                    performanceModel.PerfPercentage =
                                        (decimal) (performanceAchieved / nextTarget);

                                    // The ratio is capped at 1 before it is scaled. Achieved 150
                                    // against nextTarget 200 gives 0.75, while achieved 350
                                    // against 100 gives 3.5, which is capped to 1.
                                    if (performanceModel.PerfPercentage >= 1)
                                    {
                                        performanceModel.PerfPercentage = 1;
                                    }

                                    // The value is scaled to 0–100 here, and the display text then
                                    // truncates it through the int cast. A ratio of 0.756 becomes
                                    // 75.6 and is shown as 75%.
                                    performanceModel.PerfPercentage = performanceModel.PerfPercentage * 100;

                                    // Set display value for Performance Percentage
                                    performanceModel.PerfPercentageDisplay =
                                        $"{((int) performanceModel.PerfPercentage).ToString()}%";
                                }
                                else
                                {
                                    // Without targets no percentage is computed. The display reads
                                    // 0%, and Target and Achieved keep whatever the model holds
                                    // for the chart below.
                                    performanceModel.PerfPercentageDisplay = "0%";
                                }

                                // Set Chart
                                var entries = new[]
                                {
                                    new ChartEntry(performanceModel.Target)
                                    {
                                        Color = SKColor.Parse("#FFFFFF")
                                    },
                                    new ChartEntry(performanceModel.Achieved)
                                    {
                                        Color = SKColor.Parse("#87ceeb")
                                    }
                                };

                                // The radial gauge gets two entries: the target in white and the
                                // capped achieved value in sky blue. The achieved ring is
                                // therefore drawn against the target ring.
                                var chart = new RadialGaugeChart
                                {
                                    Entries = entries
                                };

                                performanceModel.Chart = chart;

                                HubItems.Add(performanceModel);
                            }

                            #endregion

                            #region Goal Quest Page

                            else if (component.Type.Equals(AppConstants.ComponentType.GoalQuest))
                            {
                                // The whole goal-quest branch sits in one try, so a date that
                                // DateTime.Parse cannot read with the current culture's rules, or
                                // any other failure, silently drops this component. The loop then
                                // carries on with the next one.
                                try
                                {
                                    DateTime dateTimeNow = DateTime.Now;

                                    var dateTimeActiveFrom =
                                        DateTime.Parse(
                                            component.Data.GoalSelectionStartDate); // GoalSelctionStarts-TS
                                    var dateTimeActiveTo =
                                        DateTime.Parse(
                                            component.Data.GoalSelectionEndDate); // Goalselectionend-To

                                    // Set Id
                                    GoalQuestID = component.Data.Id;

                                    // goalQuestdata carries the raw dates and figures for the
                                    // open-selection view. The closed view below writes to
                                    // GoalQuestModel directly instead.
                                    var goalQuestdata = new GoalQuestData
                                    {
                                        GoalSelectionStartDate = component.Data.GoalSelectionStartDate,
                                        GoalSelectionEndDate = component.Data.GoalSelectionEndDate,
                                        Achievement = component.Data.Achievement,
                                        isMinimumQualifier = component.Data.IsMinimumQualifier,
                                        MinimumQualifierAchieved = component.Data.MinimumQualifierAchived
                                    };

                                    // Once the current local time is past the selection end date,
                                    // the card switches to the infographic view with gauges; until
                                    // then it shows the selectable reward list. This branch writes
                                    // into the GoalQuestModel instance the page already holds,
                                    // while the other branch replaces it with a new one.
                                    if (dateTimeNow > dateTimeActiveTo) // Goal selection period is over
                                    {
                                        GoalQuestModel.InfoGraphicStatus = true;
                                        GoalQuestModel.ListViewStatus = false;
                                        GoalQuestModel.isMinimumQualifier = component.Data.IsMinimumQualifier;

                                        // Pie charts
                                        var entries = new ChartEntry[2];
                                        // Each gauge array has two slots, achieved first and total
                                        // second. Mqentries is filled only when the minimum
                                        // qualifier applies.
                                        var Mqentries = new ChartEntry[2];

                                        // A missing achieved minimum-qualifier value is written
                                        // back into the component data as 0, so the float and
                                        // decimal casts below never see null.
                                        if (component.Data.MinimumQualifierAchived == null)
                                        {
                                            component.Data.MinimumQualifierAchived = 0;
                                        }

                                        // isMQConfigured becomes false when the qualifier is on
                                        // but undefined, and true when it is on and defined. When
                                        // the qualifier is off, isMQConfigured is not touched.
                                        if (component.Data.IsMinimumQualifier &&
                                            component.Data.MinimumQualifier == null)
                                        {
                                            GoalQuestModel.isMQConfigured = false;
                                        }
                                        else if (component.Data.IsMinimumQualifier &&
                                                 component.Data.MinimumQualifier != null)
                                        {
                                            GoalQuestModel.isMQConfigured = true;
                                        }

                                        if (GoalQuestModel.isMinimumQualifier)
                                        {
                                            var MQAchievedPie = new ChartEntry(
                                                (float) component.Data.MinimumQualifierAchived)
                                            {
                                                Color = SKColor.Parse("#87ceeb")
                                            };
                                            Mqentries[0] = MQAchievedPie;

                                            // Check if Minimum qualifier is there
                                            if (component.Data.MinimumQualifier != null &&
                                                component.Data.MinimumQualifier.Target != 0)
                                            {
                                                var MQTotalPie = new ChartEntry(
                                                    (float) component.Data.MinimumQualifier.Target)
                                                {
                                                    Color = SKColor.Parse("#FFFFFF")
                                                };
                                                Mqentries[1] = MQTotalPie;


                                                // With a nonzero target, the percentage is achieved
                                                // over target, capped at 1. For example, 40 against
                                                // 50 gives 0.8, and 60 against 50 gives 1.
                                                GoalQuestModel.MQGoalPercentage =
                                                    (decimal) component.Data.MinimumQualifierAchived /
                                                    (decimal) component.Data.MinimumQualifier.Target;
                                                if (GoalQuestModel.MQGoalPercentage > 1)
                                                {
                                                    GoalQuestModel.MQGoalPercentage = 1;
                                                }
                                                else
                                                {
                                                    GoalQuestModel.MQGoalPercentage =
                                                        (decimal) component.Data.MinimumQualifierAchived /
                                                        (decimal) component.Data.MinimumQualifier.Target;
                                                }
                                            }
                                            else
                                            {
                                                // Without a usable target the total slice is 0, and
                                                // the achieved value itself is taken as the
                                                // percentage, truncated to int and capped at 100
                                                // (130 becomes 100). In this branch MQGoalPercentage
                                                // is on a 0–100 scale; the branch above uses 0–1.
                                                var MQTotalPie = new ChartEntry(0)
                                                {
                                                    Color = SKColor.Parse("#FFFFFF")
                                                };
                                                Mqentries[1] = MQTotalPie;
                                                var MQGP = (int) component.Data.MinimumQualifierAchived;
                                                if (MQGP > 100)
                                                {
                                                    MQGP = 100;
                                                }

                                                GoalQuestModel.MQGoalPercentage = MQGP;
                                            }
                                        }

                                        // Sort Rewards from Target Low to High
                                        component.Data.Rewards = component.Data.Rewards.OrderBy(R => R.Target)
                                            .ToArray();


                                        // Rewards were sorted above by Target, low to high, and
                                        // written back to the component data. With rewards, the
                                        // main gauge shows progress toward the selected reward;
                                        // without any, both slices are 0 and the text reads 0%.
                                        if (component.Data.Rewards != null &&
                                            component.Data.Rewards.Count() > 0)
                                        {
                                            // GoalGraphPercentage is the achieved slice. When a
                                            // selected reward has a nonzero target, it is
                                            // Achievement over that target, capped at 1, so 90
                                            // against 120 gives 0.75. Otherwise it is Achievement
                                            // itself capped at 100, so 140 gives 100.
                                            decimal GoalGraphPercentage = 0;
                                            if (component.Data.SelectedRewards != null &&
                                                component.Data.SelectedRewards.Target != 0)
                                            {
                                                if ((decimal) component.Data.Achievement /
                                                    (decimal) component.Data.SelectedRewards.Target > 1)
                                                {
                                                    GoalGraphPercentage = 1;
                                                }
                                                else
                                                {
                                                    GoalGraphPercentage =
                                                        (decimal) component.Data.Achievement /
                                                        (decimal) component.Data.SelectedRewards.Target;
                                                }

                                                var GoalAchievedPie = new ChartEntry(
                                                    (float) GoalGraphPercentage)
                                                {
                                                    Color = SKColor.Parse("#87ceeb")
                                                };
                                                entries[0] = GoalAchievedPie;
                                            }
                                            else
                                            {
                                                GoalGraphPercentage =
                                                    (decimal) component.Data.Achievement;
                                                if (GoalGraphPercentage > 100)
                                                {
                                                    GoalGraphPercentage = 100;
                                                }

                                                var GoalAchievedPie = new ChartEntry(
                                                    (float) GoalGraphPercentage)
                                                {
                                                    Color = SKColor.Parse("#87ceeb")
                                                };
                                                entries[0] = GoalAchievedPie;
                                            }

                                            // When a reward is selected, the second slice repeats
                                            // the same capped ratio. When none is selected, that
                                            // slice is 0.
                                            if (component.Data.SelectedRewards != null)
                                            {
                                                decimal GoalGraphPercentageFiller = 0;

                                                if ((decimal) component.Data.Achievement /
                                                    (decimal) component.Data.SelectedRewards.Target > 1)
                                                {
                                                    GoalGraphPercentageFiller = 1;
                                                }
                                                else
                                                {
                                                    GoalGraphPercentageFiller =
                                                        (decimal) component.Data.Achievement /
                                                        (decimal) component.Data.SelectedRewards.Target;
                                                }

                                                var GoalTotalPie = new ChartEntry((float) GoalGraphPercentageFiller)
                                                {
                                                    Color = SKColor.Parse("#FFFFFF")
                                                };
                                                entries[1] = GoalTotalPie;
                                            }
                                            else
                                            {
                                                var GoalTotalPie = new ChartEntry((float) 0)
                                                {
                                                    Color = SKColor.Parse("#FFFFFF")
                                                };
                                                entries[1] = GoalTotalPie;
                                            }


                                            // GoalPercentage is the capped ratio to the selected
                                            // reward's target. Without a selected target it falls
                                            // back to the reward with the lowest TargetLevel, so
                                            // an achievement of 60 against that reward's target of
                                            // 100 gives 0.6.
                                            if (component.Data.SelectedRewards != null &&
                                                component.Data.SelectedRewards.Target != 0)
                                            {
                                                if ((decimal) component.Data.Achievement /
                                                    (decimal) component.Data.SelectedRewards.Target > 1)
                                                {
                                                    GoalQuestModel.GoalPercentage = 1;
                                                }
                                                else
                                                {
                                                    GoalQuestModel.GoalPercentage =
                                                        (decimal) component.Data.Achievement /
                                                        (decimal) component.Data.SelectedRewards.Target;
                                                }
                                            }
                                            else
                                            {
                                                // This sort by TargetLevel is separate from the
                                                // earlier sort by Target. The first reward after
                                                // this sort supplies the denominator.
                                                var ordereGoalsList = component.Data.Rewards.ToList()
                                                    .OrderBy(x => x.TargetLevel).ToList();

                                                decimal gp = (decimal) component.Data.Achievement /
                                                             (decimal) ordereGoalsList[0].Target;
                                                if (gp > 1)
                                                {
                                                    gp = 1;
                                                }

                                                GoalQuestModel.GoalPercentage = gp;
                                            }


                                            // The shown text scales the 0–1 ratio and then
                                            // truncates it: 0.6 gives 60%, and 0.999 gives 99%.
                                            var GQGoalPercentage =
                                                (int) (GoalQuestModel.GoalPercentage * 100);
                                            GoalQuestModel.GQPercentShow = GQGoalPercentage.ToString() + "%";

                                            // Pie chart whole
                                            var chart = new RadialGaugeChart
                                            {
                                                Entries = entries
                                            };

                                            var chartMQ = new RadialGaugeChart
                                            {
                                                Entries = Mqentries
                                            };

                                            // The minimum-qualifier gauge is attached only when
                                            // the qualifier is enabled. Otherwise the reused
                                            // GoalQuestModel keeps whatever MinimumQualifierChart
                                            // it already held.
                                            if (component.Data.IsMinimumQualifier)
                                            {
                                                GoalQuestModel.MinimumQualifierChart = chartMQ;
                                            }

                                            if (entries != null)
                                            {
                                                GoalQuestModel.Chart = chart;
                                            }
                                        }
                                        else
                                        {
                                            // Without rewards, both slices are zero-valued white
                                            // entries, which draws an empty gauge.
                                            int noReward = 0;

                                            var GoalAchievedPie = new ChartEntry((float) noReward)
                                            {
                                                Color = SKColor.Parse("#FFFFFF")
                                            };
                                            entries[0] = GoalAchievedPie;

                                            var GoalTotalPie = new ChartEntry((float) noReward)
                                            {
                                                Color = SKColor.Parse("#FFFFFF")
                                            };
                                            entries[1] = GoalTotalPie;

                                            GoalQuestModel.GQPercentShow = "0%";
                                            // Pie chart whole

                                            var chart = new RadialGaugeChart
                                            {
                                                Entries = entries
                                            };
                                            if (entries != null)
                                            {
                                                GoalQuestModel.Chart = chart;
                                            }
                                        }

                                        // GoalQuestModel, with its infographic flag on and list
                                        // flag off, is added to HubItems.
                                        HubItems.Add(GoalQuestModel);
                                    }
                                    else
                                    {
                                        // MQTarget is typed object so it can hold either a number
                                        // or a text marker. It is NC when the qualifier is on but
                                        // undefined, the qualifier's target when defined, and NA
                                        // when the qualifier is off.
                                        // ModelConverter.GetGoalQuestRewards receives it together
                                        // with the rewards and the selected reward.
                                        object MQTarget = 0;

                                        if (component.Data.IsMinimumQualifier &&
                                            component.Data.MinimumQualifier == null)
                                        {
                                            MQTarget = "NC"; //No Collection
                                        }
                                        else if (component.Data.IsMinimumQualifier &&
                                                 component.Data.MinimumQualifier != null)
                                        {
                                            MQTarget = component.Data.MinimumQualifier.Target;
                                        }
                                        else if (!component.Data.IsMinimumQualifier)
                                        {
                                            MQTarget = "NA"; //Not Applicable
                                        }

                                        goalQuestdata.Rewards =
                                            ModelConverter.GetGoalQuestRewards(component.Data.Rewards,
                                                component.Data.SelectedRewards, MQTarget);

                                        goalQuestdata.Rewards.All(
                                            c => c.isMinimumQualifier = component.Data.IsMinimumQualifier);

                                        // Only an enabled and defined minimum qualifier gets an
                                        // item, created unselected. Its target is also copied to
                                        // goalQuestdata.MinimumQualifierList.
                                        var MinimumQualifierList = new ObservableCollection<GoalQuestItem>();

                                        if (component.Data.IsMinimumQualifier &&
                                            component.Data.MinimumQualifier != null)
                                        {
                                            var gqItemMQ = new GoalQuestItem
                                            {
                                                Target = component.Data.MinimumQualifier.Target,
                                                Id = component.Data.MinimumQualifier.Id,
                                                IsSelected = false
                                            };

                                            MinimumQualifierList.Add(gqItemMQ);

                                            goalQuestdata.MinimumQualifierList = MinimumQualifierList[0].Target;
                                        }


                                        // A new GoalQuestDisplayModel replaces the page field for
                                        // the open-selection view. It shows the reward list and
                                        // hides the infographic.
                                        GoalQuestModel = new GoalQuestDisplayModel
                                        {
                                            Id = component.Id,
                                            GroupId = component.GroupId ?? AppConstants.GroupId.Invalid,
                                            RewardsData = goalQuestdata,
                                            isMinimumQualifier = component.Data.IsMinimumQualifier
                                        };

                                        GoalQuestModel.ListViewStatus = true;
                                        GoalQuestModel.InfoGraphicStatus = false;
                                        HubItems.Add(GoalQuestModel);
                                    }
                                }
                                catch (Exception e)
                                {
                                    //ignored
                                }
                            }

                            #endregion

                            // Param: My Awards 
                            #region My Awards page

                            else if (component.Type.Equals(AppConstants.ComponentType.MyAwards))
                            {
                                //MyAwards Widget Type

                                //1.To Get the Collection off MyAwards Items -
                                if (component.Data.Items != null)
                                {
                                   
                                    // Awards are shown only when the component has items. A
                                    // component with null Items adds nothing to HubItems.
                                    List<Item> itemsCollection = component.Data.Items;

                               

                                    //2. Converting the Incoming Items Colection to required MyAwards Type
                                    MyAwardsListData data = ModelConverter.GetMyAwardsListData(itemsCollection);

                                    //3.To Get the Count off MyAwards -
                                    var myAwardsCount = data.Items.Count();

                                 

                                    // Only show recent 10 MyAwards if no other components are available
                                    if (FendaRex.Elnovia.DataLayer.Data.HubPageData.Components.Count == 1)
                                    {
                                        // When this is the only component on the page, the page
                                        // size becomes 10 and the slice end matches it. Otherwise
                                        // MyAwardsRecordsPerPage and MyAwardsEnd keep their
                                        // current values.
                                        MyAwardsRecordsPerPage = 10;
                                        MyAwardsEnd = MyAwardsRecordsPerPage;
                                    }

                                    // The page count rounds up, as for the league: at 10 per page,
                                    // 25 awards give 3 pages, 30 give 3, and none give 0.
                                    if (myAwardsCount % MyAwardsRecordsPerPage == 0)
                                    {
                                        MyAwardsTotalPageNumber = myAwardsCount / MyAwardsRecordsPerPage;
                                    }
                                    else
                                    {
                                        MyAwardsTotalPageNumber = myAwardsCount / MyAwardsRecordsPerPage + 1;
                                    }

                                    // The full award list goes to Global.myAwardsDisplayModel.
                                    // MyAwardsModel, a page field reused across loads, keeps only
                                    // MyAwardsEnd items beginning at MyAwardsStart.
                                    Global.myAwardsDisplayModel = data.Items;
                                    MyAwardsModel.Id = component.Id;
                                    MyAwardsModel.GroupId = component.GroupId ?? AppConstants.GroupId.Invalid;
                                    MyAwardsModel.ListData = data;
                                    // IsMyAwardsVisibleStatus runs after ListData is set and
                                    // before the items are trimmed to one slice.
                                    IsMyAwardsVisibleStatus();

                                    var myAwardsItems = new ObservableCollection<MyAwardsSale>(
                                        MyAwardsModel.ListData.Items.Skip(MyAwardsStart).Take(MyAwardsEnd));
                                    MyAwardsModel.ListData.Items = myAwardsItems;

                                    HubItems.Add(MyAwardsModel);
                                }

                            }

                            #endregion

                            #region Claim form page

                            else if (component.Type.Equals(AppConstants.ComponentType.ClaimForm))
                            {
                                
                                // CanClaim defaults to false when the server omits it.
                                // Instructions and Name are copied as they are.
                                var claimFormData = new ClaimFormData
                                {
                                    CanClaim = component.Data.CanClaim ?? false,
                                    Instructions = component.Data.Instructions,
                                    Name = component.Data.Name
                                };

                              
                                // ModelConverter turns the component's raw items into Sale
                                // entries, which the paging below counts and slices.
                                claimFormData.Items = ModelConverter.GetClaimFormSales(component.Data.Items);

                               
                                var claimFormDataCount = claimFormData.Items.Count();

                                // Check if other components are present. 
                                // If not then only display max of 10 claim forms on HomePage
                                if (FendaRex.Elnovia.DataLayer.Data.HubPageData.Components.Count == 1)
                                {
                                    // A claim form that is the only component shows at most 10 per
                                    // page, as with awards.
                                    ClaimFormsRecordsPerPage = 10;
                                    ClaimFormsEnd = ClaimFormsRecordsPerPage;
                                }

                                // The page count rounds up: at 10 per page, 11 claim forms give 2
                                // pages.
                                if (claimFormDataCount % ClaimFormsRecordsPerPage == 0)
                                {
                                    ClaimFormsTotalPageNumber = claimFormDataCount / ClaimFormsRecordsPerPage;
                                }
                                else
                                {
                                    ClaimFormsTotalPageNumber =
                                        claimFormDataCount / ClaimFormsRecordsPerPage + 1;
                                }

                                // Global.claimFormsDisplayModel keeps every claim form.
                                // ClaimModel, a page field reused across loads, is trimmed to
                                // ClaimFormsEnd items beginning at ClaimFormsStart, after
                                // IsClaimFormsVisibleStatus has run on the full data.
                                Global.claimFormsDisplayModel = claimFormData.Items;
                                ClaimModel.Id = component.Id;
                                ClaimModel.DisplayOrder = component.DisplayOrder;
                                ClaimModel.GroupId = component.GroupId ?? AppConstants.GroupId.Invalid;
                                ClaimModel.Data = claimFormData;
                                IsClaimFormsVisibleStatus();

                                var claimFormDataItems = new ObservableCollection<Sale>(
                                    ClaimModel.Data.Items.Skip(ClaimFormsStart).Take(ClaimFormsEnd));
                                ClaimModel.Data.Items = claimFormDataItems;

                                HubItems.Add(ClaimModel);
                            }

                            #endregion

                            #region Link page

                            else if (component.Type.Equals(AppConstants.ComponentType.Links))
                            {
                                // Each link is copied as a display name and a link target. A
                                // component without data or links still adds a links model with an
                                // empty collection.
                                var linksData = new LinksData
                                {
                                    Links = new ObservableCollection<LinkItem>()
                                };

                                if (component.Data != null)
                                {
                                    if (component.Data.Links != null)
                                    {
                                        foreach (var item in component.Data.Links)
                                        {
                                            var linkItem = new LinkItem
                                            {
                                                DisplayName = item.DisplayName, Link = item.LinkLink
                                            };

                                            linksData.Links.Add(linkItem);
                                        }
                                    }
                                }

                                var linkDisplayComponent = new LinksDisplayModel
                                {
                                    Id = component.Id,
                                    DisplayOrder = component.DisplayOrder,
                                    GroupId = component.GroupId ?? AppConstants.GroupId.Invalid,
                                    Data = linksData
                                };

                                HubItems.Add(linkDisplayComponent);
                            }

                            #endregion
                        }
                    }

                    // A HubItems left empty after every component has been processed collapses the
                    // list, just as missing page data does.
                    if (HubItems.Count == 0)
                    {
                        ComponentListView.HeightRequest = 0;
                    }
                }
                else
                {
                    ComponentListView.HeightRequest = 0;
                }

                // The ready flags are flipped before FetchPoints is awaited. If FetchPoints
                // throws, the catch below sets the same flags again.
                IsDataReady = true;
                IsDataNotReady = false;
                await FetchPoints();
                ShowNetworkOpIndicator(false);
            }
            catch (Exception e)
            {
                // The fallback assigns AppConstants.Settings.cachedHub to HubItems. The page then
                // shows the cached components, and anything built before the failure is dropped.
                HubItems = new ObservableCollection<HubComponentDisplayModel>();

                HubItems = AppConstants.Settings.cachedHub;
                IsDataReady = true;
                IsDataNotReady = false;
                ShowNetworkOpIndicator(false);
            }
        }
    }
}
