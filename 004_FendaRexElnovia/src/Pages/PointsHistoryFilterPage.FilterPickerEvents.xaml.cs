/*
 * Handles taps and selection changes on the points-history filter pickers, then saves or resets
 * the filter. Pickers form a chain (RPM, region, state, distributor, subdistributor, MSR). A tap
 * opens a child picker only when its parent has a picked item or a stored value in the page's str
 * fields. Selection handlers enable the next picker, fetch its list from App.servicesClient and
 * reselect the item saved in prefs. Update reads every picker into Data.EarnHistoryFilterPrefs,
 * saves it as JSON and pops the page. Reset clears the pickers and prefs and reloads.
 */
using System;
using System.Net;
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.DataLayer;
using Xamarin.Forms;
using System.Collections.Generic;
using Newtonsoft.Json;
using FendaRex.Elnovia.Models;
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    public partial class PointsHistoryFilterPage : ContentPage
    {
        /// <summary>
        /// The state picker opens only when a region is picked or strRegion holds one. Otherwise
        /// the tap does nothing, so a state can't be chosen without a region.
        /// </summary>
        private void StatePickerTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (RegionPicker.SelectedIndex!=-1 || !String.IsNullOrEmpty(strRegion)){
                StatePicker.Focus();
            }
        }

        /// <summary>
        /// Picking a member role has no immediate effect. The value is read only when Update is
        /// pressed.
        /// </summary>
        private void MemberRolePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Member role has no parent in the chain, so a tap always opens it.
        /// </summary>
        private void MemberRoleTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            MemberRolePicker.Focus();
        }

        private void ShopNamePicker_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void ShopNameTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Builds the filter from the pickers, stores it in the shared Data.EarnHistoryFilterPrefs,
        /// persists it and closes the page. Any exception is swallowed, and the page then stays
        /// open with whatever was already assigned.
        /// </summary>
        private void UpdateButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // A start date later than the end date shows an alert on the main thread and
                // returns. Nothing is saved and the page stays open. For example, a start one day
                // after the end is rejected, while equal dates pass.
                if (StartDatePicker.Date > EndDatePicker.Date)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DisplayAlert(AppStrings.PointsHistory.StartDateAlertTitle, AppStrings.PointsHistory.StartDateAlertText, AppStrings.PointsHistory.StartDateAlertButtonText);
                    });
                    return;
                }

                // A picked item always wins. With none, the value the page was opened with
                // (strRegion, strState, strRPM, strDistributor, strSubDistributor, strMSR) is
                // kept. Member role and search-by have no such field and fall back to an empty
                // string.
                string SelectedRegion = RegionPicker.SelectedItem == null ? strRegion : (RegionPicker.SelectedItem as Models.Region).RegionID.ToString();
                string SelectedState = StatePicker.SelectedItem == null ? strState : (StatePicker.SelectedItem as State).StateID.ToString();
                string SelectedMemberRole = MemberRolePicker.SelectedItem == null ? string.Empty : (MemberRolePicker.SelectedItem as JobRole).Id.ToString();
                string SelectedRPM = RPMPicker.SelectedItem == null ? strRPM : (RPMPicker.SelectedItem as RPMList).Id.ToString();
                string SelectedDistributor = DistributorPicker.SelectedItem == null ? strDistributor : (DistributorPicker.SelectedItem as DistributorList).DistributorCode.ToString();
                string SelectedSubDistributor = SubdistributorPicker.SelectedItem == null ? strSubDistributor : (SubdistributorPicker.SelectedItem as SubdistributorList).SubdistributorCode.ToString();
                string SelectedMSR = MSRPicker.SelectedItem == null ? strMSR : (MSRPicker.SelectedItem as MsrList).MsrCode.ToString();
                // Spaces are removed from the chosen search field's text, so an item reading "A B"
                // is saved as "AB".
                string SelectedSearchBy = SearchByPicker.SelectedItem == null ? string.Empty : SearchByPicker.SelectedItem.ToString().Replace(" ", "");
                // The search text is kept when an RPM or a search field is picked; with neither
                // the text is saved as an empty string.
                string SelectedSearchBYText = RPMPicker.SelectedItem == null && SearchByPicker.SelectedItem == null ? string.Empty : etySearchText.Text;

                // A new settings object replaces the previous one. MobileNo, ShopName, MemberID
                // and MemberName are not assigned here, unlike in Reset.
                Data.EarnHistoryFilterPrefs = new EarnHistoryFilterSettings
                {
                    TransactionStartDate = StartDatePicker.Date,
                    TransactionEndDate = EndDatePicker.Date,
                    Region = SelectedRegion,
                    State = SelectedState,
                    MemberRole = SelectedMemberRole,
                    RPM = SelectedRPM,
                    Distributor = SelectedDistributor,
                    SubDistributor = SelectedSubDistributor,
                    MSR = SelectedMSR,
                    SearchBy = SelectedSearchBy,
                    SearchByText = SelectedSearchBYText
                };

                // DatePicker dates carry no time, so an end date of today compares equal to
                // DateTime.Today. It is then moved to the start of tomorrow, so the saved range
                // reaches through all of today. Any other end date is stored as picked.
                if (Data.EarnHistoryFilterPrefs.TransactionEndDate == DateTime.Today)
                {
                    Data.EarnHistoryFilterPrefs.TransactionEndDate = Data.EarnHistoryFilterPrefs.TransactionEndDate.AddDays(1);
                }

                String prefsJson = JsonConvert.SerializeObject(Data.EarnHistoryFilterPrefs);
                // Saving runs on a background task and is not awaited. The page pops before the
                // save completes, and a failure inside the save is not caught by this try.
                Task.Run(async () => { await App.settingsManager.SaveEarnHistoryFiltersAsync(prefsJson); });
                Navigation.PopAsync(true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns every picker to empty and the dates to one year back through today. It rebuilds
        /// the prefs with all fields empty and reloads the page's data. Unlike Update, it does not
        /// push the end date to tomorrow, does not save to settingsManager and does not leave the
        /// page.
        /// </summary>
        private void ResetButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                StartDatePicker.Date = DateTime.Today.AddYears(-1);
                EndDatePicker.Date = DateTime.Today;
                // Setting SelectedIndex to -1 on a picker whose index changes raises its
                // SelectedIndexChanged handler. For RPM this disables the region picker, unless
                // strRPM still holds a value.
                RegionPicker.SelectedIndex = -1;
                StatePicker.SelectedIndex = -1;
                MemberRolePicker.SelectedIndex = -1;
                RPMPicker.SelectedIndex = -1;
                DistributorPicker.SelectedIndex = -1;
                SubdistributorPicker.SelectedIndex = -1;
                MSRPicker.SelectedIndex = -1;
                SearchByPicker.SelectedIndex = -1;

                Data.EarnHistoryFilterPrefs = new EarnHistoryFilterSettings
                {
                    TransactionStartDate = DateTime.Today.AddYears(-1),
                    TransactionEndDate = DateTime.Today,
                    Region = string.Empty,
                    State = string.Empty,
                    MemberRole = string.Empty,
                    MobileNo = string.Empty,
                    ShopName = string.Empty,
                    MemberID = string.Empty,
                    MemberName = string.Empty,
                    RPM = string.Empty,
                    Distributor = string.Empty,
                    SubDistributor = string.Empty,
                    MSR = string.Empty,
                    SearchBy = string.Empty,
                    SearchByText = string.Empty
                };
                LoadDataAsync();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Keeps the overlay layout, the indicator's visibility and its spinning state in step from
        /// one flag.
        /// </summary>
        private void ShowHideActivityIndicator(bool IsActivityIndicatorVisible)
        {
            try
            {
                indicatorLayout.IsVisible = indicator.IsVisible = IsActivityIndicatorVisible;
                indicator.IsRunning = IsActivityIndicatorVisible;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Distributors follow states. The distributor picker opens only when a state is picked or
        /// strState holds one.
        /// </summary>
        private void DistributorPickerTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (StatePicker.SelectedIndex != -1 || !String.IsNullOrEmpty(strState))
            {
                DistributorPicker.Focus();
            }
        }

        /// <summary>
        /// The subdistributor picker opens only after a distributor is picked or strDistributor
        /// holds one.
        /// </summary>
        private void SubDistributorPickerTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (DistributorPicker.SelectedIndex != -1 || !String.IsNullOrEmpty(strDistributor))
            {
                SubdistributorPicker.Focus();
            }
        }

        /// <summary>
        /// The MSR picker opens only after a subdistributor is picked or strSubDistributor holds
        /// one.
        /// </summary>
        private void MSRPickerTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (SubdistributorPicker.SelectedIndex != -1 || !String.IsNullOrEmpty(strSubDistributor))
            {
                MSRPicker.Focus();
            }
        }

        private void SearchByPickerTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Enables the region picker when an RPM is picked or strRPM is set. Otherwise it disables
        /// the region picker and clears its selection. It then loads the regions for the picked
        /// RPM's Id and reselects the region saved in prefs. A non-OK status or null response
        /// leaves the region list as it was.
        /// </summary>
        private async void RPMPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (RPMPicker.SelectedIndex != -1 || !String.IsNullOrEmpty(strRPM))
                {
                    RegionPicker.IsEnabled = true;
                }
                else
                {
                    RegionPicker.IsEnabled = false;
                    RegionPicker.SelectedIndex = -1;
                }

                RPMList rPMList = (RPMList)((Picker)sender).SelectedItem;
                // The state list is cleared before the region request. States loaded for an
                // earlier region are then never shown against the new RPM.
                StatePicker.ItemsSource = null;
                ServiceResponse responseRegion = await App.servicesClient.GetAllRegionbyRpmIdEarn(rPMList.Id);
                if (responseRegion != null)
                {
                    try
                    {
                        if (responseRegion.StatusCode.Equals(HttpStatusCode.OK))
                        {
                            List<Models.Region> ListRegion = JsonConvert.DeserializeObject<List<Models.Region>>(responseRegion.Content);

                            RegionPicker.ItemsSource = ListRegion;
                            // With a saved region, the first item whose RegionID equals
                            // prefs.Region is selected, and the loop stops at that match. With an
                            // empty prefs.Region nothing is preselected.
                            if (!string.IsNullOrEmpty(prefs.Region))
                            {
                                foreach (Models.Region item in RegionPicker.ItemsSource)
                                {
                                    if (item.RegionID.Equals(prefs.Region))
                                    {
                                        RegionPicker.SelectedItem = item;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Same pattern one level down. It enables or disables and clears the subdistributor
        /// picker, then fetches subdistributors for the picked DistributorCode. On an OK response
        /// it fills the picker and reselects prefs.SubDistributor.
        /// </summary>
        private async void DistributorPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (DistributorPicker.SelectedIndex != -1 || !String.IsNullOrEmpty(strDistributor))
                {
                    SubdistributorPicker.IsEnabled = true;
                }
                else
                {
                    SubdistributorPicker.IsEnabled = false;
                    SubdistributorPicker.SelectedIndex = -1;
                }

                DistributorList distributor = (DistributorList)((Picker)sender).SelectedItem;
                ServiceResponse responsePincodeSub = await App.servicesClient.GetSubdistributerDetailsByDistributorCode(distributor.DistributorCode);
                if (responsePincodeSub != null)
                {
                    try
                    {
                        if (responsePincodeSub.StatusCode.Equals(HttpStatusCode.OK))
                        {
                            // The response body is a wrapper object, and the list is taken from
                            // its SubdistributorList property.
                            List<SubdistributorList> SubdistributerList = JsonConvert.DeserializeObject<ListOfSubDistributor>(responsePincodeSub.Content).SubdistributorList;
                            SubdistributorPicker.ItemsSource = SubdistributerList;
                            // Only the first subdistributor whose code equals prefs.SubDistributor
                            // is selected.
                            if (!string.IsNullOrEmpty(prefs.SubDistributor))
                            {
                                foreach (SubdistributorList item in SubdistributorPicker.ItemsSource)
                                {
                                    if (item.SubdistributorCode.Equals(prefs.SubDistributor))
                                    {
                                        SubdistributorPicker.SelectedItem = item;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Enables or disables and clears the MSR picker, then fetches MSRs for the picked
        /// SubdistributorCode. On an OK response it fills the picker and reselects prefs.MSR if
        /// present.
        /// </summary>
        private async void SubdistributorPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (SubdistributorPicker.SelectedIndex != -1 || !String.IsNullOrEmpty(strSubDistributor))
                {
                    MSRPicker.IsEnabled = true;
                }
                else
                {
                    MSRPicker.IsEnabled = false;
                    MSRPicker.SelectedIndex = -1;
                }

                SubdistributorList subdistributor = (SubdistributorList)((Picker)sender).SelectedItem;
                ServiceResponse response = await App.servicesClient.GetMSRDetailsBySubdistributorCode(subdistributor.SubdistributorCode);
                if (response != null)
                {
                    try
                    {
                        if (response.StatusCode.Equals(HttpStatusCode.OK))
                        {
                            // The MSR list is read from the MsrList property of the ListOfMSR
                            // wrapper in the response body.
                            List<MsrList> DistributorList = JsonConvert.DeserializeObject<ListOfMSR>(response.Content).MsrList;
                            MSRPicker.ItemsSource = DistributorList;
                            if (!string.IsNullOrEmpty(prefs.MSR))
                            {
                                foreach (MsrList item in MSRPicker.ItemsSource)
                                {
                                    if (item.MsrCode.Equals(prefs.MSR))
                                    {
                                        MSRPicker.SelectedItem = item;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Picking an MSR has no immediate effect. It is read only by Update.
        /// </summary>
        private void MSRPicker_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Captions the search entry with the name of the chosen search field. When the selection
        /// is cleared, SelectedItem is null and ToString throws. The exception is caught, so the
        /// label keeps its previous text.
        /// </summary>
        private void SearchByPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                string serarchBy = (sender as Picker).SelectedItem.ToString();
                lblSearchTxt.Text = serarchBy;
            }
            catch (Exception)
            {
            }
        }
    }
}
