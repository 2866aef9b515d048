/*
 * Holds the hub page's event handlers: it loads the user's point balance, pages through three
 * lists kept in Global (league, claim forms, my awards), hands chart objects to chart views, and
 * sends taps on to other pages or the system browser. Each list keeps its own Start, End,
 * RecordsPerPage, CurrentPageNumber and TotalPageNumber fields. A Previous or Next handler moves
 * Start, rebuilds the bound Items collection from a Skip/Take slice and changes the page number.
 * It then calls the matching Is...VisibleStatus method and copies the resulting flags onto the two
 * sibling labels it finds by grid child index.
 */
using FendaRex.Elnovia.DataLayer;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.Networking;
using Microcharts;
using Microcharts.Forms;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Net;
using FendaRex.Elnovia.Constants;
using Xamarin.Essentials;

namespace FendaRex.Elnovia.Pages
{
    public partial class HubPage : ContentPage
    {
        /// <summary>
        /// Fetches the current point balance and publishes it in three places: the load time in
        /// settings, the Points object in Global.points, and its text form in Pointsavlbl. A null
        /// response is treated as zero points. Errors from deserialization or later steps are
        /// swallowed.
        /// </summary>
        private async Task FetchPoints()
        {
            // The request is awaited outside the try block, so an exception thrown by the service
            // call reaches the caller instead of the empty catch.
            ServiceResponse getUserCurrentPointsResponse = await App.servicesClient.GetUserCurrentPoints(Data.userBearerToken);
            try
            {
                Points usercurrPoints = new Points();
                if (getUserCurrentPointsResponse != null)
                {
                    // If Content deserializes to null, usercurrPoints becomes null; the
                    // null-conditional access below keeps that case from throwing.
                    usercurrPoints = JsonConvert.DeserializeObject<Points>(getUserCurrentPointsResponse.Content);
                }
                else
                {
                    usercurrPoints.points = 0;
                }
                // The load time is stamped even when the response was null and zero points were
                // substituted.
                AppConstants.Settings.datePointsLoaded = DateTime.Now;
                Global.points = usercurrPoints;
                Pointsavlbl = Convert.ToString(usercurrPoints?.points);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Sets the league Previous/Next flags from the current and total page numbers. With 3
        /// pages, page 1 gives Next only, page 2 gives both, and page 3 gives Previous only. A
        /// single page hides both and returns early. A total of zero or below never sets Next, so
        /// Next keeps its earlier value.
        /// </summary>
        public void IsLeagueVisibleStatus()
        {
            if (LeagueTotalPageNumber == 1)
            {
                model.IsLeagueNextVisible = false;
                model.IsLeaguePreviousVisible = false;
                return;
            }
            else if (LeagueTotalPageNumber > 1)
            {
                model.IsLeagueNextVisible = true;
            }
            if (LeagueCurrentPageNumber == 1)
            {
                model.IsLeaguePreviousVisible = false;
            }
            if (LeagueCurrentPageNumber > 1)
            {
                model.IsLeaguePreviousVisible = true;
            }
            // On the last page Next is hidden, overriding the true set above for totals greater
            // than one.
            if (LeagueCurrentPageNumber == LeagueTotalPageNumber)
            {
                model.IsLeagueNextVisible = false;
            }
            if ((LeagueCurrentPageNumber > 1) && (LeagueCurrentPageNumber < LeagueTotalPageNumber))
            {
                model.IsLeagueNextVisible = true;
                model.IsLeaguePreviousVisible = true;
            }
        }

        /// <summary>
        /// Same page-flag rules as the league method, applied to the claim forms model and its page
        /// counters.
        /// </summary>
        public void IsClaimFormsVisibleStatus()
        {
            if (ClaimFormsTotalPageNumber == 1)
            {
                ClaimModel.IsClaimFormsNextVisible = false;
                ClaimModel.IsClaimFormsPreviousVisible = false;
                return;
            }
            else if (ClaimFormsTotalPageNumber > 1)
            {
                ClaimModel.IsClaimFormsNextVisible = true;
            }
            if (ClaimFormsCurrentPageNumber == 1)
            {
                ClaimModel.IsClaimFormsPreviousVisible = false;
            }
            if (ClaimFormsCurrentPageNumber > 1)
            {
                ClaimModel.IsClaimFormsPreviousVisible = true;
            }
            if (ClaimFormsCurrentPageNumber == ClaimFormsTotalPageNumber)
            {
                ClaimModel.IsClaimFormsNextVisible = false;
            }
            if ((ClaimFormsCurrentPageNumber > 1) && (ClaimFormsCurrentPageNumber < ClaimFormsTotalPageNumber))
            {
                ClaimModel.IsClaimFormsNextVisible = true;
                ClaimModel.IsClaimFormsPreviousVisible = true;
            }
        }

        /// <summary>
        /// Same page-flag rules as the league method, applied to the my-awards model and its page
        /// counters.
        /// </summary>
        public void IsMyAwardsVisibleStatus()
        {
            if (MyAwardsTotalPageNumber == 1)
            {
                MyAwardsModel.IsMyAwardsNextVisible = false;
                MyAwardsModel.IsMyAwardsPreviousVisible = false;
                return;
            }
            else if (MyAwardsTotalPageNumber > 1)
            {
                MyAwardsModel.IsMyAwardsNextVisible = true;
            }
            if (MyAwardsCurrentPageNumber == 1)
            {
                MyAwardsModel.IsMyAwardsPreviousVisible = false;
            }
            if (MyAwardsCurrentPageNumber > 1)
            {
                MyAwardsModel.IsMyAwardsPreviousVisible = true;
            }
            if (MyAwardsCurrentPageNumber == MyAwardsTotalPageNumber)
            {
                MyAwardsModel.IsMyAwardsNextVisible = false;
            }
            if ((MyAwardsCurrentPageNumber > 1) && (MyAwardsCurrentPageNumber < MyAwardsTotalPageNumber))
            {
                MyAwardsModel.IsMyAwardsNextVisible = true;
                MyAwardsModel.IsMyAwardsPreviousVisible = true;
            }
        }

        /// <summary>
        /// Cancels navigation inside the web view and opens the target URL outside the app through
        /// Launcher instead; the returned task is not awaited.
        /// </summary>
        private void CMSWebView_Navigating(object sender, WebNavigatingEventArgs e)
        {
            e.Cancel = true;
            Launcher.OpenAsync(new Uri(e.Url.ToString()));
        }

        /// <summary>
        /// Reads the MessageArticle bound to the tapped view and pushes a MessagePage for its page
        /// and article ids; views bound to anything else are ignored.
        /// </summary>
        private void MessageArticle_Tapped(object sender, EventArgs e)
        {
            MessageArticle messageArticle = ((View)sender).BindingContext as MessageArticle;
            if (messageArticle != null)
            {
                String messagePageId = messageArticle.MessagePageId;
                String articleId = messageArticle.ArticleId;
                this.Navigation.PushAsync(new MessagePage(messagePageId, articleId));
            }
        }

        /// <summary>
        /// Clears the selection after each pick so the same row can raise a selection again.
        /// Clearing raises another selection change with a null item, so selection handlers must
        /// accept null.
        /// </summary>
        private void ClearListItemSelection(object sender, SelectedItemChangedEventArgs e)
        {
            (sender as ListView).SelectedItem = null;
        }

        /// <summary>
        /// End is used as the Take count, not an end index. With 10 per page and Start 20, Start
        /// becomes 10, items 11 to 20 are shown, and the page number drops from 3 to 2.
        /// </summary>
        private void LeaguePrevious_Clicked(object sender, EventArgs e)
        {
            LeagueStart -= LeagueRecordsPerPage;
            LeagueEnd = LeagueRecordsPerPage;
            // Going below zero means the first page is already shown. Start is reset and the
            // method returns without rebuilding the list, changing the page number or touching the
            // labels.
            if (LeagueStart < 0)
            {
                LeagueStart = 0;
                LeagueEnd = LeagueRecordsPerPage;
                return;
            }
            ObservableCollection<LeagueItem> leagueSalesList = new ObservableCollection<LeagueItem>(Global.leagueDisplayModel.Skip(LeagueStart).Take(LeagueEnd));
            // The existing bound collection is cleared and refilled rather than replaced, so the
            // view's binding to model.Data.Items stays intact.
            model.Data.Items.Clear();
            foreach (LeagueItem leagueItem in leagueSalesList)
            {
                model.Data.Items.Add(leagueItem);
            }

            // The page number must change before IsLeagueVisibleStatus runs, because that method
            // derives the flags from it.
            LeagueCurrentPageNumber--;

            IsLeagueVisibleStatus();

            Label leaguePrevious = sender as Label;
            // Assumes the sender's parent is a Grid whose child at index 2 is the Next label; the
            // Next handler expects Previous at index 1.
            Label leagueNext = (Label)((leaguePrevious.Parent as Grid).Children[2]);
            leagueNext.IsVisible = model.IsLeagueNextVisible;
            leaguePrevious.IsVisible = model.IsLeaguePreviousVisible;
        }

        /// <summary>
        /// Moves forward one page. With 10 per page, Start 0 and 3 pages, Start becomes 10, items
        /// 11 to 20 are shown and the page number becomes 2.
        /// </summary>
        private void LeagueNext_Clicked(object sender, EventArgs e)
        {
            // Stops on the last page so Start never moves past the final slice.
            if (LeagueTotalPageNumber <= LeagueCurrentPageNumber)
            {
                return;
            }
            LeagueStart += LeagueRecordsPerPage;
            LeagueEnd = LeagueRecordsPerPage;

            ObservableCollection<LeagueItem> leagueSalesList = new ObservableCollection<LeagueItem>(Global.leagueDisplayModel.Skip(LeagueStart).Take(LeagueEnd));
            model.Data.Items.Clear();
            foreach (LeagueItem leagueItem in leagueSalesList)
            {
                model.Data.Items.Add(leagueItem);
            }

            LeagueCurrentPageNumber++;

            IsLeagueVisibleStatus();

            Label leagueNext = sender as Label;
            Label leaguePrevious = (Label)((leagueNext.Parent as Grid).Children[1]);
            leagueNext.IsVisible = model.IsLeagueNextVisible;
            leaguePrevious.IsVisible = model.IsLeaguePreviousVisible;
        }

        /// <summary>
        /// Claim forms counterpart of LeaguePrevious_Clicked: it steps Start back by one page and
        /// refills ClaimModel.Data.Items from Global.claimFormsDisplayModel.
        /// </summary>
        private void ClaimFormsPrevious_Clicked(object sender, EventArgs e)
        {
            ClaimFormsStart -= ClaimFormsRecordsPerPage;
            ClaimFormsEnd = ClaimFormsRecordsPerPage;
            // Below zero, Start is reset and nothing else changes.
            if (ClaimFormsStart < 0)
            {
                ClaimFormsStart = 0;
                ClaimFormsEnd = ClaimFormsRecordsPerPage;
                return;
            }
            ObservableCollection<Sale> claimFormsList = new ObservableCollection<Sale>(Global.claimFormsDisplayModel.Skip(ClaimFormsStart).Take(ClaimFormsEnd));
            ClaimModel.Data.Items.Clear();
            foreach (Sale claimFormItem in claimFormsList)
            {
                ClaimModel.Data.Items.Add(claimFormItem);
            }

            ClaimFormsCurrentPageNumber--;

            IsClaimFormsVisibleStatus();

            Label claimsPrevious = sender as Label;
            // Next is expected at grid child index 2, beside this Previous label.
            Label claimsNext = (Label)((claimsPrevious.Parent as Grid).Children[2]);
            claimsNext.IsVisible = ClaimModel.IsClaimFormsNextVisible;
            claimsPrevious.IsVisible = ClaimModel.IsClaimFormsPreviousVisible;
        }

        /// <summary>
        /// Claim forms counterpart of LeagueNext_Clicked; it returns early when already on the last
        /// page.
        /// </summary>
        private void ClaimFormsNext_Clicked(object sender, EventArgs e)
        {
            if (ClaimFormsTotalPageNumber <= ClaimFormsCurrentPageNumber)
            {
                return;
            }
            ClaimFormsStart += ClaimFormsRecordsPerPage;
            ClaimFormsEnd = ClaimFormsRecordsPerPage;

            ObservableCollection<Sale> claimFormsList = new ObservableCollection<Sale>(Global.claimFormsDisplayModel.Skip(ClaimFormsStart).Take(ClaimFormsEnd));
            ClaimModel.Data.Items.Clear();
            foreach (Sale claimFormItem in claimFormsList)
            {
                ClaimModel.Data.Items.Add(claimFormItem);
            }

            ClaimFormsCurrentPageNumber++;

            IsClaimFormsVisibleStatus();

            Label claimsNext = sender as Label;
            // Previous is expected at grid child index 1, beside this Next label.
            Label claimsPrevious = (Label)((claimsNext.Parent as Grid).Children[1]);
            claimsNext.IsVisible = ClaimModel.IsClaimFormsNextVisible;
            claimsPrevious.IsVisible = ClaimModel.IsClaimFormsPreviousVisible;

        }

        /// <summary>
        /// My-awards counterpart of the Previous handlers; it refills MyAwardsModel.ListData.Items
        /// from Global.myAwardsDisplayModel.
        /// </summary>
        private void MyAwardsPrevious_Clicked(object sender, EventArgs e)
        {
            MyAwardsStart -= MyAwardsRecordsPerPage;
            MyAwardsEnd = MyAwardsRecordsPerPage;
            // Below zero, Start is reset and the page, list and labels stay unchanged.
            if (MyAwardsStart < 0)
            {
                MyAwardsStart = 0;
                MyAwardsEnd = MyAwardsRecordsPerPage;
                return;
            }
            ObservableCollection<MyAwardsSale> awardsSaleList = new ObservableCollection<MyAwardsSale>(Global.myAwardsDisplayModel.Skip(MyAwardsStart).Take(MyAwardsEnd));
            MyAwardsModel.ListData.Items.Clear();
            foreach (MyAwardsSale awards in awardsSaleList)
            {
                MyAwardsModel.ListData.Items.Add(awards);
            }

            MyAwardsCurrentPageNumber--;

            IsMyAwardsVisibleStatus();

            Label awardsPrev = sender as Label;
            Label awardsNext = (Label)((awardsPrev.Parent as Grid).Children[2]);
            awardsNext.IsVisible = MyAwardsModel.IsMyAwardsNextVisible;
            awardsPrev.IsVisible = MyAwardsModel.IsMyAwardsPreviousVisible;
        }

        /// <summary>
        /// My-awards counterpart of the Next handlers; the guard keeps the page number from passing
        /// the total.
        /// </summary>
        private void MyAwardsNext_Clicked(object sender, EventArgs e)
        {
            if (MyAwardsTotalPageNumber <= MyAwardsCurrentPageNumber)
            {
                return;
            }
            MyAwardsStart += MyAwardsRecordsPerPage;
            MyAwardsEnd = MyAwardsRecordsPerPage;
            ObservableCollection<MyAwardsSale> awardsSaleList = new ObservableCollection<MyAwardsSale>(Global.myAwardsDisplayModel.Skip(MyAwardsStart).Take(MyAwardsEnd));
            MyAwardsModel.ListData.Items.Clear();
            foreach (MyAwardsSale awards in awardsSaleList)
            {
                MyAwardsModel.ListData.Items.Add(awards);
            }

            MyAwardsCurrentPageNumber++;

            IsMyAwardsVisibleStatus();

            Label awardsNext = sender as Label;
            Label awardsPrevious = (Label)((awardsNext.Parent as Grid).Children[1]);
            awardsNext.IsVisible = MyAwardsModel.IsMyAwardsNextVisible;
            awardsPrevious.IsVisible = MyAwardsModel.IsMyAwardsPreviousVisible;
        }

        /// <summary>
        /// The chart object is not bound in markup, so it is copied from the display model each
        /// time the view's binding context changes. Contexts of any other type leave the chart
        /// unchanged.
        /// </summary>
        private void ChartView_BindingContextChanged_2(object sender, EventArgs e)
        {
            ChartView chartView = sender as ChartView;
            if (chartView != null)
            {
                MyPerformanceInfographicDisplayModel myPerformanceInfographicDisplayModel = chartView.BindingContext as MyPerformanceInfographicDisplayModel;
                if (myPerformanceInfographicDisplayModel != null)
                {
                    chartView.Chart = myPerformanceInfographicDisplayModel.Chart;
                }
            }

        }

        /// <summary>
        /// Shows the minimum-qualifier chart of a GoalQuestDisplayModel;
        /// ChartView_BindingContextChanged_3 does the same.
        /// </summary>
        private void ChartView_BindingContextChanged(object sender, EventArgs e)
        {
            ChartView chartView = sender as ChartView;
            if (chartView != null)
            {
                GoalQuestDisplayModel goalQuestDisplayModel = chartView.BindingContext as GoalQuestDisplayModel;
                if (goalQuestDisplayModel != null)
                {
                    chartView.Chart = goalQuestDisplayModel.MinimumQualifierChart;
                }
            }
        }

        /// <summary>
        /// Opens MyAwardsPage for the tapped item's display model with an empty string as the first
        /// argument; any exception is discarded.
        /// </summary>
        private void MyAwardsListComponentTapped(object sender, EventArgs e)
        {
            try
            {
                View control = sender as View;
                if (control != null)
                {
                    MyAwardsListDisplayModel myAwardsDisplayModel = control.BindingContext as MyAwardsListDisplayModel;
                    if (myAwardsDisplayModel != null)
                    {
                        this.Navigation.PushAsync(new MyAwardsPage(string.Empty, myAwardsDisplayModel));
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// The direct cast throws if the selected item is not a GoalQuestItem; the catch only
        /// writes the message to debug output. The null check skips the event raised by clearing
        /// the selection.
        /// </summary>
        private void GoalQuestList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                GoalQuestItem selectedReward = (GoalQuestItem)e.SelectedItem;
                if (selectedReward != null)
                {
                    // SetSelectedReward is not awaited, so exceptions it raises after its first
                    // await are not caught by this try block.
                    SetSelectedReward(selectedReward);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Sends the chosen reward to the service and reports the outcome. Status OK shows a
        /// success alert and reloads data. Status 500 shows the first server error message, or a
        /// generic one, and also reloads. A null response or any other status does nothing.
        /// </summary>
        async Task SetSelectedReward(GoalQuestItem selectedReward)
        {
            ServiceResponse serviceResponse = await App.servicesClient.SetSelectedReward(selectedReward, Data.userBearerToken);
            if (serviceResponse != null)
            {
                if (serviceResponse.StatusCode.Equals(HttpStatusCode.OK))
                {
                    // This alert is not awaited, so FetchData starts while the alert is still
                    // showing.
                    DisplayAlert("Goal Quest", "Your selected Goal has been updated successfully", "Ok");
                    FetchData();
                }
                else if (serviceResponse.StatusCode.Equals(HttpStatusCode.InternalServerError))
                {
                    // The error body is expected as an ErrorList; only the first entry's message
                    // is shown.
                    ErrorList errorList = JsonConvert.DeserializeObject<ErrorList>(serviceResponse.Content);

                    if (errorList?.errors != null && errorList.errors.Count > 0)
                        await DisplayAlert("Goal Quest", errorList.errors[0].errorMessage, "Ok");
                    else
                        await DisplayAlert("Goal Quest", "Something Went Wrong in Goal Selection", "Ok");
                    FetchData();
                }
            }
        }

        /// <summary>
        /// Shows the main chart of a GoalQuestDisplayModel, not its minimum-qualifier chart.
        /// </summary>
        private void ChartView_BindingContextChanged_1(object sender, EventArgs e)
        {
            ChartView chartView = sender as ChartView;
            if (chartView != null)
            {
                GoalQuestDisplayModel goalQuestDisplayModel = chartView.BindingContext as GoalQuestDisplayModel;
                if (goalQuestDisplayModel != null)
                {
                    chartView.Chart = goalQuestDisplayModel.Chart;
                }
            }
        }

        private void ChartView_BindingContextChanged_3(object sender, EventArgs e)
        {
            ChartView chartView = sender as ChartView;
            if (chartView != null)
            {
                GoalQuestDisplayModel goalQuestDisplayModel = chartView.BindingContext as GoalQuestDisplayModel;
                if (goalQuestDisplayModel != null)
                {
                    chartView.Chart = goalQuestDisplayModel.MinimumQualifierChart;
                }
            }
        }

        /// <summary>
        /// Looks up the hub component whose Id matches the tapped league model and opens a
        /// LeaguePage for it. If no component matches, FirstOrDefault passes null to the page.
        /// </summary>
        private void LeagueComponentTapped(object sender, EventArgs e)
        {
            LeagueDisplayModel leagueDisplayModel = (sender as View)?.BindingContext as LeagueDisplayModel;
            if (leagueDisplayModel != null)
            {
                this.Navigation.PushAsync(new LeaguePage(Data.HubPageData.Components.FirstOrDefault(c => c.Id == leagueDisplayModel.Id)));
            }
        }

        /// <summary>
        /// Hands the tapped claim form's Id to the drawer page, which opens the claim form page.
        /// </summary>
        private void ClaimFormsComponentTapped(object sender, EventArgs e)
        {
            View control = sender as View;
            ClaimFormDisplayModel claimFormDisplayModel;
            if (control != null)
            {
                claimFormDisplayModel = control.BindingContext as ClaimFormDisplayModel;
                if (claimFormDisplayModel != null)
                    LeftDrawerPage.Current.LaunchClaimFormPage(claimFormDisplayModel.Id);
            }
        }

        /// <summary>
        /// Opens a link only when it is a non-blank, well-formed absolute URI; anything else is
        /// ignored. The open call runs on a thread-pool task and is not awaited.
        /// </summary>
        private void LinksList_LinkTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item != null && e.Item is LinkItem)
            {
                string url = ((LinkItem)e.Item).Link;

                if (!string.IsNullOrWhiteSpace(url) && Uri.IsWellFormedUriString(url, UriKind.Absolute))
                    Task.Run(() => Device.OpenUri(new Uri(url)));
            }
        }

        /// <summary>
        /// Delegates to the drawer page to open the point statement, awaiting it inside an async
        /// void handler.
        /// </summary>
        private async void PointStatementLink_Tapped(object sender, EventArgs e)
        {
            await LeftDrawerPage.Current.LaunchPointstatement();
        }
    }
}
