/*
 * Builds the filter form for the points history screen and prefills it from the saved filter.
 * Retailers and mechanics see only the basic fields. Other users get a chain of hierarchy filters.
 * The constructor starts LoadDataAsync, which loads the member roles and then runs one
 * role-specific branch. A branch either fills read-only labels from the user's own hierarchy
 * record or loads a picker list. PopulateUI then sets the dates and reselects saved choices. After
 * that, choosing a region loads its states, and choosing a state loads its distributors. The str*
 * fields hold the server-supplied hierarchy values, and the enable checks treat them like a picker
 * selection.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.DataLayer;
using FendaRex.Elnovia.Helpers;
using FendaRex.Elnovia.Models;
using Newtonsoft.Json;
using Plugin.Multilingual;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PointsHistoryFilterPage : ContentPage
    {
        /// <summary>
        /// Saved filter values used to reselect picker items after each list loads. It is read from
        /// Data.EarnHistoryFilterPrefs in the constructor, and PopulateUI replaces it with a
        /// defaulted instance when none is saved.
        /// </summary>
        private EarnHistoryFilterSettings prefs;
        /// <summary>
        /// Each str* field is set by an Enable* branch from the first record the server returns for
        /// the user. A non-empty value marks that hierarchy level as fixed, and the selection
        /// handlers treat it as a valid parent choice even when the matching picker has nothing
        /// selected.
        /// </summary>
        string strRPM;
        /// <summary>
        /// Only strMSR gets an initializer here, so strRegion starts as null. Both count as empty
        /// in the string.IsNullOrEmpty checks below.
        /// </summary>
        string strRegion, strMSR = string.Empty;
        string strState;
        string strDistributor;
        string strSubDistributor;
        public PointsHistoryFilterPage()
        {
            InitializeComponent();

            // Retailer and Mechanic users are the only roles that lose the whole elevated filter
            // section. PopulateUI skips all picker reselection for the same two roles.
            if (Global.userdata.primaryJobRoleDescription == AppConstants.UserRole.Retailer || Global.userdata.primaryJobRoleDescription == AppConstants.UserRole.Mechanic)
            {
                ElevatedUsersLayout.IsVisible = false;
            }
            else
            {
                ElevatedUsersLayout.IsVisible = true;
            }
            // The search options are assigned before loading starts, so PopulateUI can walk this
            // list to reselect the saved SearchBy value.
            SearchByPicker.ItemsSource = AppStrings.General.SearchByType;
            // This is not awaited, so the constructor returns while the role lists are still
            // loading. LoadDataAsync catches every exception itself, so none escape to the caller.
            // The saved filter is known before the lists arrive, so each list can reselect its choice.
            prefs = Data.EarnHistoryFilterPrefs;
            LoadDataAsync();
        }

        /// <summary>
        /// Used for the MSR role, the lowest level handled here. It swaps all six hierarchy levels
        /// from picker grids to read-only label stacks, so an MSR sees a fixed chain from RPM down
        /// to themselves. Whatever the outcome, it returns 1.
        /// </summary>
        private async Task<int> EnableMSR()
        {
            MSRStk.IsVisible = true;
            MSRGrid.IsVisible = false;
            SubDistributorStk.IsVisible = true;
            SubDistributorGrid.IsVisible = false;
            RPMStk.IsVisible = true;
            RPMGrid.IsVisible = false;
            RegionStk.IsVisible = true;
            RegionGrid.IsVisible = false;
            StateStk.IsVisible = true;
            StateGrid.IsVisible = false;
            DistributorStk.IsVisible = true;
            DistributorGrid.IsVisible = false;
            List<EarnPointModelforFilter> ObjEarnPointModelforFilter = new List<EarnPointModelforFilter>();
            // Only the first record of the response is read. An empty or null list makes the [0]
            // index throw inside the try, so the fields and labels keep their previous values.
            ServiceResponse serviceResponse = await App.servicesClient.GetMSRRPMEarn();
            if (serviceResponse != null)
            {
                try
                {
                    if (serviceResponse.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        ObjEarnPointModelforFilter = JsonConvert.DeserializeObject<List<EarnPointModelforFilter>>(serviceResponse.Content);
                        strRPM = ObjEarnPointModelforFilter[0].Rpmid;
                        strRegion = ObjEarnPointModelforFilter[0].Regionid;
                        strState = ObjEarnPointModelforFilter[0].StateID;
                        // The distributor, sub-distributor and MSR fields store the name
                        // properties, while the RPM, region and state fields store the id
                        // properties.
                        strDistributor = ObjEarnPointModelforFilter[0].Distributorname;
                        strSubDistributor = ObjEarnPointModelforFilter[0].SubdistributorName;
                        strMSR = ObjEarnPointModelforFilter[0].Msrname;
                        lblRpmValue.Text = ObjEarnPointModelforFilter[0].Rpmname;
                        lblRegionValue.Text = ObjEarnPointModelforFilter[0].Regionname;
                        lblStateValue.Text = ObjEarnPointModelforFilter[0].StateName;
                        lblDistributorValue.Text = ObjEarnPointModelforFilter[0].Distributorname;
                        lblSubDistributorValue.Text = ObjEarnPointModelforFilter[0].SubdistributorName;
                        lblMSRValue.Text = ObjEarnPointModelforFilter[0].Msrname;
                    }
                }
                catch (Exception ex)
                {

                }
            }

            return 1;
        }

        /// <summary>
        /// Used for the SubDistributor role. It fixes every level from RPM to sub-distributor as
        /// labels, and it leaves the MSR level untouched so the user can pick one of their own
        /// MSRs.
        /// </summary>
        private async Task<int> EnableSubDistributor()
        {
            SubDistributorStk.IsVisible = true;
            SubDistributorGrid.IsVisible = false;
            RPMStk.IsVisible = true;
            RPMGrid.IsVisible = false;
            RegionStk.IsVisible = true;
            RegionGrid.IsVisible = false;
            StateStk.IsVisible = true;
            StateGrid.IsVisible = false;
            DistributorStk.IsVisible = true;
            DistributorGrid.IsVisible = false;
            List<EarnPointModelforFilter> ObjEarnPointModelforFilter = new List<EarnPointModelforFilter>();
            ServiceResponse serviceResponse = await App.servicesClient.GetSubDistributorRPMEarn();
            if (serviceResponse != null)
            {
                try
                {
                    if (serviceResponse.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        // The list is assigned before any indexing. If this step succeeds and the
                        // list is empty, the Count check further down still skips the MSR request.
                        ObjEarnPointModelforFilter = JsonConvert.DeserializeObject<List<EarnPointModelforFilter>>(serviceResponse.Content);
                        strRPM = ObjEarnPointModelforFilter[0].Rpmid;
                        strRegion = ObjEarnPointModelforFilter[0].Regionid;
                        strState = ObjEarnPointModelforFilter[0].StateID;
                        strDistributor = ObjEarnPointModelforFilter[0].Distributorname;
                        strSubDistributor = ObjEarnPointModelforFilter[0].SubdistributorName;
                        lblRpmValue.Text = ObjEarnPointModelforFilter[0].Rpmname;
                        lblRegionValue.Text = ObjEarnPointModelforFilter[0].Regionname;
                        lblStateValue.Text = ObjEarnPointModelforFilter[0].StateName;
                        lblDistributorValue.Text = ObjEarnPointModelforFilter[0].Distributorname;
                        lblSubDistributorValue.Text = ObjEarnPointModelforFilter[0].SubdistributorName;
                    }
                }
                catch (Exception ex)
                {

                }
            }
            // The MSR lookup runs only when the first request produced a non-empty list. It passes
            // that record's SubdistributorName as the sub-distributor code. Otherwise
            // serviceResponse becomes null and the MSR picker keeps no items.
            serviceResponse = (ObjEarnPointModelforFilter != null && ObjEarnPointModelforFilter.Count > 0) ? await App.servicesClient.GetMSRDetailsBySubdistributorCode(ObjEarnPointModelforFilter[0].SubdistributorName) : null;
            if (serviceResponse != null)
            {
                try
                {
                    if (serviceResponse.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        var responseModel = JsonConvert.DeserializeObject<ListOfMSR>(serviceResponse.Content);
                        var MSRList = responseModel.MsrList;
                        // No saved MSR is reselected here. PopulateUI does that after this method
                        // finishes.
                        MSRPicker.ItemsSource = MSRList;
                    }
                }
                catch (Exception ex)
                {

                }
            }
            return 1;
        }

        /// <summary>
        /// Used for the Distributor role. It fixes RPM, region, state and distributor as labels,
        /// then fills the sub-distributor picker from the distributor's record.
        /// </summary>
        private async Task<int> EnableDistributor()
        {
            RPMStk.IsVisible = true;
            RPMGrid.IsVisible = false;
            RegionStk.IsVisible = true;
            RegionGrid.IsVisible = false;
            StateStk.IsVisible = true;
            StateGrid.IsVisible = false;
            DistributorStk.IsVisible = true;
            DistributorGrid.IsVisible = false;
            List<EarnPointModelforFilter> ObjEarnPointModelforFilter = new List<EarnPointModelforFilter>();
            ServiceResponse serviceResponse = await App.servicesClient.GetDistributorRPMEarn();
            if (serviceResponse != null)
            {
                try
                {
                    if (serviceResponse.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        ObjEarnPointModelforFilter = JsonConvert.DeserializeObject<List<EarnPointModelforFilter>>(serviceResponse.Content);
                        strRPM = ObjEarnPointModelforFilter[0].Rpmid;
                        strRegion = ObjEarnPointModelforFilter[0].Regionid;
                        strState = ObjEarnPointModelforFilter[0].StateID;
                        strDistributor = ObjEarnPointModelforFilter[0].Distributorname;
                        lblRpmValue.Text = ObjEarnPointModelforFilter[0].Rpmname;
                        lblRegionValue.Text = ObjEarnPointModelforFilter[0].Regionname;
                        lblStateValue.Text = ObjEarnPointModelforFilter[0].StateName;
                        lblDistributorValue.Text = ObjEarnPointModelforFilter[0].Distributorname;
                    }
                }
                catch (Exception ex)
                {

                }
            }
            // The distributor record's Distributorname value is passed as the distributor code.
            // The same Count check as in EnableSubDistributor decides whether this request runs at
            // all.
            serviceResponse = (ObjEarnPointModelforFilter != null && ObjEarnPointModelforFilter.Count > 0) ? await App.servicesClient.GetSubdistributerDetailsByDistributorCode(ObjEarnPointModelforFilter[0].Distributorname) : null;
            if (serviceResponse != null)
            {
                try
                {
                    if (serviceResponse.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        var responseModel = JsonConvert.DeserializeObject<ListOfSubDistributor>(serviceResponse.Content);
                        var SubdistributorList = responseModel.SubdistributorList;
                        SubdistributorPicker.ItemsSource = SubdistributorList;

                        // The saved sub-distributor is matched by SubdistributorCode. The loop
                        // stops at the first hit.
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
                catch (Exception ex)
                {

                }
            }
            return 1;
        }

        /// <summary>
        /// Used for the RPM role. It keeps the RPM level as a label, loads all RPMs, and marks the
        /// signed-in user's own entry. It then loads the regions under that user's id. It returns 1
        /// only when the region list loads. It has no try block, so any exception propagates to
        /// LoadDataAsync's catch.
        /// </summary>
        private async Task<int> EnableRPM()
        {
            RPMStk.IsVisible = true;
            RPMGrid.IsVisible = false;
            ServiceResponse serviceResponse = await App.servicesClient.GetAllRPMList();
            if (serviceResponse != null)
            {
                if (serviceResponse.StatusCode.Equals(HttpStatusCode.OK))
                {
                    var RPMList = JsonConvert.DeserializeObject<List<RPMList>>(serviceResponse.Content);
                    RPMPicker.ItemsSource = RPMList;
                    // There is no break, so if several entries share the user's id, the last one
                    // stays selected and labelled.
                    foreach (var item in RPMList)
                    {
                        if (item.Id.Equals(Global.userdata.id))
                        {
                            RPMPicker.SelectedItem = item;
                            lblRpmValue.Text = item.Name;
                        }
                    }

                }


            }
            serviceResponse = await App.servicesClient.GetAllRegionbyRpmIdEarn(Global.userdata.id);
            if (serviceResponse != null)
            {
                if (serviceResponse.StatusCode.Equals(HttpStatusCode.OK))
                {
                    var RegionList = JsonConvert.DeserializeObject<List<Models.Region>>(serviceResponse.Content);
                    RegionPicker.ItemsSource = RegionList;
                    return 1;
                }


            }
            return 0;
        }

        /// <summary>
        /// Used for the Program Controller role. It changes no visibility and only fills the RPM
        /// picker, so every lower level is chosen through the cascade. It returns 1 on an OK
        /// response and 0 otherwise.
        /// </summary>
        private async Task<int> EnableProgramController()
        {

            ServiceResponse serviceResponse = await App.servicesClient.GetAllRPMList();
            if (serviceResponse != null)
            {
                if (serviceResponse.StatusCode.Equals(HttpStatusCode.OK))
                {
                    var RPMList = JsonConvert.DeserializeObject<List<RPMList>>(serviceResponse.Content);
                    RPMPicker.ItemsSource = RPMList;
                    return 1;
                }


            }
            return 0;
        }

        /// <summary>
        /// The activity indicator stays on for the whole load and is hidden on both the normal and
        /// the exception path. If anything throws, PopulateUI is skipped, so the date pickers and
        /// saved selections are not applied.
        /// </summary>
        private async Task LoadDataAsync()
        {
            try
            {
                ShowHideActivityIndicator(true);

                ServiceResponse serviceResponse = await App.servicesClient.GetAllJobRolesAsync();

                if (serviceResponse != null)
                {
                    if (serviceResponse.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        var jobRoleList = JsonConvert.DeserializeObject<List<JobRole>>(serviceResponse.Content);
                        // The role list is loaded first, so PopulateUI can reselect the saved
                        // MemberRole whichever branch runs below.
                        MemberRolePicker.ItemsSource = jobRoleList;
                    }
                }
                // Each branch compares the same role description against a different constant.
                // Every branch is awaited, so its lists and str* fields are ready before
                // PopulateUI runs.
                if (Global.userdata.primaryJobRoleDescription == AppConstants.UserRole.ProgramControllerIndia)
                {
                    await EnableProgramController();
                }
                if (Global.userdata.primaryJobRoleDescription == AppConstants.UserRole.RPM)
                {
                    await EnableRPM();
                }
                if (Global.userdata.primaryJobRoleDescription == AppConstants.UserRole.Distributor)
                {
                    await EnableDistributor();
                    // strDistributor was just set from the server record, so a distributor
                    // normally gets an enabled sub-distributor picker even though
                    // DistributorPicker, which is hidden for them, has no selection.
                    if (DistributorPicker.SelectedIndex != -1 || !string.IsNullOrEmpty(strDistributor))
                    {
                        SubdistributorPicker.IsEnabled = true;
                    }
                    else
                    {
                        SubdistributorPicker.IsEnabled = false;
                        SubdistributorPicker.SelectedIndex = -1;
                    }
                }
                if (Global.userdata.primaryJobRoleDescription == AppConstants.UserRole.SubDistributor)
                {
                    await EnableSubDistributor();
                    // Same rule one level down: a sub-distributor's own record enables the MSR
                    // picker. Without it, the picker is disabled and cleared.
                    if (SubdistributorPicker.SelectedIndex != -1 || !string.IsNullOrEmpty(strSubDistributor))
                    {
                        MSRPicker.IsEnabled = true;
                    }
                    else
                    {
                        MSRPicker.IsEnabled = false;
                        MSRPicker.SelectedIndex = -1;
                    }
                }
                if (Global.userdata.primaryJobRoleDescription == AppConstants.UserRole.MSR)
                {
                    await EnableMSR();
                }

                // This must run after the role branch, because it reselects saved RPM and MSR
                // values by walking the pickers' ItemsSource. It skips RPM and MSR when the list
                // is still null.
                PopulateUI();
                ShowHideActivityIndicator(false);
            }
            catch (Exception ex)
            {
                ShowHideActivityIndicator(false);
            }
        }

        /// <summary>
        /// Sets the date range, builds default preferences when none are saved, and reselects saved
        /// picker values for elevated roles. Any exception is swallowed, which leaves the remaining
        /// steps undone.
        /// </summary>
        private void PopulateUI()
        {
            try
            {
                var nowAsPerIST = DateTime.Today;
                var lastyear = nowAsPerIST.AddYears(-1);
                // Capping both pickers at today stops either date from being moved into the
                // future.
                StartDatePicker.MaximumDate = nowAsPerIST;
                EndDatePicker.MaximumDate = nowAsPerIST;
                StartDatePicker.Date = lastyear;
                EndDatePicker.Date = DateTime.Today;

                // This re-reads the stored preferences instead of trusting the field. The field is
                // replaced by a fresh default object when nothing is stored, so later handlers
                // never see a null prefs after this point.
                if (Data.EarnHistoryFilterPrefs != null)
                {
                    prefs = Data.EarnHistoryFilterPrefs;
                }
                else
                {
                    prefs = new EarnHistoryFilterSettings();
                    prefs.TransactionEndDate = DateTime.Today;
                    // The end date was just set to today, so this test passes and the default
                    // range is the twelve months ending today. The MinValue branch is only taken
                    // if the end date is that sentinel.
                    if (!prefs.TransactionEndDate.Equals(DateTime.MinValue))
                    {
                        prefs.TransactionStartDate = prefs.TransactionEndDate.AddMonths(-12);

                    }
                    else
                    {
                        prefs.TransactionStartDate = prefs.TransactionEndDate;
                    }
                    prefs.Region = string.Empty;
                    prefs.State = string.Empty;
                    prefs.MemberRole = string.Empty;
                    prefs.MobileNo = string.Empty;
                    prefs.ShopName = string.Empty;
                    prefs.MemberID = string.Empty;
                    prefs.MemberName = string.Empty;
                }

                // The saved or defaulted range overrides the one-year values set just above.
                StartDatePicker.Date = prefs.TransactionStartDate;
                EndDatePicker.Date = prefs.TransactionEndDate;

                if (Global.userdata.primaryJobRoleDescription != AppConstants.UserRole.Retailer && Global.userdata.primaryJobRoleDescription != AppConstants.UserRole.Mechanic)
                {
                    // Member roles are matched by Id against the saved MemberRole string. This
                    // loop has no null guard, unlike the RPM and MSR loops.
                    if (!string.IsNullOrEmpty(prefs.MemberRole))
                    {
                        foreach (JobRole item in MemberRolePicker.ItemsSource)
                        {
                            if (item.Id.Equals(prefs.MemberRole))
                            {
                                MemberRolePicker.SelectedItem = item;
                                break;
                            }
                        }
                    }
                    if (!string.IsNullOrEmpty(prefs.RPM) && RPMPicker.ItemsSource != null)
                    {
                        foreach (RPMList item in RPMPicker.ItemsSource)
                        {
                            if (item.Id.Equals(prefs.RPM))
                            {
                                RPMPicker.SelectedItem = item;
                                break;
                            }
                        }
                    }
                    if (!string.IsNullOrEmpty(prefs.SearchBy))
                    {
                        foreach (string item in SearchByPicker.ItemsSource)
                        {
                            // Spaces are removed from the displayed option before comparing. For
                            // example, an option "A B" matches a saved SearchBy of "AB".
                            if (item.Replace(" ", "").Equals(prefs.SearchBy))
                            {
                                SearchByPicker.SelectedItem = item;
                                break;
                            }
                        }
                    }
                    // MSRPicker has items only for the SubDistributor branch, so this reselection
                    // applies in that case alone.
                    if (!string.IsNullOrEmpty(prefs.MSR) && MSRPicker.ItemsSource != null)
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
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Runs on every region change. The state picker is enabled when a region is selected or
        /// the region is fixed through strRegion. Otherwise the state picker is disabled and
        /// cleared. States are requested only when the new selection is a Region object.
        /// </summary>
        private async void RegionPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (RegionPicker.SelectedIndex != -1 || !string.IsNullOrEmpty(strRegion))
                {
                    StatePicker.IsEnabled = true;
                }
                else
                {
                    StatePicker.IsEnabled = false;
                    StatePicker.SelectedIndex = -1;
                }

                var selectedRegion = (sender as Picker).SelectedItem as Models.Region;

                if (selectedRegion != null)
                {
                    ShowHideActivityIndicator(true);
                    ServiceResponse serviceResponse = await App.servicesClient.GetAllStatesByCountryOrRegion(selectedRegion.RegionID, "Region");

                    if (serviceResponse != null)
                    {
                        if (serviceResponse.StatusCode.Equals(HttpStatusCode.OK))
                        {
                            // The response is read as dynamic and only its stateList member is
                            // converted to State objects, so a missing member throws and is caught
                            // below.
                            var responseModel = JsonConvert.DeserializeObject<dynamic>(serviceResponse.Content);
                            var listOfState = responseModel.stateList.ToObject<List<State>>();
                            StatePicker.ItemsSource = listOfState;
                            // Reselecting a saved state here fires
                            // StatePicker_SelectedIndexChanged, which continues the cascade to
                            // distributors.
                            if (!string.IsNullOrEmpty(prefs.State))
                            {
                                foreach (State item in StatePicker.ItemsSource)
                                {
                                    if (item.StateID.Equals(prefs.State))
                                    {
                                        StatePicker.SelectedItem = item;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    ShowHideActivityIndicator(false);
                }
            }
            catch (Exception ex)
            {
                // The indicator is hidden on the failure path too, because the success path's hide
                // step is skipped when an exception occurs.
                ShowHideActivityIndicator(false);
            }
        }

        /// <summary>
        /// Opens the region picker only after an RPM is selected or fixed by strRPM. Otherwise the
        /// tap does nothing.
        /// </summary>
        private void RegionPickerTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (RPMPicker.SelectedIndex != -1 || !string.IsNullOrEmpty(strRPM))
            {
                RegionPicker.Focus();
            }
        }

        /// <summary>
        /// Enables the distributor picker when a state is selected or fixed, then requests
        /// distributors filtered by RPM, region and state. Unlike the region handler, it shows no
        /// activity indicator.
        /// </summary>
        private async void StatePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (StatePicker.SelectedIndex != -1 || !string.IsNullOrEmpty(strState))
                {
                    DistributorPicker.IsEnabled = true;
                }
                else
                {
                    DistributorPicker.IsEnabled = false;
                    DistributorPicker.SelectedIndex = -1;
                }

                var selectedState = (sender as Picker).SelectedItem as State;
                // A parent picker with no selection contributes an empty string. This happens when
                // that level is shown as a fixed label instead.
                var selectedRegion = RegionPicker.SelectedItem == null ? string.Empty : (RegionPicker.SelectedItem as Models.Region).RegionID.ToString();
                var selectedRPM = RPMPicker.SelectedItem == null ? string.Empty : (RPMPicker.SelectedItem as RPMList).Id.ToString();
                // When the state selection is cleared, selectedState is null and reading StateID
                // throws. The outer catch then ends the handler before any request is made.
                ServiceResponse serviceResponse = await App.servicesClient.GetDistributerDetailsByRegionIdEarn(selectedRPM, selectedRegion, selectedState.StateID);
                if (serviceResponse != null)
                {
                    try
                    {
                        if (serviceResponse.StatusCode.Equals(HttpStatusCode.OK))
                        {
                            var responseModel = JsonConvert.DeserializeObject<ListOfDistributor>(serviceResponse.Content);
                            var DistributorList = responseModel.DistributorList;
                            DistributorPicker.ItemsSource = DistributorList;

                            // The saved distributor is matched by DistributorCode. Assigning
                            // SelectedItem changes the picker's selection, so any handler attached
                            // to it in the markup will run.
                            if (!string.IsNullOrEmpty(prefs.Distributor))
                            {
                                foreach (DistributorList item in DistributorPicker.ItemsSource)
                                {
                                    if (item.DistributorCode.Equals(prefs.Distributor))
                                    {
                                        DistributorPicker.SelectedItem = item;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception EX)
                    {

                    }
                }
            }
            catch (Exception ex)
            {

            }
        }
    }
}
