/*
 * Keeps a partly filled registration form between visits and fills its pickers from web service
 * responses. When the page disappears, the form's values are written to SecureStorage under keys
 * that match the property names. LoadUnsubmittedData reads them back once statesListsLoaded
 * reaches 2, because restored location choices need loaded lists to match against. Choosing a
 * country loads states, and choosing a state loads districts. The handlers for state, district,
 * marital status and role store their picks as they change. All handlers share pageModel and
 * servicesClient, and one-shot flags pass restored district and city values to the handlers that
 * load those lists.
 */
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistrationPage : ContentPage
    {
        /// <summary>
        /// Saves the draft when the page goes away. Strings are written only when non-null, so a
        /// field the user never touched does not erase an older stored value. Gender is skipped at
        /// -1. The location ids and both dates are always written through ToString, so an unset
        /// State of -1 is stored as "-1" and later restored as -1. Because the method is async
        /// void, navigation does not wait for these writes.
        /// </summary>
        protected override async void OnDisappearing()
        {
            // A single catch covers every write, so one failing write stops all the writes after
            // it and the error is dropped.
            try
            {
                if (pageModel.FirstName != null)
                {
                    await SecureStorage.SetAsync("FirstName", pageModel.FirstName);
                }
                if (pageModel.LastName != null)
                {
                    await SecureStorage.SetAsync("LastName", pageModel.LastName);
                }
                if (pageModel.MobileNumber != null)
                {
                    await SecureStorage.SetAsync("MobileNumber", pageModel.MobileNumber);
                }
                if (pageModel.FirmName != null)
                {
                    await SecureStorage.SetAsync("FirmName", pageModel.FirmName);
                }
                if (pageModel.EmailID != null)
                {
                    await SecureStorage.SetAsync("EmailID", pageModel.EmailID);
                }
                if (pageModel.Address1 != null)
                {
                    await SecureStorage.SetAsync("Address1", pageModel.Address1);
                }
                if (pageModel.Address2 != null)
                {
                    await SecureStorage.SetAsync("Address2", pageModel.Address2);
                }
                if (pageModel.Address3 != null)
                {
                    await SecureStorage.SetAsync("Address3", pageModel.Address3);
                }
                if (pageModel.Pincode != null)
                {
                    await SecureStorage.SetAsync("Pincode", pageModel.Pincode);
                }
                if (pageModel.SAddress1 != null)
                {
                    await SecureStorage.SetAsync("SAddress1", pageModel.SAddress1);
                }
                if (pageModel.SAddress2 != null)
                {
                    await SecureStorage.SetAsync("SAddress2", pageModel.SAddress2);
                }
                if (pageModel.SAddress3 != null)
                {
                    await SecureStorage.SetAsync("SAddress3", pageModel.SAddress3);
                }
                if (pageModel.SPincode != null)
                {
                    await SecureStorage.SetAsync("SPincode", pageModel.SPincode);
                }
                if (pageModel.SMobile != null)
                {
                    await SecureStorage.SetAsync("SMobile", pageModel.SMobile);
                }
                if (pageModel.SEmailID != null)
                {
                    await SecureStorage.SetAsync("SEmailID", pageModel.SEmailID);
                }
                if (pageModel.PANCard != null)
                {
                    await SecureStorage.SetAsync("PANCard", pageModel.PANCard);
                }
                // -1 marks no gender chosen; any other value is stored as its decimal text, so 2
                // becomes "2".
                if (pageModel.Gender != -1)
                {
                    await SecureStorage.SetAsync("Gender", pageModel.Gender.ToString());
                }

                await SecureStorage.SetAsync("State", pageModel.State.ToString());
                await SecureStorage.SetAsync("District", pageModel.District.ToString());
                await SecureStorage.SetAsync("City", pageModel.City.ToString());

                await SecureStorage.SetAsync("SState", pageModel.SState.ToString());
                await SecureStorage.SetAsync("SDistrict", pageModel.SDistrict.ToString());
                await SecureStorage.SetAsync("SCity", pageModel.SCity.ToString());

                // DateTime.ToString formats in the current culture, and LoadUnsubmittedData parses
                // the text back with Convert.ToDateTime in that same culture.
                await SecureStorage.SetAsync("DateofBirth", pageModel.DateofBirth.ToString());

                await SecureStorage.SetAsync("DateofAnniversary", pageModel.DateofAnniversary.ToString());
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Restores the draft into pageModel, reading each key twice: once to test it for null and
        /// once to take the value. Numeric keys go through Convert.ToInt32, so a stored "3" becomes
        /// 3. A non-numeric value throws, and the shared catch then skips every key after it.
        /// </summary>
        private async Task LoadUnsubmittedData()
        {
            try
            {
                if (await SecureStorage.GetAsync("FirstName") != null)
                {
                    pageModel.FirstName = await SecureStorage.GetAsync("FirstName"); 
                }

                if (await SecureStorage.GetAsync("LastName") != null)
                {
                    pageModel.LastName = await SecureStorage.GetAsync("LastName");
                }
                if (await SecureStorage.GetAsync("MobileNumber") != null)
                {
                    pageModel.MobileNumber = await SecureStorage.GetAsync("MobileNumber");
                }
                if (await SecureStorage.GetAsync("FirmName") != null)
                {
                    pageModel.FirmName = await SecureStorage.GetAsync("FirmName");
                }
                if (await SecureStorage.GetAsync("EmailID") != null)
                {
                    pageModel.EmailID = await SecureStorage.GetAsync("EmailID");
                }
                if (await SecureStorage.GetAsync("Address1") != null)
                {
                    pageModel.Address1 = await SecureStorage.GetAsync("Address1");
                }
                if (await SecureStorage.GetAsync("Address2") != null)
                {
                    pageModel.Address2 = await SecureStorage.GetAsync("Address2");
                }
                if (await SecureStorage.GetAsync("Address3") != null)
                {
                    pageModel.Address3 = await SecureStorage.GetAsync("Address3");
                }
                if (await SecureStorage.GetAsync("Pincode") != null)
                {
                    pageModel.Pincode = await SecureStorage.GetAsync("Pincode");
                }
                if (await SecureStorage.GetAsync("SAddress1") != null)
                {
                    pageModel.SAddress1 = await SecureStorage.GetAsync("SAddress1");
                }
                if (await SecureStorage.GetAsync("SAddress2") != null)
                {
                    pageModel.SAddress2 = await SecureStorage.GetAsync("SAddress2");
                }
                if (await SecureStorage.GetAsync("SAddress3") != null)
                {
                    pageModel.SAddress3 = await SecureStorage.GetAsync("SAddress3");
                }
                if (await SecureStorage.GetAsync("SPincode") != null)
                {
                    pageModel.SPincode = await SecureStorage.GetAsync("SPincode");
                }
                if (await SecureStorage.GetAsync("SMobile") != null)
                {
                    pageModel.SMobile = await SecureStorage.GetAsync("SMobile");
                }
                if (await SecureStorage.GetAsync("SEmailID") != null)
                {
                    pageModel.SEmailID = await SecureStorage.GetAsync("SEmailID");
                }
                if (await SecureStorage.GetAsync("PANCard") != null)
                {
                    pageModel.PANCard = await SecureStorage.GetAsync("PANCard");
                }
                // Role is not written in OnDisappearing; JobRolePicker_SelectedIndexChanged stores
                // it when a role is picked.
                if (await SecureStorage.GetAsync("Role") != null)
                {
                   var Role = await SecureStorage.GetAsync("Role");
                   pageModel.Role = Convert.ToInt32(Role);
                }
                if (await SecureStorage.GetAsync("MaritalStatus") != null)
                {
                    var MaritalStatus = await SecureStorage.GetAsync("MaritalStatus");
                    pageModel.MaritalStatus = Convert.ToInt32(MaritalStatus);
                }
                if (await SecureStorage.GetAsync("Gender") != null)
                {
                    var Gender = await SecureStorage.GetAsync("Gender");
                    pageModel.Gender = Convert.ToInt32(Gender);
                }
                if (await SecureStorage.GetAsync("DateofBirth") != null)
                {                 
                     var doblist = await SecureStorage.GetAsync("DateofBirth");
                     pageModel.DateofBirth = Convert.ToDateTime(doblist);
                }
                if (await SecureStorage.GetAsync("DateofAnniversary") != null)
                {
                    var doalist = await SecureStorage.GetAsync("DateofAnniversary");
                    pageModel.DateofAnniversary = Convert.ToDateTime(doalist);
                }
                // State can be assigned directly because the states lists are already loaded when
                // this method runs.
                if (await SecureStorage.GetAsync("State") != null)
                {
                   var State = await SecureStorage.GetAsync("State");
                   pageModel.State = Convert.ToInt32(State);
                }
                // District, City, SDistrict and SCity are not assigned here, since their lists
                // load only after a state is chosen; only flags are raised.
                // StatesPicker_SelectedIndexChanged reads the District flag once the district list
                // arrives and applies the stored id then.
                if (await SecureStorage.GetAsync("District") != null)
                {
                    IsLoadFromUnsubmittedDataDistrict = true;
                }
                if (await SecureStorage.GetAsync("City") != null)
                {
                    IsLoadFromUnsubmittedDataCity = true;
                }
                if (await SecureStorage.GetAsync("SState") != null)
                {
                    var SState = await SecureStorage.GetAsync("SState");
                    pageModel.SState = Convert.ToInt32(SState);
                }
                if (await SecureStorage.GetAsync("SDistrict") != null)
                {
                    IsLoadFromUnsubmittedDataShopDistrict = true;
                }
                if (await SecureStorage.GetAsync("SCity") != null)
                {
                    IsLoadFromUnsubmittedDataShopCity = true;
                }
                if (await SecureStorage.GetAsync("IdentityType") != null)
                {
                    var IdentityType = await SecureStorage.GetAsync("IdentityType");
                    pageModel.IdentityType = Convert.ToInt32(IdentityType);
                }
            }
            catch (Exception)
            {
               
            }
        }

        /// <summary>
        /// Drives the busy indicator through pageModel.IsRegistrationInProgress. Handlers set it to
        /// true before a service call and to false once the call is handled, and their catch blocks
        /// set it to false as well.
        /// </summary>
        private void ShowHideActivityIndicator(bool IsActivityIndicatorVisible)
        {
            try
            {
                pageModel.IsRegistrationInProgress = IsActivityIndicatorVisible;
            }
            catch (Exception)
            {
              
            }
        }

        /// <summary>
        /// Fetches job roles only while JobRolesList is null, so a successful load is kept for
        /// later calls. A null response, a non-OK status or a failed parse leaves the list null, so
        /// the next call tries again.
        /// </summary>
        private async Task LoadJobRolesAsync()
        {
            try
			{
                if (pageModel.JobRolesList == null)
                {
                    var serviceResponse = await servicesClient.GetJobRolesForRegister();
                    if (serviceResponse != null)
                    {
                        if (serviceResponse.StatusCode.Equals(HttpStatusCode.OK))
                        {
                            pageModel.JobRolesList = JsonConvert.DeserializeObject<List<JobRole>>(serviceResponse.Content);
                            // The picker and pageModel hold the same list instance.
                            JobRolePicker.ItemsSource = pageModel.JobRolesList;
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Replaces FirmnameList on every successful call, with no check for an earlier load; the
        /// list is not handed to a picker here.
        /// </summary>
        private async Task LoadOrganisationAsync()
        {
            try
            {
                var serviceResponse = await servicesClient.GetOnlineOrganizations();
                if (serviceResponse != null)
                {
                    if (serviceResponse.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        pageModel.FirmnameList = JsonConvert.DeserializeObject<List<Organisation>>(serviceResponse.Content);
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Loads countries only while CountryList is null, and narrows both country pickers to the
        /// entries whose IsoCode is "IND".
        /// </summary>
        private async Task LoadCountriesAsync()
        {
            try
            {
                if (pageModel.CountryList == null)
                {
                    var serviceResponse = await servicesClient.GetCountriesAsync();
                    if (serviceResponse != null)
                    {
                        if (serviceResponse.StatusCode.Equals(HttpStatusCode.OK))
                        {
                            // The same response is deserialized twice so that CountryList and
                            // SCountryList are separate lists. If the response holds five
                            // countries with one "IND" entry, each picker gets a one-item source
                            // with that item selected. With no "IND" entry the source is empty and
                            // SelectedItem is null.
                            pageModel.CountryList = JsonConvert.DeserializeObject<List<Country>>(serviceResponse.Content);
                            CountryPicker.ItemsSource = pageModel.CountryList.FindAll(e => e.IsoCode == "IND");
                            // Setting SelectedItem raises CountryPicker_SelectedIndexChanged,
                            // which starts the states load.
                            CountryPicker.SelectedItem = pageModel.CountryList.Find(e => e.IsoCode == "IND");
                            // FindAll returns a new list, so after this line the picker and
                            // CountryList hold different list instances with the same content.
                            pageModel.CountryList = pageModel.CountryList.FindAll(e => e.IsoCode == "IND");

                            pageModel.SCountryList = JsonConvert.DeserializeObject<List<Country>>(serviceResponse.Content);
                            pageModel.SCountryList = pageModel.SCountryList.FindAll(e => e.IsoCode == "IND");
                            SCountryPicker.ItemsSource = pageModel.SCountryList.FindAll(e => e.IsoCode == "IND");
                            SCountryPicker.SelectedItem = pageModel.SCountryList.Find(e => e.IsoCode == "IND");
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// The states request always uses "IND", whatever country the picker has selected. The
        /// selected item is checked only for null. Once this and the shop country's states are in,
        /// the saved draft is restored, since its states need them.
        /// </summary>
        private async void CountryPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                var selectedCountry = (Country)((Picker)sender).SelectedItem;
                if (selectedCountry != null)
                {
                    ShowHideActivityIndicator(true);

                    // Clear empties the list in place. ItemsSource is the same instance as
                    // pageModel.StatesList, so the model's list is emptied too.
                    if (StatesPicker.ItemsSource != null)
                    {
                        StatesPicker.ItemsSource.Clear();
                    }
                    if (DistrictPicker.ItemsSource != null)
                    {
                        DistrictPicker.ItemsSource.Clear();
                    }

                    var serviceResponse = await servicesClient.GetAllStatesByCountryOrRegion("IND", "Country");
                    if (serviceResponse != null)
                    {
                        if (serviceResponse.StatusCode.Equals(HttpStatusCode.OK))
                        {
                            // The two branches read different response shapes. For the MSR role
                            // the body is a bare JSON array of states; otherwise it is an object
                            // whose stateList property holds the array.
                            if (Global.userdata.primaryJobRoleDescription == AppConstants.UserRole.MSR)
                            {
                            var statesList = JsonConvert.DeserializeObject<List<State>>(serviceResponse.Content);
                            pageModel.StatesList = statesList;
                            // A copy keeps SStatesList apart from StatesList, so clearing one
                            // picker's source in place leaves the other intact.
                            pageModel.SStatesList = new List<State>(statesList);
                            StatesPicker.ItemsSource = pageModel.StatesList;
                            SStatesPicker.ItemsSource = pageModel.SStatesList;
                            // The SStates picker is set to whatever the main states picker
                            // currently shows.
                            SStatesPicker.SelectedItem = StatesPicker.SelectedItem;
                            }
                            else
                            {
                                var stateListContent = JsonConvert.DeserializeObject<dynamic>(serviceResponse.Content);
                                pageModel.StatesList = ((JArray)stateListContent.stateList).ToObject<List<State>>();
                                pageModel.SStatesList = ((JArray)stateListContent.stateList).ToObject<List<State>>();
                                StatesPicker.ItemsSource = pageModel.StatesList;
                                SStatesPicker.ItemsSource = pageModel.SStatesList;
                                SStatesPicker.SelectedItem = StatesPicker.SelectedItem;
                            }
                        }
                    }
                    ShowHideActivityIndicator(false);
                    pageModel.CountryValidityMessage = string.Empty;
                    // statesListsLoaded is shared, and LoadUnsubmittedData runs only on the call
                    // that brings it to exactly 2, so the draft is restored once. The counter
                    // rises even when the states response was null or not OK, but not when an
                    // exception reached the catch. Example: the first raise makes 1, the next
                    // makes 2 and restores the draft, and a later change makes 3 without
                    // restoring.
                    if (++statesListsLoaded == 2)
                        await LoadUnsubmittedData();
                }
            }
            catch (Exception)
            {
                // Only the indicator is reset here; the counter keeps its value.
                ShowHideActivityIndicator(false);
            }
        }

        /// <summary>
        /// Loads the districts of the chosen state and applies the stored district once after a
        /// draft reload.
        /// </summary>
        private async void StatesPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                var selectedState = (State)((Picker)sender).SelectedItem;
                if (selectedState != null)
                {
                    ShowHideActivityIndicator(true);
                    // District is reset to -1 only when a district list already exists. City text
                    // is cleared in every case, since the old city belonged to the previous state.
                    if (DistrictPicker.ItemsSource != null)
                    {
                        DistrictPicker.ItemsSource.Clear();
                        pageModel.District = -1;
                    }
                    City.Text = "";
                    // -1 means no state chosen and is not stored.
                    if (pageModel.State != -1)
                    {
                        await SecureStorage.SetAsync("State", pageModel.State.ToString());
                    }
                    var serviceResponse = await servicesClient.GetAllDistrictByState(selectedState.StateID);
                    if (serviceResponse != null)
                    {
                        if (serviceResponse.StatusCode.Equals(HttpStatusCode.OK))
                        {                          
                            // The district response is an object whose districtList property holds
                            // the array.
                            var districtListContent = JsonConvert.DeserializeObject<dynamic>(serviceResponse.Content);
                            pageModel.DistrictList = ((JArray)districtListContent.districtList).ToObject<List<District>>();
                            DistrictPicker.ItemsSource = pageModel.DistrictList;                                                      
                            // The stored district is applied only while
                            // IsLoadFromUnsubmittedDataDistrict is set, and the flag is cleared at
                            // once. A later state change by the user therefore starts with no
                            // district rather than the old draft value. Example: a stored
                            // "District" of "12" with the flag set gives District 12 once.
                            if (await SecureStorage.GetAsync("District") != null)
                            {
                                var District = await SecureStorage.GetAsync("District");
                                if (IsLoadFromUnsubmittedDataDistrict)
                                {
                                    pageModel.District = Convert.ToInt32(District);
                                    IsLoadFromUnsubmittedDataDistrict = false;
                                }
                            }
                        }
                    }
                    ShowHideActivityIndicator(false);
                    pageModel.StateValidityMessage = string.Empty;
                }
            }
            catch (Exception)
            {
                ShowHideActivityIndicator(false);
            }
        }

        /// <summary>
        /// Stores the chosen district id unless it is -1. The local named selectedState holds a
        /// District and is only checked for null.
        /// </summary>
        private async void DistrictPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                var selectedState = (District)((Picker)sender).SelectedItem;
                if (selectedState != null)
                {
                    ShowHideActivityIndicator(true);
                    if (pageModel.District != -1)
                    {
                        await SecureStorage.SetAsync("District", pageModel.District.ToString());
                    }
                    ShowHideActivityIndicator(false);
                    pageModel.DistrictValidityMessage = string.Empty;
                }
            }
            catch (Exception)
            {
                ShowHideActivityIndicator(false);
            }
        }       

        /// <summary>
        /// Stores the marital status unless it is -1. The anniversary date is shown only when the
        /// selected item's text is exactly "Married"; any other item hides and disables it, and a
        /// null item leaves it unchanged.
        /// </summary>
        private async void MaritalStatusPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (pageModel.MaritalStatus != -1)
            {
                await SecureStorage.SetAsync("MaritalStatus", pageModel.MaritalStatus.ToString());
            }
            var MaritalStatusPickerr = ((Picker)sender);
            if (MaritalStatusPickerr.SelectedItem != null)
            {
                if (MaritalStatusPickerr.SelectedItem.ToString() == "Married")
                {
                    DOAEntry.IsEnabled = true;
                    DOALayout.IsVisible = true;
                }
                else
                {
                    DOAEntry.IsEnabled = false;
                    DOALayout.IsVisible = false;
                }
            }
        }

        /// <summary>
        /// Each tap handler focuses its picker, so tapping the area around a picker opens it.
        /// </summary>
        private void CountryPickerTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            CountryPicker.Focus();
        }

        private void StatesPickerTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            StatesPicker.Focus();
        }

        private void DistrictPickerTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            DistrictPicker.Focus();
        }

        /// <summary>
        /// City receives focus only after a district is chosen; while District is -1 the tap does
        /// nothing.
        /// </summary>
        private void CityPickerTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if(pageModel.District != -1)
            {
                City.Focus();
            }                      
        }

        private void GenderPickerTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            GenderPicker.Focus();
        }

        private void MaritalStatusTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            MaritalStatusPicker.Focus();
        }

        private void FirmnamePickerTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
        }
       
        /// <summary>
        /// Shows FirmNameInfo, stores the role unless it is -1, and fills FirmName only while it is
        /// still empty.
        /// </summary>
        private async void JobRolePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            FirmNameInfo.IsVisible = true;
            pageModel.RoleValidityMessage = string.Empty;
            if (pageModel.Role != -1)
            {
                await SecureStorage.SetAsync("Role", pageModel.Role.ToString());
            }
            if (string.IsNullOrEmpty(pageModel.FirmName))
            {
                // FirmName is built only when all three parts are present. Each part is trimmed
                // and they are joined with no separator, so " Ab ", "Cd" and "0123456789" give
                // "AbCd0123456789".
                if (!string.IsNullOrEmpty(pageModel.FirstName) && !string.IsNullOrEmpty(pageModel.LastName) && !string.IsNullOrEmpty(pageModel.MobileNumber))
                {
                   pageModel.FirmName = Convert.ToString(pageModel.FirstName.Trim()) + Convert.ToString(pageModel.LastName.Trim()) + Convert.ToString(pageModel.MobileNumber.Trim());
                   ShopNamevalueLabel.Text = pageModel.FirmName;
                }
            }
        }

        /// <summary>
        /// Typing in a field clears its validity message at once.
        /// </summary>
        private void FirstNameEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            pageModel.FirstNameValidityMessage = string.Empty;
        }

        private void LastNameEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            pageModel.LastNameValidityMessage = string.Empty;
        }
        
        /// <summary>
        /// Clears the message on each change and checks uniqueness only when the text is exactly 10
        /// characters; other lengths send no request.
        /// </summary>
        private async void MobileNumberEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            pageModel.MobileNumberValidityMessage = string.Empty;
            if (MobileNumberEntry.Text != null && MobileNumberEntry.Text.Length == 10)
            {
                var serviceResponse = await servicesClient.CheckUniqueMobileNumberAsync(MobileNumberEntry.Text);
                if (serviceResponse != null)
                {
                    // BadRequest is read as the number being registered already; any other status
                    // leaves the message empty.
                    if (serviceResponse.StatusCode == HttpStatusCode.BadRequest)
                    {
                        pageModel.MobileNumberValidityMessage = "Mobile number is already exists.";
                    }
                }
                else
                {
                    // A null response is treated as no connection, and the alert is shown through
                    // Device.BeginInvokeOnMainThread.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DisplayAlert(AppStrings.General.NotConnectedAlertTitle,
                            AppStrings.General.NotConnectedAlertText,
                            AppStrings.General.NotConnectedAlertButtonText);
                    });
                }
            }
        }

        private void Address1Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            pageModel.Address1ValidityMessage = string.Empty;
        }

        private void Address2Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            pageModel.Address2ValidityMessage = string.Empty;
        }

        private void EmailIDEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            pageModel.EmailIDValidityMessage = string.Empty;
        }
    }
}
