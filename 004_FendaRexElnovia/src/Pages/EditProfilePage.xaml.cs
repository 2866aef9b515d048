/*
 * Loads the signed-in user's profile into an edit form and reacts to the user's edits. LoadAsync
 * fills the name and contact fields from Global.userdata, then calls servicesClient for countries,
 * languages, user details and, for some roles, the profile picture. Selecting the stored country
 * starts a cascade: each location picker's SelectedIndexChanged handler fetches the next level and
 * selects the match held in the page fields userState, userDistrict or userCity. Other handlers
 * upload a new or removed profile photo straight away, read PAN or GST proof files into byte
 * arrays kept on the page, and show the anniversary date for married users. The network handlers
 * catch every exception and hide the activity indicator instead of letting it spread.
 */
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.Helpers;
using FendaRex.Elnovia.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Plugin.LatestVersion;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Multilingual;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    public partial class EditProfilePage : ContentPage
    {
        #region OTHER METHODS

        /// <summary>
        /// Runs when a country is chosen, including when LoadAsync selects the stored country. The
        /// state list is fetched by IsoCode with the "Country" kind and read from the stateList
        /// array of the JSON reply. It is then cut down to states whose StateName equals userState,
        /// and selecting that match raises StatesPicker_SelectedIndexChanged in turn.
        /// </summary>
        private async void CountryPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {

                Picker picker = (Picker)sender;
                Country selectedCountry = (Country)picker.SelectedItem;

                 
                // SelectedItem is null when the selection is cleared, for example after
                // ItemsSource is replaced, and the null check then skips any fetch.
                if (selectedCountry != null)
                {
                    ShowHideActivityIndicator(true);
                    // The three lower levels are emptied before the call, so no state, district or
                    // city from the previous country stays listed, even if the call fails.
                    StatesPicker.ItemsSource?.Clear();
                    DistrictPicker.ItemsSource?.Clear();
                    CityPicker.ItemsSource?.Clear();
                    ServiceResponse stateResponse = await servicesClient.GetAllStatesByCountryOrRegion(selectedCountry.IsoCode, "Country");

                    if (stateResponse != null)
                    {
                        if (stateResponse.StatusCode.Equals(HttpStatusCode.OK))
                        {
                            // The reply is read as dynamic JSON. If stateList is missing, the cast
                            // yields null, ToObject throws, and the catch below hides the
                            // indicator.
                            var json = JsonConvert.DeserializeObject<dynamic>(stateResponse.Content);
                            List<State> Items = ((JArray)json.stateList).ToObject<List<State>>();
                            if (userState != string.Empty)
                            {
                                // Example: if the reply lists states A, B and C and userState is
                                // "B", the picker is given the one-item list [B] and B is
                                // selected. If userState is empty, StatesPicker keeps its cleared
                                // list.
                                StatesPicker.ItemsSource = Items.FindAll(sse => sse.StateName == userState);
                                StatesPicker.SelectedItem = Items.Find(cs => cs.StateName == userState);
                            }
                        }
                    }
                    // Reached on both OK and non-OK replies. The null-selection path never shows
                    // the indicator, so it needs no hiding.
                    ShowHideActivityIndicator(false);
                }
            }
            catch (Exception)
            {
                ShowHideActivityIndicator(false);
            }
        }

        /// <summary>
        /// Same pattern one level down. Districts are fetched by StateID, read from districtList
        /// and matched by DistrictName against userDistrict. Both the district and city lists are
        /// cleared first.
        /// </summary>
        private async void StatesPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {

                Picker picker = (Picker)sender;
                State selectedState = (State)picker.SelectedItem;

                if (selectedState != null)
                {
                    ShowHideActivityIndicator(true);
                    DistrictPicker.ItemsSource?.Clear();
                    CityPicker.ItemsSource?.Clear();
                    ServiceResponse stateResponse = await servicesClient.GetAllDistrictByState(selectedState.StateID);

                    if (stateResponse != null)
                    {
                        if (stateResponse.StatusCode.Equals(HttpStatusCode.OK))
                        {
                            var json = JsonConvert.DeserializeObject<dynamic>(stateResponse.Content);
                            List<District> Items = ((JArray)json.districtList).ToObject<List<District>>();
                            if (userDistrict != string.Empty)
                            {
                                DistrictPicker.ItemsSource = Items.FindAll(sse => sse.DistrictName == userDistrict);
                                DistrictPicker.SelectedItem = Items.Find(ds => ds.DistrictName == userDistrict);
                            }
                        }
                    }
                    ShowHideActivityIndicator(false);
                }
            }
            catch (Exception)
            {
                ShowHideActivityIndicator(false);
            }


        }

        /// <summary>
        /// Last level of the cascade. Only CityPicker is cleared, cities are fetched by DistrictID
        /// and read from cityList, and the match is made on CityID instead of on a name.
        /// </summary>
        private async void DistrictPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                Picker picker = (Picker)sender;
                District selectedDistrict = (District)picker.SelectedItem;

                if (selectedDistrict != null)
                {
                    ShowHideActivityIndicator(true);
                    CityPicker.ItemsSource?.Clear();
                    ServiceResponse cityResponse = await servicesClient.GetAllCitiesByDistrict(selectedDistrict.DistrictID);

                    if (cityResponse != null)
                    {
                        if (cityResponse.StatusCode.Equals(HttpStatusCode.OK))
                        {
                            var json = JsonConvert.DeserializeObject<dynamic>(cityResponse.Content);
                            List<City> Items = ((JArray)json.cityList).ToObject<List<City>>();
                            // Cities are compared by CityID against userCity, which LoadAsync
                            // fills from OrgCityId. userCity is set to "" rather than null when
                            // empty, so this branch also runs with "" and finds no city.
                            if (userCity != null)
                            {
                                CityPicker.ItemsSource = Items.FindAll(sse => sse.CityID == userCity);
                                CityPicker.SelectedItem = Items.Find(cs => cs.CityID == userCity);
                            }
                        }
                    }
                    ShowHideActivityIndicator(false);
                }
            }
            catch (Exception)
            {
                ShowHideActivityIndicator(false);
            }



        }

        /// <summary>
        /// Compares the selected text with the exact string "Married"; any other value disables and
        /// hides the anniversary date. LoadAsync sets MaritalStatusPicker.SelectedItem before it
        /// parses the anniversary date, so a stored anniversary date later sets DOALayout visible
        /// again whatever status was loaded.
        /// </summary>
        private void MaritalStatusPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            string selectedItem = ((sender as Picker).SelectedItem).ToString();

            if (selectedItem == "Married")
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

        /// <summary>
        /// Uploads at once, with no separate save step, sending participant.UserId and bearerToken.
        /// participant must be set by LoadAsync first; otherwise the upload throws and the outer
        /// catch shows the failure alert.
        /// </summary>
        private async void AddProfilePicButton_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The flag starts false for each tap. It becomes true only for Remove, or once a
                // photo is taken or picked. Cancel, or an
                // empty action, leaves the photo null and the flag false, so nothing is sent.
                isProfilePictureUpdated = false;
                var status = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Camera);
                // Camera permission is checked first. If it is not granted it is requested, and
                // any answer other than Granted ends the tap with an alert and no change.
                if (status != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    var result = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Camera);
                    if (result[Plugin.Permissions.Abstractions.Permission.Camera] != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        await DisplayAlert("Permissions Denied", "Unable to take photos.", "OK");
                        return;
                    }
                }

                var status1 = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Storage);
                if (status1 != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    // When storage is not granted, the app settings screen is opened and the
                    // permission is also requested. Any result other than Granted ends the tap.
                    Plugin.Permissions.CrossPermissions.Current.OpenAppSettings();

                    var result1 = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Storage);
                    if (result1[Plugin.Permissions.Abstractions.Permission.Storage] != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        await DisplayAlert("Permissions Denied", "Unable to store photos.", "OK");
                        return;
                    }
                }

                // All three capabilities are required together, so a device without a usable
                // camera cannot reach the library option either.
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported || !CrossMedia.Current.IsPickPhotoSupported)
                {
                    await DisplayAlert("No Camera", "No camera avaialble.", "OK");
                    return;
                }

                // The returned text is the label of the chosen button, or "Cancel". The branches
                // below compare against these exact labels, so renaming a button means changing
                // its comparison too.
                string action = await DisplayActionSheet("Add/Update Profile Picture", "Cancel", null, "Take Photo", "Choose from Library", "Remove Profile Picture");
                MediaFile photo = null;
                if (action == "Take Photo")
                {
                    // Taking and picking use the same size and quality, so both sources produce
                    // similarly small byte arrays for the upload.
                    MediaFile takePhoto = await CrossMedia.Current.TakePhotoAsync(
                    new StoreCameraMediaOptions
                    {
                        PhotoSize = PhotoSize.Small,
                        CompressionQuality = 75
                    });
                    photo = takePhoto;
                }
                else if (action == "Choose from Library")
                {
                    MediaFile pickPhoto = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions()
                    {
                        PhotoSize = PhotoSize.Small,
                        CompressionQuality = 75
                    });
                    photo = pickPhoto;
                }
                else if (action == "Remove Profile Picture")
                {
                    photo = null;
                    isProfilePictureUpdated = true;
                }



                if (photo != null)
                {
                    isProfilePictureUpdated = true;
                    // The stream factory reads imgByteData when the image loads, not at this line.
                    // Each load gets a fresh MemoryStream over the bytes copied below, not a
                    // stream owned by the MediaFile.
                    ProfilePicImage.Source = ImageSource.FromStream(() =>
                    {
                        isProfilePictureUpdated = true;
                        return new MemoryStream(imgByteData);
                    });
                    ProfilePicImage.Aspect = Aspect.AspectFill;
                    if (isProfilePictureUpdated)
                    {
                        try
                        {
                            ShowHideActivityIndicator(true);
                            MemoryStream memoryStream2 = new MemoryStream();
                            // The photo is copied to a byte array before Dispose, because the
                            // upload and the image need the bytes after the MediaFile is released.
                            photo.GetStream().CopyTo(memoryStream2);
                            imgByteData = memoryStream2.ToArray();

                            photo.Dispose();
                            // Only an OK reply counts as success and returns early. A null or
                            // non-OK reply falls through to the failure alert, while
                            // ProfilePicImage already shows the new photo.
                            ServiceResponse serviceResponse = await App.servicesClient.UpdateProfilePictureAsync(participant.UserId, imgByteData, bearerToken);
                            ShowHideActivityIndicator(false);
                            if (serviceResponse != null)
                            {
                                if (serviceResponse.StatusCode.Equals(HttpStatusCode.OK))
                                {
                                    await DisplayAlert("Success", "Profile Picture Updated successfully", "OK");
                                    return;
                                }
                            }
                            await DisplayAlert("Failure", "Profile Picture updation failed", "OK");
                        }
                        catch (Exception)
                        {
                            ShowHideActivityIndicator(false);
                            await DisplayAlert("Failure", "Profile Picture updation failed", "OK");
                        }
                    }
                }
                else if (photo == null && isProfilePictureUpdated == true)
                {
                    // Remove path: null bytes are sent as the picture. The default image replaces
                    // the current one only after an OK reply, so a failed removal leaves the old
                    // picture on screen.
                    ShowHideActivityIndicator(true);
                    ServiceResponse response = await App.servicesClient.UpdateProfilePictureAsync(participant.UserId, null, bearerToken);
                    ShowHideActivityIndicator(false);
                    if (response != null)
                    {
                        if (response.StatusCode.Equals(HttpStatusCode.OK))
                        {
                            ProfilePicImage.Source = ImageSource.FromFile("default_profile.png");
                            await DisplayAlert("Success", "Profile Picture Updated successfully", "OK");
                            return;
                        }
                    }
                    await DisplayAlert("Failure", "Profile Picture updation failed", "OK");
                }
            }
            catch (Exception)
            {
                ShowHideActivityIndicator(false);
                await DisplayAlert("Failure", "Profile Picture updation failed", "OK");
            }
        }

        private void PreferredLang2Picker_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void PreferredLang3Picker_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Each tap handler below gives focus to its control. On a Picker this opens the selection
        /// list, so a tap on the element carrying the gesture recognizer works like a tap on the
        /// control.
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

        private void CityPickerTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            CityPicker.Focus();
        }

        private void GenderPickerTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            GenderPicker.Focus();
        }

        private void MaritalStatusPickerTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            MaritalStatusPicker.Focus();
        }

        private void PreferredLang2PickerTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            PreferredLang2Picker.Focus();
        }

        private void PreferredLang3PickerTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            PreferredLang3Picker.Focus();
        }

        private void PincodeTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            PincodeEntry.Focus();
        }

        /// <summary>
        /// The gesture's parameter picks the target document: "PAN" fills the PAN fields, "GST" the
        /// GST fields. Nothing is uploaded here; the bytes and the uploaded flags stay on the page
        /// for later use.
        /// </summary>
        private async void UploadDocProof_Tapped(object sender, EventArgs e)
        {
            try
            {
                var tapGestureRecognizer = (TappedEventArgs)e;
                var DocumentType = (tapGestureRecognizer.Parameter).ToString();

                var status1 = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Storage);
                if (status1 != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    Plugin.Permissions.CrossPermissions.Current.OpenAppSettings();

                    var result1 = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Storage);
                    if (result1[Plugin.Permissions.Abstractions.Permission.Storage] != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        await DisplayAlert("Permissions Denied", "Unable to store files.", "OK");
                        return;
                    }
                }

                FileData fileData = await CrossFilePicker.Current.PickFile();
                if (fileData != null)
                {
                    // The check uses the end of the name with no dot and ignores case. So
                    // "scan.PDF" and "photo.png" pass, while "photo.jpeg" fails because it ends in
                    // "peg".
                    if ((fileData.FileName.EndsWith("jpg", StringComparison.OrdinalIgnoreCase) || fileData.FileName.EndsWith("png", StringComparison.OrdinalIgnoreCase) || (fileData.FileName.EndsWith("pdf", StringComparison.OrdinalIgnoreCase))))
                    {
                        MemoryStream memoryStream2 = new MemoryStream();
                        // The whole file is read into memory before the type branch, so both
                        // branches take their bytes from the same stream. With any other parameter
                        // the bytes are simply dropped.
                        fileData.GetStream().CopyTo(memoryStream2);
                        if (DocumentType == "PAN")
                        {
                            PANProofValidityLabel.Text = "";
                            PANCardProofEntry.Text = fileData.FileName;
                            panByteData = memoryStream2.ToArray();
                            isPANProofUploaded = true;
                        }
                        else if (DocumentType == "GST")
                        {
                            GSTProofValidityLabel.Text = "";
                            GSTProofEntry.Text = fileData.FileName;
                            gstByteData = memoryStream2.ToArray();
                            isGSTProofUploaded = true;
                        }
                        // Disposed only after ToArray has copied the bytes, so the stored array
                        // does not depend on the picker's stream.
                        fileData.Dispose();
                    }
                    else
                    {
                        // For a rejected file, any parameter other than "PAN" writes its message
                        // to the GST label.
                        if (DocumentType == "PAN")
                        {
                            PANProofValidityLabel.Text = "PAN CARD proof can be either a pdf file or jpg image";
                        }
                        else
                        {
                            GSTProofValidityLabel.Text = "GST proof can be either a pdf file or jpg image";
                        }
                    }
                }
            }
            catch (Exception)
            {
                //Do nothing.
            }
        }
        /// <summary>
        /// Returns MIME types on Android, a uniform type identifier on iOS, and null on any other
        /// platform. The two checks are independent, and at most one of them can match.
        /// </summary>
        private string[] GetFileTypes()
        {
            try
            {
                string[] allowFileTypes = null;
                if (Device.RuntimePlatform == "Android")
                {
                    allowFileTypes = new string[] { "image/png", "image/jpeg" };
                }
                if (Device.RuntimePlatform == "iOS")
                {
                    allowFileTypes = new string[] { "public.image" };
                }
                return allowFileTypes;
            }
            catch (Exception)
            {
                //do nothing.
            }
            return null;
        }
        /// <summary>
        /// Fills the form in a fixed order: header fields, countries, languages, user details, then
        /// the picture. Countries and languages must exist before the user details, because the
        /// detail step filters CountryPicker.ItemsSource and walks
        /// languageResponse.platformLanguages. Inside the detail step, the first line that throws
        /// ends it, and the fields after that line stay unset.
        /// </summary>
        public async Task LoadAsync()
        {
            try
            {
                //Setting User Name                
                UserNameValueLabel.Text = Global.userdata.username == null ? "" : Global.userdata.username;
                FirstNameEntry.Text = Global.userdata.firstName == null ? "" : Global.userdata.firstName;
                LastNameEntry.Text = Global.userdata.lastName == null ? "" : Global.userdata.lastName;
                // The firm name comes from the primary organisation's name, and is empty when the
                // user has no primary organisation.
                FirmNameEntry.Text = Global.userdata.primaryOrganisation == null ? "" : Global.userdata.primaryOrganisation.name;
                EmailIdEntry.Text = Global.userdata.email == null ? "" : Global.userdata.email;
                MobileNumberEntry.Text = Global.userdata.mobileNumber == null ? "" : Global.userdata.mobileNumber;
                RoleEntry.Text = Global.userdata.primaryJobRoleDescription == null ? "" : Global.userdata.primaryJobRoleDescription;


                // Shown for the whole load. The cascade handlers started by selecting the country
                // show and hide it on their own, so it may disappear before LoadAsync finishes.
                ShowHideActivityIndicator(true);
                // Countries must be loaded before the user details, because the code below casts
                // CountryPicker.ItemsSource to List<Country> and filters it.
                await LoadCountriesAsync();

                ServiceResponse languageResponseCall = await servicesClient.GetLanguagesAsync();
                if (languageResponseCall.StatusCode.Equals(HttpStatusCode.OK))
                {
                    languageResponse = JsonConvert.DeserializeObject<LanguageResponse>(languageResponseCall.Content);
                    PreferredLang2Picker.ItemsSource = languageResponse.platformLanguages;
                    PreferredLang3Picker.ItemsSource = languageResponse.platformLanguages;
                }




                ServiceResponse userdetailsResponse = await servicesClient.GetUserDetailsByIDAsync();
                if (userdetailsResponse != null)
                {
                    if (userdetailsResponse.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        var userdetail = JsonConvert.DeserializeObject<ParticipantApiResponse>(userdetailsResponse.Content);
                        try
                        {
                            participant = userdetail.ParticipantDetail;
                            // Missing values become empty strings rather than null. The cascade
                            // handlers test against string.Empty to decide whether to filter at
                            // all.
                            userCountry = !string.IsNullOrEmpty(participant.OrgCountry) ? participant.OrgCountry : "";
                            userState = !string.IsNullOrEmpty(participant.OrgState) ? participant.OrgState : "";
                            userDistrict = !string.IsNullOrEmpty(participant.OrgDistrict) ? participant.OrgDistrict : "";
                            PincodeEntry.Text = !string.IsNullOrEmpty(participant.OrgPincode) ? participant.OrgPincode : "";
                            userCity = !string.IsNullOrEmpty(participant.OrgCityId) ? participant.OrgCityId : "";
                            Address1Entry.Text = participant.OrgAddress1;
                            Address2Entry.Text = participant.OrgAddress2;
                            Address3Entry.Text = participant.OrgAddress3;
                            PANCardEntry.Text = participant.PanNo;
                            PANCardProofEntry.Text = participant.PanProof;
                            TelephoneValueLabel.Text = participant.OrgMobile;
                            
                            // The PAN proof icon is enabled only when no proof file name is stored
                            // for the user.
                            if (string.IsNullOrEmpty(participant.PanProof))
                            {
                                PANProofIcon.IsEnabled = true;
                            }
                            else
                            {
                                PANProofIcon.IsEnabled = false;
                            }
                            GSTNoEntry.Text = participant.OrgGST;
                            GenderPicker.SelectedItem = participant.Gender;
                            MaritalStatusPicker.SelectedItem = participant.MaritalStatus;
                            // The full country list is replaced by the one-item list of the stored
                            // country, and selecting it starts the state, district and city
                            // cascade. If no IsoCode matches, the list is empty, Find returns null
                            // and no cascade starts.
                            if (userCountry != string.Empty)
                            {
                                CountryPicker.ItemsSource = ((List<Country>)CountryPicker.ItemsSource).FindAll(sse => sse.IsoCode == userCountry);
                                CountryPicker.SelectedItem = ((List<Country>)CountryPicker.ItemsSource).Find(e => e.IsoCode == userCountry);
                            }

                            // Languages are matched by languageName. Both pickers are checked on
                            // every pass, so if two entries shared a name, the later one would be
                            // selected.
                            foreach (Platformlanguage platformlanguage in languageResponse.platformLanguages)
                            {
                                if (!string.IsNullOrEmpty(participant.PreferredLanguage2) && participant.PreferredLanguage2.Equals(platformlanguage.languageName))
                                {
                                    PreferredLang2Picker.SelectedItem = platformlanguage;
                                }
                                if (!string.IsNullOrEmpty(participant.PreferredLanguage3) && participant.PreferredLanguage3.Equals(platformlanguage.languageName))
                                {
                                    PreferredLang3Picker.SelectedItem = platformlanguage;
                                }
                            }

                            // Parsed with the en-GB culture, so numeric dates read day before
                            // month. A null or unparsable value sets the picker to today.
                            if (DateTime.TryParse(participant.DateofBirth, new CultureInfo("en-GB"), DateTimeStyles.AssumeLocal, out DateTime dateofBirth))
                            {
                                DOBEntry.Date = dateofBirth;
                            }
                            else
                            {
                                DOBEntry.Date = System.DateTime.Today;
                            }

                            // Only a date that parses makes DOALayout visible. Otherwise the entry
                            // shows today and visibility stays as the marital status handler left
                            // it.
                            if (DateTime.TryParse(participant.DateofAnniversary, new CultureInfo("en-GB"), DateTimeStyles.AssumeLocal, out DateTime dateofAnniversary))
                            {
                                DOAEntry.Date = dateofAnniversary;
                                DOALayout.IsVisible = true;
                            }
                            else
                            {
                                DOAEntry.Date = System.DateTime.Today;
                            }
                        }
                        catch (Exception)
                        {
                            //Do nothing.
                        }
                    }
                }

                // The picture is fetched only when the role description equals the Retailer or
                // Mechanic constant. Other roles keep whatever ProfilePicImage already shows.
                if (Global.userdata.primaryJobRoleDescription == AppConstants.UserRole.Retailer || Global.userdata.primaryJobRoleDescription == AppConstants.UserRole.Mechanic)
                {
                    ServiceResponse userpictureResponse = await servicesClient.GetProfilePictureAsync();
                    if (userpictureResponse != null)
                    {
                        if (userpictureResponse.StatusCode == System.Net.HttpStatusCode.OK)
                        {
                            try
                            {
                                ProfilePictureApiResponse profilePictureApiResponse = JsonConvert.DeserializeObject<ProfilePictureApiResponse>(userpictureResponse.Content);
                                if (profilePictureApiResponse != null)
                                {
                                    string imgData = profilePictureApiResponse.ProfilePicturePath;
                                    if (!string.IsNullOrEmpty(profilePictureApiResponse.ProfilePicturePath))
                                    {
                                        // Strips a data-URI prefix. In
                                        // "data:image/png;base64,AAAA", "base64," starts at index
                                        // 15, so Substring(22) keeps "AAAA". Without that marker
                                        // IndexOf returns -1 and Substring(6) drops just the first
                                        // six characters.
                                        int index = imgData.IndexOf("base64,");
                                        imgData = imgData.Substring(index + 7);
                                        if (!string.IsNullOrEmpty(imgData))
                                        {
                                            // Malformed base64 makes FromBase64String throw. The
                                            // catch leaves the current image in place.
                                            byte[] Base64Stream = Convert.FromBase64String(imgData);
                                            ProfilePicImage.Source = ImageSource.FromStream(() => new MemoryStream(Base64Stream));
                                        }
                                        else
                                        {
                                            ProfilePicImage.Source = ImageSource.FromFile("default_profile.png");
                                        }
                                    }
                                    else
                                    {
                                        ProfilePicImage.Source = ImageSource.FromFile("default_profile.png");
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                ////Do nothing.
                            }
                        }
                    }
                }


                // Hidden only after every awaited call above has finished, or by the outer catch
                // if the language call or anything outside the inner try blocks throws.
                ShowHideActivityIndicator(false);


            }
            catch (Exception)
            {
                ShowHideActivityIndicator(false);
            }
        }

        /// <summary>
        /// Unlike the state, district and city replies, the country reply is read as a top-level
        /// JSON array. On a failed or non-OK call, errors are swallowed and CountryPicker keeps its
        /// previous items.
        /// </summary>
        private async Task LoadCountriesAsync()
        {
            try
            {
                ServiceResponse countryResponse = await servicesClient.GetCountriesAsync();
                if (countryResponse != null)
                {
                    if (countryResponse.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        List<Country> Items = JsonConvert.DeserializeObject<List<Country>>(countryResponse.Content);
                        CountryPicker.ItemsSource = Items;
                    }
                }
            }
            catch (Exception)
            {
                //Do nothing.
            }
        }


        #endregion
    }
}
