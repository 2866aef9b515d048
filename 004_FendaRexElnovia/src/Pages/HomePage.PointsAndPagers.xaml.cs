/*
 * Loads the user's current point balance from the services client into the shared Global.points,
 * the Pointsavlbl text and the points section. It also sets the Next and Previous pager buttons
 * for the league, claim form and award lists, and handles the page's taps and selections. Picking
 * a goal quest item posts the choice to the service and then calls FetchData to reload the page.
 * Web view links open outside the app, and each chart takes its data from its row's bound model.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.DataLayer;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.Networking;
using Microcharts;
using Microcharts.Forms;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// The service call is awaited before the try block, so an exception from the request
        /// itself escapes this method instead of reaching the catch.
        /// </summary>
        async Task FetchPoints()
        {
            var response = await App.servicesClient.GetUserCurrentPoints(Data.userBearerToken);
            try
            {
                Points points = new Points();
                // A null response is treated as a balance of zero, so the section still shows a
                // number and the load time is still recorded.
                if (response != null)
                {
                    points = JsonConvert.DeserializeObject<Points>(response.Content);

                }
                else
                {
                    points.points = 0;
                }
                AppConstants.Settings.datePointsLoaded = DateTime.Now;
                Global.points = points;
                Pointsavlbl = points.points.ToString();
                PointsSection.IsVisible = true;
            }
            catch (Exception ex)
            {
                // On a parse or assignment failure the section is still shown, but Global.points
                // and Pointsavlbl keep whatever values they held before.
                PointsSection.IsVisible = true;

            }
        }
        /// <summary>
        /// The checks run in order, and later ones override earlier ones. For example, with 3
        /// pages: current 1 gives Next on and Previous off, current 2 gives both on, and current 3
        /// gives Previous on and Next off. A total of 0 or less never sets Next, so Next keeps its
        /// earlier value.
        /// </summary>
        public void IsLeagueVisibleStatus()
        {
            // A single page hides both buttons and returns before the current page number is
            // looked at.
            if (LeagueTotalPageNumber == 1)
            {
                model.IsLeagueNextVisible = false;
                model.IsLeaguePreviousVisible = false;
                return;
            }
            if (LeagueTotalPageNumber > 1)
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
            if (LeagueCurrentPageNumber == LeagueTotalPageNumber)
            {
                model.IsLeagueNextVisible = false;
            }
            if (LeagueCurrentPageNumber > 1 && LeagueCurrentPageNumber < LeagueTotalPageNumber)
            {
                model.IsLeagueNextVisible = true;
                model.IsLeaguePreviousVisible = true;
            }
        }


        /// <summary>
        /// Applies the same ordered rules as IsLeagueVisibleStatus to the claim forms pager.
        /// </summary>
        public void IsClaimFormsVisibleStatus()
        {
            if (ClaimFormsTotalPageNumber == 1)
            {
                ClaimModel.IsClaimFormsNextVisible = false;
                ClaimModel.IsClaimFormsPreviousVisible = false;
                return;
            }
            if (ClaimFormsTotalPageNumber > 1)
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
            if (ClaimFormsCurrentPageNumber > 1 && ClaimFormsCurrentPageNumber < ClaimFormsTotalPageNumber)
            {
                ClaimModel.IsClaimFormsNextVisible = true;
                ClaimModel.IsClaimFormsPreviousVisible = true;
            }
        }

        /// <summary>
        /// Applies the same ordered rules as IsLeagueVisibleStatus to the awards pager.
        /// </summary>
        public void IsMyAwardsVisibleStatus()
        {
            if (MyAwardsTotalPageNumber == 1)
            {
                MyAwardsModel.IsMyAwardsNextVisible = false;
                MyAwardsModel.IsMyAwardsPreviousVisible = false;
                return;
            }

            if (MyAwardsTotalPageNumber > 1)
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
            if (MyAwardsCurrentPageNumber > 1 && MyAwardsCurrentPageNumber < MyAwardsTotalPageNumber)
            {
                MyAwardsModel.IsMyAwardsNextVisible = true;
                MyAwardsModel.IsMyAwardsPreviousVisible = true;
            }
        }
        private void ProfileDetailsTapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            Navigation.PushAsync(new NewEditProfilePage(false));
        }

        void CMSWebView_Navigating(System.Object sender, Xamarin.Forms.WebNavigatingEventArgs e)
        {
            // Every navigation inside the web view is cancelled, and its URL is handed to the
            // system launcher, so the CMS content itself never navigates away.
            e.Cancel = true;
            Launcher.OpenAsync(new Uri(e.Url.ToString()));
        }


        /// <summary>
        /// Clearing the selection lets the same row be tapped again. It also raises the selection
        /// event a second time, with a null item.
        /// </summary>
        private void ClearListItemSelection_4(object sender, SelectedItemChangedEventArgs e)
        {
            (sender as ListView).SelectedItem = null;
        }
        private void GoalQuestList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                var item = (GoalQuestItem)e.SelectedItem;
                // A null item, as produced when a selection is cleared, is ignored.
                if (item != null)
                {
                    // The returned task is not awaited, so this catch only sees exceptions thrown
                    // before the request's first await.
                    SetSelectedReward(item);
                }
            }
            catch (System.Exception ase)
            {

            }
        }
        /// <summary>
        /// Only HTTP 200 and 500 are handled, and both reload the page through FetchData. A null
        /// response or any other status does nothing visible.
        /// </summary>
        async Task SetSelectedReward(GoalQuestItem selectedReward)
        {


            var response = await App.servicesClient.SetSelectedReward(selectedReward, Data.userBearerToken);
            if (response != null)
            {
                if (response.StatusCode.Equals(HttpStatusCode.OK))
                {
                    DisplayAlert("Goal Quest", "Your selected Goal has been updated successfully", "Ok");
                    FetchData();
                }
                else if (response.StatusCode.Equals(HttpStatusCode.InternalServerError))
                {
                    var Errulist = JsonConvert.DeserializeObject<ErrorList>(response.Content);
                    // Shows the first server error message when the body parses into a non-empty
                    // error list, otherwise a generic message.
                    if (Errulist?.errors != null && Errulist.errors.Count > 0)
                        await DisplayAlert("Goal Quest", Errulist.errors[0].errorMessage, "Ok");
                    else
                        await DisplayAlert("Goal Quest", "Something Went Wrong in Goal Selection", "Ok");

                    FetchData();
                }
            }
        }




        /// <summary>
        /// Runs whenever the row's binding context changes. It copies that row's
        /// MinimumQualifierChart into the view, but only when the context is a
        /// GoalQuestDisplayModel.
        /// </summary>
        private void ChartView_BindingContextChanged_3(object sender, EventArgs e)
        {
            var chartView = sender as ChartView;
            if (chartView != null)
            {
                var goalQuest = chartView.BindingContext as GoalQuestDisplayModel;
                if (goalQuest != null)
                {
                    chartView.Chart = goalQuest.MinimumQualifierChart;
                }
            }
        }
        private async void PointStatementLink_Tapped(System.Object sender, System.EventArgs e)
        {
            await LeftDrawerPage.Current.LaunchPointstatement();

        }
    }
}
