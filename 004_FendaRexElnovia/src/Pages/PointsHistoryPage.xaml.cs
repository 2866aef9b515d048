/*
 * Shows a member's points history: the constructor writes the total into two labels, one method
 * fills today, this-week and this-month counts from an account-summary call, and another fetches
 * earn history with saved or default filters. The fetched records are grouped by member code into
 * a collapsible list. The raw response is kept in a field, so tapping a group header regroups it
 * locally without a new request. Failures are swallowed after the activity indicator is hidden.
 */
#pragma warning disable CS0618 // Type or member is obsolete
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using FendaRex.Elnovia.DataLayer;
using FendaRex.Elnovia.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using Acr.UserDialogs;

namespace FendaRex.Elnovia.Pages
{    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PointsHistoryPage : ContentPage
    {
        public int PointType;

        private ObservableCollection<GroupedEarnedHistory> groupedEarnedHistory { get; set; }
        /// <summary>
        /// Holds either the saved filter preferences or the defaults built in LoadPointEarnHistory;
        /// it is sent as the earn-history request filter.
        /// </summary>
        private EarnHistoryFilterSettings filterSettings = null;
        /// <summary>
        /// Keeps the last successful earn-history response so TapGestureRecognizer_Tapped can
        /// rebuild the grouping from the same records.
        /// </summary>
        private EarnHistoryNew earnHistoryApiResponse = null;

        public PointsHistoryPage(string TotalPoints) : this()
        {
            try
            {
                // The same total fills both the collapsed header label and the detail label, so
                // both views agree when PointHeaderLayout_Tapped switches between them.
                TotalPointsValueLabel.Text = TotalPoints;
                TotalPointsDtlValueLabel.Text = TotalPoints;
            }
            catch (Exception ex)
            {
                
            }            
        }

        /// <summary>
        /// Requests the account summary for the current user with the bearer token; only an HTTP
        /// 200 response is parsed into the three period labels, and any other result shows a
        /// server-error alert.
        /// </summary>
        private async Task LoadPointsAsync()
        {
            try
            {
                ShowHideActivityIndicator(true);
                AccountSummaryFilterSettings accountSummaryFilterSettings = new AccountSummaryFilterSettings();
                accountSummaryFilterSettings.userId = Global.userdata.id;

                ServiceResponse response = await App.servicesClient.GetAccountSummaryAsync(Data.userBearerToken, accountSummaryFilterSettings);
                if (response != null && response.StatusCode.Equals(HttpStatusCode.OK))
                {
                    AccountSummaryReportResponse responseData = JsonConvert.DeserializeObject<AccountSummaryReportResponse>(response.Content);
                    TodayPointsValueLabel.Text = responseData.pointsEarnedToday.ToString();
                    ThisweekPointsValueLabel.Text = responseData.pointsEarnedThisWeek.ToString();
                    ThisMonthPointsValueLabel.Text = responseData.pointsEarnedThisMonth.ToString();
                }
                else
                {
                    UserDialogs.Instance.Alert("Something went wrong from server", "Server error", "Ok");
                }
                ShowHideActivityIndicator(false);
            }
            catch (Exception ex)
            {
                // Hides the indicator here too, so a parse or network exception does not leave the
                // spinner running.
                ShowHideActivityIndicator(false);
            }
        }

        private async void LoadPointEarnHistory()
        {
            try
            {
                // Saved preferences take priority; the defaults below apply only when none are
                // stored.
                if (Data.EarnHistoryFilterPrefs != null)
                {
                    filterSettings = Data.EarnHistoryFilterPrefs;
                }
                else
                {
                    filterSettings = new EarnHistoryFilterSettings();
                    // The end date is tomorrow, so records from today are inside the range. If
                    // today is the 10th, the end is the 11th and the start is the 11th twelve
                    // months earlier.
                    filterSettings.TransactionEndDate = DateTime.Today.AddDays(1);
                    if (!filterSettings.TransactionEndDate.Equals(DateTime.MinValue))
                    {
                        filterSettings.TransactionStartDate = filterSettings.TransactionEndDate.AddMonths(-12);
                    }
                    else
                    {
                        filterSettings.TransactionStartDate = filterSettings.TransactionEndDate;
                    }
                    filterSettings.Region = string.Empty;
                    filterSettings.State = string.Empty;
                    filterSettings.MemberRole = string.Empty;
                    filterSettings.MemberName = string.Empty;
                    // Apart from the dates, the defaults narrow the search only by the user's
                    // mobile number and primary organisation id; the other text filters are empty.
                    filterSettings.MobileNo = Global.userdata.mobileNumber;
                    filterSettings.ShopName = Global.userdata.primaryOrganisation.id;
                    filterSettings.MemberID = string.Empty;
                }
                ShowHideActivityIndicator(true);
                ServiceResponse response = await App.servicesClient.GetEarnHistoryAsync(Data.userBearerToken, filterSettings);
                // A null response or a non-200 status leaves the list unchanged and shows no
                // alert.
                if (response != null)
                {
                    if (response.StatusCode.Equals(System.Net.HttpStatusCode.OK))
                    {
                        EarnHistoryNew responseData = JsonConvert.DeserializeObject<EarnHistoryNew>(response.Content);
                        earnHistoryApiResponse = JsonConvert.DeserializeObject<EarnHistoryNew>(response.Content);
                        UpdateListContent(earnHistoryApiResponse.EarnReportDtos, null);
                    }
                }
                ShowHideActivityIndicator(false);
            }
            catch (Exception ex)
            {
                ShowHideActivityIndicator(false);
            }
        }

        /// <summary>
        /// Sorts the records by MemberCode and starts a new group whenever the code changes, so
        /// records A, B, A become group A with two rows and group B with one. Each group's
        /// TotalPoints is the invariant-culture sum of its rows' PointsEarned, for example "12.5"
        /// and "3" giving 15.5. selectedMember names the group whose header and rows flip their
        /// Expanded state. Every other group and row is set to collapsed.
        /// </summary>
        private void UpdateListContent(IList<EarnReportDto> earnHistoryApiResponse, string selectedMember)
        {
            try
            {
                if (earnHistoryApiResponse != null)
                {
                    // Starts empty, so the first record always opens a group unless its own code
                    // is also empty.
                    string memberCode = string.Empty;
                    groupedEarnedHistory = new ObservableCollection<GroupedEarnedHistory>();
                    GroupedEarnedHistory groupedPointsHistory = new GroupedEarnedHistory();
                    foreach (EarnReportDto item in earnHistoryApiResponse.OrderBy(f => f.MemberCode))
                    {
                        if (memberCode != item.MemberCode)
                        {
                            groupedPointsHistory = new GroupedEarnedHistory { MemberCode = item.MemberCode, MemberName = item.MemberName, MemberRole = item.Role, TotalPoints = 0 };
                            if (selectedMember != null && selectedMember == groupedPointsHistory.MemberCode)
                            {
                                groupedPointsHistory.Expanded = !groupedPointsHistory.Expanded;
                            }
                            else
                            {
                                groupedPointsHistory.Expanded = false;
                            }

                            groupedEarnedHistory.Add(groupedPointsHistory);
                        }

                        memberCode = item.MemberCode;

                        // Invariant culture makes "12.5" parse as 12.5 whatever the device locale
                        // is.
                        groupedPointsHistory.TotalPoints = groupedPointsHistory.TotalPoints + Convert.ToDouble(item.PointsEarned, CultureInfo.InvariantCulture);
                        if (selectedMember != null && selectedMember == item.MemberCode)
                        {
                            // The records persist in earnHistoryApiResponse between calls, so this
                            // flips each row relative to its previous state.
                            item.Expanded = !item.Expanded;
                        }
                        else
                        {
                            item.Expanded = false;
                        }

                        groupedPointsHistory.Add(item);
                    }

                    // Clears the binding first so the list rebinds to the freshly built
                    // collection.
                    PointDetailsList.ItemsSource = null;
                    PointDetailsList.ItemsSource = groupedEarnedHistory;

                }
            }
            catch (Exception)
            {

                
            }
        }

        /// <summary>
        /// Switches between the compact header and the detail layout, showing one and hiding the
        /// other.
        /// </summary>
        private void PointHeaderLayout_Tapped(object sender, EventArgs e)
        {
            if (PointDetailsLayout.IsVisible)
            {
                PointDetailsLayout.IsVisible = false;
                PointHeaderLayout.IsVisible = true;
            }
            else
            {
                PointDetailsLayout.IsVisible = true;
                PointHeaderLayout.IsVisible = false;
            }
        }

        private void ToolbarItem_Activated(object sender, EventArgs e)
        {
            Navigation.PushAsync(new PointsHistoryFilterPage());
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The tap parameter must be a GroupedEarnedHistory, and earnHistoryApiResponse must
            // already be loaded. Neither cast nor regroup is wrapped in a try block here.
            GroupedEarnedHistory _item = (GroupedEarnedHistory)((TappedEventArgs)e).Parameter;

            if (_item != null)
            {
                _item.Expanded = !_item.Expanded;
                // Regrouping passes the tapped member code, so only that group's expansion changes
                // while the others collapse.
                UpdateListContent(earnHistoryApiResponse.EarnReportDtos, _item.MemberCode);
            }
        }

        /// <summary>
        /// Drives the overlay layout and the spinner together, so both are visible and running, or
        /// both hidden and stopped.
        /// </summary>
        private void ShowHideActivityIndicator(bool IsActivityIndicatorVisible)
        {
            try
            {
                indicatorLayout.IsVisible = IsActivityIndicatorVisible;
                indicator.IsVisible = IsActivityIndicatorVisible;
                indicator.IsRunning = IsActivityIndicatorVisible;
            }
            catch (Exception)
            {
                
            }
        }
    }
}
