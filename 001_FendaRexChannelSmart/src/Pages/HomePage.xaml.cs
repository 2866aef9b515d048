/*
 * Builds the home page's list of hub sections from the hub page JSON. The JSON comes either from
 * the hub service or from the copy held in secure storage when isCached is set. FetchData first
 * makes sure a bearer token exists and applies the user's culture. It then gets the response,
 * deserializes it into Data.HubPageData and walks the components in the order given, turning each
 * recognised type into a display model appended to HubItems. Paged sections work out a page count,
 * call their visibility helper, then cut their rows to one page with Skip and Take; some also
 * publish a row list through Global for their paging buttons. Failures anywhere in the load are
 * caught once at the end and sent to Analytics; only a forbidden response is shown to the user.
 */
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.DataLayer;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.Pages.Landing;
using FendaRex.Elnovia.Util;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Diagnostics;
using Device = Xamarin.Forms.Device;
using System.Net;
using System.ComponentModel;
using Plugin.Connectivity;
using FendaRex.Elnovia.Localization;
using Plugin.Multilingual;
using Microsoft.AppCenter.Analytics;
using Plugin.LatestVersion;
using System.Globalization;
using System.Collections.Generic;
using SkiaSharp;
using Microcharts;

namespace FendaRex.Elnovia.Pages
{
    public partial class HomePage : ContentPage, INotifyPropertyChanged
    {
        #region APi Caching
        //The below logic is implemented for API cachingon Home Page load when there is no internet connection.
        private async void FetchData()
        {
            // FetchData is async void, so callers cannot await it or observe its exceptions. This
            // outer try around the whole body is what keeps a failure in any step from escaping.
            // Whatever it catches is only tracked at the end, and the sections built up to that
            // point are left in place.
            try
            {
                //To check whether the CMS Content is Cached or Not
                //if yes then bypassing the api call and fetching the data from cache itself to save time.
                if (string.IsNullOrEmpty(Data.userBearerToken))
                {
                    // The token request is timed only on this path, when no token is held yet.
                    // When a token is already present, the request, its timing event, the culture
                    // change and the language-updated message below are all skipped for this load.
                    watch.Start();
                    await GetUserBearerTokenAsync();// code to post and save the token
                    watch.Stop();
                    Analytics.TrackEvent("token api response- in milliseconds " + watch.ElapsedMilliseconds.ToString());
                    //VERY IMPORTANT CODE TO READ LANGUAGE FROM API- ON APP LANDING AND SETTING THE LANGAUGE AS PER USER PROFILE -      
                    CrossMultilingual.Current.CurrentCultureInfo = new System.Globalization.CultureInfo(Global.userdata.culture);

                    //Setting current culture info 
                    AppResources.Culture = CrossMultilingual.Current.CurrentCultureInfo;

                    //Profile language updated messaging
                    MessagingCenter.Send<string>(Global.userdata.culture, AppConstants.MessageType.ProfileLanguageUpdated);
                }
                //To check CMS content is cached or not 
                //if yes then fetching cached content
                //else make an API call
                //This the API Call for getting the Hub Page Data
                ServiceResponse responseContent;
                // isCached chooses the source. When it is false, the hub service is called and the
                // stored copy is refreshed. When it is true, the last stored copy is read and the
                // network is not touched, so the stored copy only ever changes on the false path.
                if (!isCached)
                {
                    // A separate local stopwatch times the hub request on its own, apart from the
                    // token timing above, and its result is tracked together with the user name.
                    Stopwatch _hubApiResponseTimer = new Stopwatch();
                    _hubApiResponseTimer.Start();
                    // The request uses the bearer token from the step above, the fixed hub page id
                    // and the user's culture. The content therefore comes back for the culture
                    // that has just been applied.
                    responseContent = await App.servicesClient.GetHubDataAsync(Data.userBearerToken, AppConstants.Settings.HubPageId, Global.userdata.culture);
                    _hubApiResponseTimer.Stop();
                    Analytics.TrackEvent("Hub api response time for user-" + Global.userdata.username + " -" + _hubApiResponseTimer.ElapsedMilliseconds.ToString());
                    // The time is stored as UTC text and written before the content. Both writes
                    // happen before the status code is checked, so whatever content this call
                    // returned is what a later cached load will read.
                    await SecureStorage.SetAsync("HubCachedTime", DateTime.UtcNow.ToString("dd/MM/yyyy hh:mm:ss"));
                    await SecureStorage.SetAsync("Hubdata", responseContent.Content);
                }
                else
                {
                    //if data in cache fetching from cache else fetching from API calls.
                    var hubData = await SecureStorage.GetAsync("Hubdata");

                    // Stored text is wrapped as an OK response so that cached and live data go
                    // through the same parse and build steps below.
                    responseContent = new ServiceResponse(HttpStatusCode.OK, hubData);
                }

                // Cleared before parsing, so a non-OK status or a parse error leaves no data from
                // an earlier load and the section-building step below is skipped.
                Data.HubPageData = null;

                // Only an OK status is parsed. The two catches cover malformed JSON and JSON whose
                // shape does not fit HubPageData. Both track the raw content with the user name
                // and leave the data null, so the load carries on with nothing to build.
                if (responseContent != null && responseContent.StatusCode == HttpStatusCode.OK)
                {
                    try
                    {
                        Data.HubPageData = JsonConvert.DeserializeObject<HubPageData>(responseContent.Content);
                    }
                    catch (JsonReaderException e)
                    {
                        Analytics.TrackEvent("Json parse error for user-" + Global.userdata.username + " json string is  -" + responseContent.Content);
                        Data.HubPageData = null;
                    }
                    catch (JsonSerializationException e)
                    {
                        Analytics.TrackEvent("Json parse error for user-" + Global.userdata.username + " json string is  -" + responseContent.Content);
                        Data.HubPageData = null;
                    }
                    
                }
                else if(responseContent.StatusCode == HttpStatusCode.Forbidden)
                {
                    // Forbidden is the only non-OK status the user is told about. Any other status
                    // falls through with no data to the height step at the end, which collapses
                    // the list.
                    await DisplayAlert("Alert", "No data available for the logged in user", "OK");
                }

                // Components are visited in the order the JSON lists them. DisplayOrder is copied
                // onto each model but is not used to sort here. A component whose type matches
                // none of the branches below is passed over without any entry or message.
                if (Data.HubPageData != null && Data.HubPageData.Components != null)
                {

                    // A new collection replaces the previous one on each load that has components,
                    // so sections from an earlier load are not carried over into this one.
                    HubItems = new ObservableCollection<HubComponentDisplayModel>();
                    foreach (Models.Component component in Data.HubPageData.Components)
                    {
                        if (component.Type.Equals(AppConstants.ComponentType.CmsPage))
                        {
                            // The CMS live content is an HTML fragment. It is wrapped here in a
                            // minimal html and body shell so that it can be shown as a complete
                            // document.
                            CmsPageDisplayModel cmsModel = new CmsPageDisplayModel { Id = component.Id, DisplayOrder = component.DisplayOrder, Body = "<html><head></head><body>" + component.Data.LiveContent + "</body></html>" };
                            //Grabbing HTMLBody so we can attach it later for the Banner
                            CMSContentBody = cmsModel.Body;
                            // CMSContentBody is overwritten by each CMS component, so when there
                            // are several the last one's body is kept, while every one of them is
                            // still added to the list.
                            HubItems.Add(cmsModel);
                        }
                        else if (component.Type.Equals(AppConstants.ComponentType.MessagePage))
                        {
                            //Checking if Hub Message Page Component Id is same as Hub BannerMessagePageId so we ignore it because we use this MessagePageComponent for displaying Banners at Home Page
                            if (AppConstants.Settings.BannerMessagePageId == component.Data.Id)
                            {
                                // continue moves straight to the next component, so the banner's
                                // message page never becomes a list section of its own.
                                continue;
                            }
                            // Only the first DisplayType entry is used. Articles and categories
                            // start as empty collections and are filled below, so a component
                            // without them still yields a message section with empty lists.
                            MessageDisplayModelData messageDisplayModelData = new MessageDisplayModelData
                            {
                                Id = component.Data.Id,
                                DisplayType = component.Data.DisplayType[0],
                                Articles = new ObservableCollection<MessageArticle>(),
                                Categories = new ObservableCollection<ArticleCategory>()
                            };

                            if (component.Data != null && component.Data.Articles != null)
                            {
                                foreach (Models.Article article in component.Data.Articles)
                                {
                                    // Each article is stamped with the id of the message page it
                                    // belongs to, so every article in the section can be matched
                                    // to its page on its own.
                                    MessageArticle messageArticle = new MessageArticle
                                    {
                                        ArticleId = article.Id,
                                        ArticleDate = article.ArticleDate,
                                        Title = article.Title,
                                        TeaserText = article.TeaserText,
                                        TeaserImage = article.TeaserImage,
                                        MessagePageId = component.Data.Id,
                                    };
                                    messageDisplayModelData.Articles.Add(messageArticle);
                                }
                            }

                            if (component.Data != null && component.Data.Categories != null)
                            {
                                foreach (Models.ArticleCategory category in component.Data.Categories)
                                {
                                    ArticleCategory articleCategory = new ArticleCategory
                                    {
                                        Id = category.Id,
                                        Name = category.Name,
                                    };
                                    messageDisplayModelData.Categories.Add(articleCategory);
                                }
                            }
                            // Called only after both lists are filled, so it works on the final
                            // set of articles for this section.
                            messageDisplayModelData.SetTitleAndTextVisibilityForArticles();

                            // A missing group id falls back to AppConstants.GroupId.Invalid. The
                            // league, goal quest, awards, claim and links sections use the same
                            // fallback, while the performance section uses 0.
                            MessagePageDisplayModel messageModel = new MessagePageDisplayModel { Id = component.Id, DisplayOrder = component.DisplayOrder, GroupId = component.GroupId ?? AppConstants.GroupId.Invalid, Data = messageDisplayModelData };
                            HubItems.Add(messageModel);
                        }
                        else if (component.Type.Equals(AppConstants.ComponentType.League))
                        {
                            // Nullable settings get defaults: QuantityOfPosition 0 means no cap on
                            // rows, WinningPositions defaults to 1 and each column flag to false.
                            // The header strings use Convert.ToBoolean on the nullable flags,
                            // which gives false for null. A missing flag therefore leaves its
                            // header empty, while Participant is always set.
                            LeagueDisplayModelData data = new LeagueDisplayModelData
                            {
                                TextForAboveLeague = component.Data.TextForAboveLeague.StripHTML(),
                                TextForBelowLeague = component.Data.TextForBelowLeague.StripHTML(),
                                QuantityOfPosition = component.Data.QuantityOfPosition ?? 0,
                                WinningPositions = component.Data.WinningPositions ?? 1,
                                ShowParticipantColumn = component.Data.ShowParticipantColumn ?? false,
                                ShowOrganisationNameColumn = component.Data.ShowOrganisationNameColumn ?? false,
                                ShowOrganisationCodeColumn = component.Data.ShowOrganisationCodeColumn ?? false,
                                ShowJobRoleColumn = component.Data.ShowJobRoleColumn ?? false,
                                ShowResult = component.Data.ShowResult ?? false,
                                ShowRank = component.Data.ShowRank ?? false,
                                Items = new ObservableCollection<LeagueItem>(),


                                LeagueRole = Convert.ToBoolean(component.Data.ShowJobRoleColumn) ? "Role" : "",
                                LeagueOrgCode = Convert.ToBoolean(component.Data.ShowOrganisationCodeColumn) ? "OrgCode" : "",
                                LeagueRank = Convert.ToBoolean(component.Data.ShowRank) ? "Rank" : "",
                                LeagueParticipant = "Participant",
                                LeagueResult = Convert.ToBoolean(component.Data.ShowRank) ? "Result" : "",
                                LeagueOrgName = Convert.ToBoolean(component.Data.ShowOrganisationNameColumn) ? "OrgName" : "",
                            };
                            if (component.Data != null && component.Data.Items != null)
                            {
                                // leagueMaxQuantifier counts rows added and leagueWinners counts
                                // rows flagged as winners. Both start at zero for each league
                                // component.
                                int leagueMaxQuantifier = 0;
                                int leagueWinners = 0;
                                foreach (Models.Item item in component.Data.Items)
                                {
                                    // Rank and Result default to 0 when missing. The full name
                                    // joins first and last name with a single space, so a missing
                                    // part leaves a leading or trailing space.
                                    LeagueItem leagueItem = new LeagueItem
                                    {
                                        Email = item.Email,
                                        Username = item.Username,
                                        FullName = string.Format("{0} {1}", item.FirstName, item.LastName),
                                        OrganisationCode = item.OrganisationCode,
                                        OrganisationName = item.OrganisationName,
                                        showJobRole = component.Data.ShowJobRoleColumn ?? false,
                                        showOrgCode = component.Data.ShowOrganisationCodeColumn ?? false,
                                        showOrgName = component.Data.ShowOrganisationNameColumn ?? false,
                                        showRank = component.Data.ShowRank ?? false,
                                        showResult = component.Data.ShowResult ?? false,
                                        Rank = item.Rank ?? 0,
                                        Result = item.Result ?? 0,
                                        JobRole = item.JobRole,

                                        LeagueRole = Convert.ToBoolean(component.Data.ShowJobRoleColumn) ? "Role" : "",
                                        LeagueOrgCode = Convert.ToBoolean(component.Data.ShowOrganisationCodeColumn) ? "OrgCode" : "",
                                        LeagueRank = Convert.ToBoolean(component.Data.ShowRank) ? "Rank" : "",
                                        LeagueParticipant = "Participant",
                                        LeagueResult = Convert.ToBoolean(component.Data.ShowRank) ? "Result" : "",
                                        LeagueOrgName = Convert.ToBoolean(component.Data.ShowOrganisationNameColumn) ? "OrgName" : "",

                                    };
                                    //Assigning Winner
                                    if (leagueWinners < data.WinningPositions)
                                    {
                                        // Winners are the first WinningPositions rows in the order
                                        // the JSON lists them, not chosen by Rank. With
                                        // WinningPositions 3, rows one to three are flagged and
                                        // all later rows are not.
                                        leagueItem.IsWinner = true;
                                        leagueWinners++;
                                    }
                                    //counting how many items has been added to the list. It also helps to get out of the loop once we have reached to the max counter.
                                    data.Items.Add(leagueItem);
                                    // The row is added before the check, so the cap is met
                                    // exactly. Example: QuantityOfPosition 10 with 25 rows stops
                                    // after the tenth row, while QuantityOfPosition 0 keeps all
                                    // 25.
                                    leagueMaxQuantifier++;
                                    if (data.QuantityOfPosition > 0 && leagueMaxQuantifier >= data.QuantityOfPosition)
                                    {
                                        break;
                                    }
                                }
                            }

                            //Logic for making Leaderboard perfectly Divisible by 6 page Content
                            var countOfLeagueItems = data.Items.Count();

                            // This gives the page count for the leaderboard. With 6 per page: 12
                            // items (divisible) give 2 pages, 13 items give 13/6 = 2, which is more
                            // than 1, so 3 pages, and 7 items give 7/6 = 1, plus 1, so 2 pages.
                            if (countOfLeagueItems % LeagueRecordsPerPage == 0)
                            {
                                // An empty leaderboard also takes this branch: 0 rows give 0 % 6 =
                                // 0 and so 0 pages.
                                LeagueTotalPageNumber = (countOfLeagueItems) / LeagueRecordsPerPage;
                            }
                            else
                            {
                                // Both branches add one page for the partial remainder. For
                                // example, 5 rows give 5 / 6 = 0 full pages and so 1 page.
                                var fullLeaguePages = (countOfLeagueItems) / LeagueRecordsPerPage;

                                if (fullLeaguePages > 1)
                                {
                                    LeagueTotalPageNumber = (countOfLeagueItems) / LeagueRecordsPerPage + 1;
                                }
                                else
                                {
                                    LeagueTotalPageNumber = fullLeaguePages + 1;
                                }
                            }


                            // The global keeps a reference to the full row collection. The slicing
                            // below gives the model a new collection, so this reference still
                            // holds every row.
                            Global.leagueDisplayModel = data.Items;//need to bind whole list in leaderboard forwards and backwards button so using global variable LeagueItems
                            // model is not created here. The same instance has its id, display
                            // order, group and data overwritten on each load.
                            model.Id = component.Id;
                            model.DisplayOrder = component.DisplayOrder;
                            model.GroupId = component.GroupId ?? AppConstants.GroupId.Invalid;
                            model.Data = data;


                            // Called once the model holds the full rows and the page count is
                            // known, and before the rows are cut down to one page.
                            IsLeagueVisibleStatus();

                            // Skip drops the first LeagueStart rows and Take keeps at most
                            // LeagueEnd of the rest, so LeagueEnd serves as a row count here. For
                            // example, start 6 and end 6 keep rows seven to twelve.
                            ObservableCollection<LeagueItem> leagueItems = new ObservableCollection<LeagueItem>(model.Data.Items.Skip(LeagueStart).Take(LeagueEnd));
                            model.Data.Items = leagueItems;



                            HubItems.Add(model);
                        }
                        else if (component.Type.Equals(AppConstants.ComponentType.MyPerformance))
                        {
                            // Each performance component gets a new model. Its title is
                            // DisplayName when present and otherwise a fixed text; missing dates
                            // become empty strings.
                            var data = new MyPerformancePieChartDisplayModel();
                            data.Id = component.Id;
                            data.SectionTitle = string.IsNullOrEmpty(component.Data.DisplayName) ? "My Performance" : component.Data.DisplayName;
                            data.GroupId = component.GroupId ?? 0;
                            data.Achieved = component.Data.Achieved ?? 0;
                            data.StartDate_AsString = component.Data.StartDate ?? string.Empty;
                            data.EndDate_AsString = component.Data.EndDate ?? string.Empty;
                            data.LastUpdatedDate_AsString = component.Data.LastUpdated ?? string.Empty;
                            // chartValue keeps the uncapped achieved value. data.Achieved may be
                            // capped below, but the percentage and the amount still to go are both
                            // worked out from chartValue.
                            float chartValue = component.Data.Achieved ?? 0;

                            // Level and Reward are always taken from the first target, even when a
                            // later target is chosen as the goal below.
                            if (component.Data.Targets != null && component.Data.Targets.Count() > 0)
                            {
                                data.Level = component.Data.Targets[0].Level;
                                data.Target = component.Data.Targets[0].TargetTarget;

                                float targetTarget = component.Data.Targets[0].TargetTarget;

                                // The goal is the first target, in array order, that is at least
                                // the achieved value. Example: targets 100, 200, 300 with 120
                                // achieved pick 200. If the achieved value exceeds every target,
                                // nothing matches and the goal stays the first target.
                                foreach (Target target in component.Data.Targets)
                                {
                                    if (chartValue <= target.TargetTarget)
                                    {
                                        targetTarget = target.TargetTarget;
                                        break;
                                    }
                                }
                                // Replaces the first target stored above with the chosen goal,
                                // cast to long.
                                data.Target = (long)targetTarget;

                                // Achieved is capped at the target picked above. The caps only
                                // affect the displayed value and the gauge.
                                if (data.Achieved > data.Target)
                                {
                                    // Example: targets 100, 200, 300 with 350 achieved leave the
                                    // goal at 100, so Achieved shows 100.
                                    data.Achieved = data.Target;
                                }

                                data.Reward = component.Data.Targets[0].Reward;
                                // The division is done in float on the uncapped value and then
                                // converted to decimal; 120 of 200 gives 0.6. A zero goal gives an
                                // infinite or NaN quotient, and the decimal conversion throws for
                                // it, which the catch at the end of the method tracks.
                                data.PerfPercentage = (decimal)(chartValue/targetTarget);

                                // Uses the uncapped value: 200 - 120 = 80. It only reaches the
                                // display when the goal is not met.
                                var toachieveTarget =  targetTarget - chartValue;

                                // The fraction is capped at 1 before scaling, so 350 against a
                                // goal of 100 shows 100% rather than 350%.
                                if (data.PerfPercentage >= 1)
                                    data.PerfPercentage = 1;
                               

                                // Turns the fraction into a percentage: 0.6 becomes 60.
                                data.PerfPercentage = data.PerfPercentage * 100;
                                // ShowInfomsg is a page-level value written by each performance
                                // component with targets, so when there are several, the last one
                                // processed decides it.
                                ShowInfomsg = false;

                                // After the cap this is exactly 100 only when the achieved value
                                // is at least the goal. In that case the congratulation text is
                                // shown and the away message hidden.
                                if (data.PerfPercentage == 100)
                                {
                                    ShowInfomsg = true;
                                    data.showAwayMsg = false;
                                    data.infoMsg = "Congratulations!\nYou have achieved your target";
                                }
                                else
                                {
                                    // Below the goal, the away message shows the goal value, the
                                    // promotion end date and the amount still to go.
                                    ShowInfomsg = false;
                                    data.showAwayMsg = true;
                                    data.TargetMsg = data.Target.ToString();
                                    // An EndDate that is missing or cannot be parsed leaves the
                                    // end info empty. Parsing tries the current culture first,
                                    // then the invariant culture.
                                    data.PromotionEndInfo = (DateTime.TryParse(data.EndDate_AsString, out DateTime promotionEndDate) || DateTime.TryParse(data.EndDate_AsString, CultureInfo.InvariantCulture, DateTimeStyles.None, out promotionEndDate)) ? "Promotion ends on " + promotionEndDate.ToString("dd-MMM-yyyy") : string.Empty;
                                    // toAchieve is reassigned only when its text differs from the
                                    // new amount.
                                    if (data.toAchieve != toachieveTarget.ToString())
                                    {
                                        data.toAchieve = toachieveTarget.ToString();
                                    }
                                }

                                // The display strings use the capped achieved value. The
                                // percentage text truncates toward zero, so 200 of 300, about
                                // 66.67, shows as 66%.
                                data.actualAchievedDisplay = data.Achieved.ToString() + " MT";
                                data.AchievedDisplay = data.Achieved.ToString();
                                data.PerfPercentageDisplay = string.Format("{0}%", ((int)data.PerfPercentage).ToString());
                            }
                            else
                            {
                                // With no targets, Target is never set from the data, no
                                // percentage is worked out and the text falls back to 0%.
                                data.PerfPercentageDisplay = "0%";
                            }

                            //create and set the delta chart
                            Microcharts.Entry[] entries = new[]
                                {
                    new Microcharts.Entry((float)data.Target)
                    {
                        Color = SKColor.Parse("#FFFFFF")
                    },
                    new Microcharts.Entry((float)data.Achieved)
                    {
                        Color = SKColor.Parse("#87ceeb")
                    },
                };

                            // The gauge gets two entries, the goal first and the achieved value
                            // second. When targets exist, the achieved entry has already been
                            // capped, so it never exceeds the goal entry.
                            RadialGaugeChart chart = new RadialGaugeChart { Entries = entries };
                            data.Chart = chart;

                            HubItems.Add(data);
                        }
                        else if (component.Type.Equals(AppConstants.ComponentType.GoalQuest))
                        {
                            // Local time is compared with the parsed selection end date.
                            // DateTime.Parse throws on a missing or unreadable date, which ends
                            // the whole load in the outer catch with only the earlier sections
                            // added. The start date is parsed the same way, so it must be readable
                            // too.
                            DateTime currentdate = DateTime.Now;
                            DateTime GoalStartDateTime = DateTime.Parse(component.Data.GoalSelectionStartDate);
                            DateTime GoalSelectionEndDate = DateTime.Parse(component.Data.GoalSelectionEndDate);
                            GoalQuestID = component.Data.Id;
                            GoalQuestData data = new GoalQuestData
                            {
                                GoalSelectionStartDate = component.Data.GoalSelectionStartDate,
                                GoalSelectionEndDate = component.Data.GoalSelectionEndDate,
                                Achievement = component.Data.Achievement,
                            };
                            // Once the selection window has closed, the section switches to the
                            // infographic. It reuses the GoalQuestModel the page already holds and
                            // changes only its status flags and percentage.
                            if (currentdate > GoalSelectionEndDate)
                            {
                                GoalQuestModel.InfoGraphicStatus = true;
                                GoalQuestModel.ListViewStatus = false;

                                // A null Rewards array stays null and is skipped by the check
                                // below.
                                component.Data.Rewards = component.Data.Rewards?.OrderBy(R => R.Target).ToArray();
                                // The percentage is updated only when there is at least one
                                // reward. Otherwise GoalPercentage keeps its earlier value.
                                if (component.Data.Rewards != null && component.Data.Rewards.Count() > 0)
                                {
                                    if (component.Data.SelectedRewards != null && component.Data.SelectedRewards.Points != 0)
                                    {
                                        // The percentage of the selected reward's points achieved,
                                        // truncated: 150 of 200 points gives 75. Achievement.Value
                                        // throws InvalidOperationException if the achievement has
                                        // no value.
                                        GoalQuestModel.GoalPercentage = (int)((float)component.Data.Achievement.Value / (float)component.Data.SelectedRewards.Points * 100);
                                    }
                                    else
                                    {
                                        // Without a selected reward, or when it has zero points,
                                        // the raw achievement is used as the percentage, so no
                                        // division by zero happens.
                                        GoalQuestModel.GoalPercentage = (int)component.Data.Achievement.Value;
                                    }
                                }

                                HubItems.Add(GoalQuestModel);
                            }
                            else
                            {
                                // During the selection window, the rewards list is built with the
                                // selected reward marked, and a new model is created and shown as
                                // a list.
                                data.Rewards = ModelConverter.GetGoalQuestRewards(component.Data.Rewards, component.Data.SelectedRewards);
                                GoalQuestModel = new GoalQuestDisplayModel { Id = component.Id, GroupId = component.GroupId ?? AppConstants.GroupId.Invalid, RewardsData = data };
                                GoalQuestModel.ListViewStatus = true;
                                GoalQuestModel.InfoGraphicStatus = false;
                                HubItems.Add(GoalQuestModel);
                            }
                        }
                        else if (component.Type.Equals(AppConstants.ComponentType.MyAwards))
                        {
                            // An awards component with no Items adds nothing to the page.
                            if (component.Data.Items != null)
                            {
                                MyAwardsListData data = ModelConverter.GetMyAwardsListData(component.Data.Items);

                                MyAwardsSale myAwardsSale = new MyAwardsSale();
                                // The count is taken before slicing, so the page count below
                                // reflects every award row.
                                int countOfMyAwardsItems = data.Items.Count();

                                ////Logic for making MyAwardsSale dynamically adding items to the List for EXTERNALSALEID, SELLINGUSERNAME, PRODUCT, VALUE, ORGANISATION, CATEGORY Header.
                                ObservableCollection<MyAwardsSale> model;
                                // Header names come only from the first item's attributes, so
                                // every item is assumed to share that attribute set. An empty
                                // Items array sets no headers.
                                foreach (Models.Attribute attributes in component.Data.Items.FirstOrDefault()?.Attributes ?? Enumerable.Empty<Models.Attribute>())

                                {
                                    if (attributes.Name == AppConstants.SaleAttribute.ExternalSalesIdentifier)
                                    {
                                        // Select sets the header on each row and returns that row.
                                        // ToList materialises the result, so the assignments
                                        // actually run, and the list is then replaced.
                                        data.Items = data.Items.Select(x =>
                                        {
                                            // attributes.Name already equals the constant on this
                                            // branch, so the fallback text is used only when that
                                            // constant is null.
                                            x.ExternalSalesIdentifierHeader = attributes.Name ?? "External Sale ID"; return x;
                                        }).ToList();
                                        myAwardsSale.ExternalSalesIdentifierHeader = attributes.Name ?? "External Sale ID";
                                    }
                                    else if (attributes.Name == AppConstants.SaleAttribute.SellingUser)
                                    {
                                        data.Items = data.Items.Select(x =>
                                        {
                                            x.SellingUserHeader = attributes.Name ?? "Selling User";
                                            return x;
                                        }).ToList();
                                        myAwardsSale.SellingUserHeader = attributes.Name ?? "Selling User";
                                    }
                                    else if (attributes.Name == AppConstants.SaleAttribute.Product)
                                    {
                                        data.Items = data.Items.Select(x =>
                                        {
                                            x.ProductHeader = attributes.Name ?? "Product";
                                            return x;
                                        }).ToList();
                                        myAwardsSale.ProductHeader = attributes.Name ?? "Product";
                                    }
                                    else if (attributes.Name == AppConstants.SaleAttribute.Value)
                                    {
                                        data.Items = data.Items.Select(x =>
                                        {
                                            x.ValueHeader = attributes.Name ?? "Value";
                                            return x;
                                        }).ToList();
                                        myAwardsSale.ValueHeader = attributes.Name ?? "Value";
                                    }
                                    else if (attributes.Name == AppConstants.SaleAttribute.Organisation)
                                    {
                                        data.Items = data.Items.Select(x =>
                                        {
                                            x.OrganisationHeader = attributes.Name ?? "Organisation";
                                            return x;
                                        }).ToList();
                                        myAwardsSale.OrganisationHeader = attributes.Name ?? "Organisation";
                                    }
                                    else if (attributes.Name == AppConstants.SaleAttribute.Category)
                                    {
                                        data.Items = data.Items.Select(x =>
                                        {
                                            x.CategoryHeader = attributes.Name ?? "Category";
                                            return x;
                                        }).ToList();
                                        myAwardsSale.CategoryHeader = attributes.Name ?? "Category";
                                    }
                                    else if (attributes.Name == AppConstants.SaleAttribute.DateOfSale)
                                    {
                                        data.Items = data.Items.Select(x =>
                                        {
                                            x.SaleDateHeader = attributes.Name ?? "Sale Date";
                                            return x;
                                        }).ToList();
                                        myAwardsSale.SaleDateHeader = attributes.Name ?? "Sale Date";
                                    }
                                    else if (attributes.Name == AppConstants.SaleAttribute.ProductType)
                                    {
                                        data.Items = data.Items.Select(x =>
                                        {
                                            x.ProductTypeHeader = attributes.Name ?? "Product Type";
                                            return x;
                                        }).ToList();
                                        myAwardsSale.ProductTypeHeader = attributes.Name ?? "Product Type";
                                    }
                                    else if (attributes.Name == AppConstants.SaleAttribute.ExternalIdentifier)
                                    {
                                        data.Items = data.Items.Select(x =>
                                        {
                                            x.ExternalIdentifierHeader = attributes.Name ?? "External Identifier";
                                            return x;
                                        }).ToList();
                                        myAwardsSale.ExternalIdentifierHeader = attributes.Name ?? "External Identifier";
                                    }
                                    else if (attributes.Name == AppConstants.SaleAttribute.Description)
                                    {
                                        data.Items = data.Items.Select(x =>
                                        {
                                            x.DescriptionHeader = attributes.Name ?? "Description";
                                            return x;
                                        }).ToList();
                                        myAwardsSale.DescriptionHeader = attributes.Name ?? "Description";
                                    }
                                    else if (attributes.Name == AppConstants.SaleAttribute.Quantity)
                                    {
                                        data.Items = data.Items.Select(x =>
                                        {
                                            x.QuantityHeader = attributes.Name ?? "Quantity";
                                            return x;
                                        }).ToList();
                                        myAwardsSale.QuantityHeader = attributes.Name ?? "Quantity";
                                    }
                                }

                                // A hub made of only this component shows 10 rows per page, with
                                // the end value set to match so the first page holds 10. Otherwise
                                // the page's existing per-page and end values are kept.
                                if (Data.HubPageData.Components.Count == 1)
                                {
                                    MyAwardsRecordsPerPage = 10;
                                    MyAwardsEnd = MyAwardsRecordsPerPage;
                                }

                                // Example with 10 per page: 30 items give 3 pages, 25 items give
                                // 25/10 = 2, which is more than 1, so 3 pages, 15 items give 2
                                // pages, and 0 items give 0 pages.
                                if (countOfMyAwardsItems % MyAwardsRecordsPerPage == 0)
                                {
                                    MyAwardsTotalPageNumber = (countOfMyAwardsItems) / MyAwardsRecordsPerPage;
                                }
                                else {
                                    if ((countOfMyAwardsItems) / MyAwardsRecordsPerPage > 1)
                                    {
                                        MyAwardsTotalPageNumber = ((countOfMyAwardsItems) / MyAwardsRecordsPerPage + 1);
                                    }
                                    else
                                    {
                                        MyAwardsTotalPageNumber = (countOfMyAwardsItems) / MyAwardsRecordsPerPage + 1;
                                    }

                                }
                                
                                // MyAwardsModel is a shared instance whose id, group and list data
                                // are overwritten on each load.
                                MyAwardsModel.Id = component.Id;
                                MyAwardsModel.GroupId = component.GroupId ?? AppConstants.GroupId.Invalid; //Setup the Group Id
                                MyAwardsModel.ListData = data;
                                model = ModelConverter.GetMyAwardSalesAttributes(component.Data.Items);
                                // The claim date and claim status headers are fixed constants
                                // rather than being taken from the sale attributes.
                                myAwardsSale.DateofClaimHeader = AppConstants.SaleClaim.DateofClaim;
                                myAwardsSale.ClaimStatusDisplayName = AppConstants.SaleClaim.ClaimStatus;

                                // Called after the model holds every row and the page count is
                                // set, and before the rows are cut down to one page.
                                IsMyAwardsVisibleStatus();
                                // Skip and Take give the current page: with start 10 and end 10,
                                // rows eleven to twenty are kept.
                                ObservableCollection<MyAwardsSale> data1 = new ObservableCollection<MyAwardsSale>(MyAwardsModel.ListData.Items.Skip(MyAwardsStart).Take(MyAwardsEnd));
                                MyAwardsModel.ListData.Items = data1;
                                // The global is assigned after slicing, so it holds only this
                                // page's rows, whereas the leaderboard and claim globals hold
                                // their full lists.
                                Global.myAwardsDisplayModel = MyAwardsModel.ListData.Items;
                                // The header is attached after the rows have been replaced by the
                                // slice, so it stays on the model that is shown.
                                MyAwardsModel.ListData.Header = myAwardsSale;
                                HubItems.Add(MyAwardsModel);
                            }
                        }
                        else if (component.Type.Equals(AppConstants.ComponentType.ClaimForm))
                        {
                            // A missing CanClaim is treated as false.
                            ClaimFormData data = new ClaimFormData
                            {
                                CanClaim = component.Data.CanClaim ?? false,
                                Instructions = component.Data.Instructions,
                                Name = component.Data.Name,
                                IncludedColumns = component.Data.IncludedColumns,
                            };
                            data.Items = ModelConverter.GetClaimFormSales(component.Data.Items);  //needs to change field name of sale id from Sale ID to External Identifier
                            // The header is built from the first sale, so it is left unset when
                            // there are no sales.
                            if (component.Data.Items != null && component.Data.Items.Any())
                                data.Header = ModelConverter.GetClaimFormSalesHeader(component.Data.Items[0]);//id field can be changed as GUI field header for external identifier

                            // As with awards, the count is taken on the full sales list, before
                            // any slicing.
                            int countOfClaimFormItems = data.Items.Count();
                            
                            // Same rule as the awards section: a hub made of only this component
                            // shows 10 rows per page, and the end value is set to match.
                            if (Data.HubPageData.Components.Count == 1)
                            {
                                ClaimFormsRecordsPerPage = 10;
                                ClaimFormsEnd = ClaimFormsRecordsPerPage;
                            }

                            // Example with 10 per page: 20 items give 2 pages, 25 items give 3,
                            // and 12 items give 2.
                            if (countOfClaimFormItems % ClaimFormsRecordsPerPage == 0)
                            {
                                ClaimFormsTotalPageNumber = (countOfClaimFormItems) / ClaimFormsRecordsPerPage;
                            }
                            else
                            {
                                if ((countOfClaimFormItems) / ClaimFormsRecordsPerPage > 1)
                                {
                                    ClaimFormsTotalPageNumber = ((countOfClaimFormItems) / ClaimFormsRecordsPerPage + 1);
                                }
                                else
                                {
                                    ClaimFormsTotalPageNumber = (countOfClaimFormItems) / ClaimFormsRecordsPerPage + 1;
                                }
                                
                            }

                            // The global keeps the full sales collection. The slice below gives
                            // the model a new collection, so this reference still holds every
                            // sale.
                            Global.claimFormsDisplayModel = data.Items; //need to bind whole list in claimforms forwards and backwards button so using global variable MyAwardsListItems
                            // ClaimModel is a shared instance whose id, display order, group and
                            // data are overwritten on each load.
                            ClaimModel.Id = component.Id;
                            ClaimModel.DisplayOrder = component.DisplayOrder;
                            ClaimModel.GroupId = component.GroupId?? AppConstants.GroupId.Invalid;
                            ClaimModel.Data = data;
                            if (data != null && data.Items != null && data.Items.Count > 0)
                            {
                                // The width allows 90 units for each attribute of the first sale
                                // plus one more column: 5 attributes give (5 + 1) * 90 = 540. With
                                // no sales, the width is 0.
                                ClaimListWidth = (data.Items[0].AttributeCount + 1) * 90;
                            }
                            else
                            {
                                ClaimListWidth = 0;
                            }
                            
                            // Called once the full sales and the page count are in place, and
                            // before the sales are cut to one page.
                            IsClaimFormsVisibleStatus();
                            // With start 0 and end 10, the first ten sales are kept. A list
                            // shorter than the end value is kept whole.
                            ObservableCollection<Sale> dataSorted = new ObservableCollection<Sale>(ClaimModel.Data.Items.Skip(ClaimFormsStart).Take(ClaimFormsEnd));
                            ClaimModel.Data.Items = dataSorted;
                            HubItems.Add(ClaimModel);
                        }
                        else if (component.Type.Equals(AppConstants.ComponentType.Links))
                        {
                            // Links start as an empty list, so a component without Data or Links
                            // still adds an empty links section.
                            LinksData data = new LinksData
                            {
                                Links = new ObservableCollection<LinkItem>()
                            };
                            if (component.Data != null && component.Data.Links != null)
                            {
                                foreach (Models.Link link in component.Data.Links)
                                {
                                    // LinkLink holds the link target and becomes the item's Link.
                                    LinkItem linkItem = new LinkItem
                                    {
                                        DisplayName = link.DisplayName,
                                        Link = link.LinkLink
                                    };
                                    data.Links.Add(linkItem);
                                }
                            }
                            LinksDisplayModel linkModel = new LinksDisplayModel { Id = component.Id, DisplayOrder = component.DisplayOrder, GroupId = component.GroupId ?? AppConstants.GroupId.Invalid, Data = data };
                            HubItems.Add(linkModel);
                        }
                    }
                }

                // A null hub, or a hub whose components produced no sections, collapses the list
                // view to zero height. Any hub with at least one section falls to the branch
                // below.
                if (Data.HubPageData == null || HubItems.Count == 0)
                {
                    // No Data... to display
                    ComponentListView.HeightRequest = 0;

                }
                else if (Data.HubPageData != null || HubItems.Count == 1)
                {
                    // create enough space for bottom bar on small screens
                    ComponentListView.HeightRequest = ComponentListView.Height - 180;
                }
            }
            catch (Exception taskEx)
            {
                // Any exception from the steps above lands here, including date parsing, storage
                // and model building. It is only tracked as an event: sections added before the
                // failure stay in HubItems, and the height step is skipped.
                Analytics.TrackEvent("Hub page load error - " + taskEx.ToString());
            }
        }
        #endregion
    }
}
