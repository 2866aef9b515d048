/*
 * Handles the identity-proof, profile-picture and shop-address sections of the registration page,
 * reading and writing the shared pageModel. Most text and picker handlers only clear the matching
 * validity message on the page model so an old error disappears once the user edits. The photo
 * handlers check camera and storage permission, offer "Take Photo" or "Choose from Library", and
 * copy the picked image bytes into the page model. Picking a shop country loads the state list, a
 * shop state loads its districts and can restore a saved district index, and the "same as user
 * details" checkbox copies the user's address into the shop fields. Selected indices are saved in
 * SecureStorage under fixed keys so unsubmitted data can be restored later.
 */
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.Networking;
using FendaRex.Elnovia.PageModels;
using FendaRex.Elnovia.Util;
using FreshMvvm;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    public partial class RegistrationPage : ContentPage
    {
        /// <summary>
        /// Set in OnBindingContextChanged; every handler below dereferences it without a null
        /// check, so a handler that fires while the binding context is not a RegistrationPageModel
        /// throws.
        /// </summary>
        public RegistrationPageModel pageModel;
        /// <summary>
        /// Page-level client used for the state and district lookups; the email uniqueness check
        /// goes through App.servicesClient instead.
        /// </summary>
        private ServicesClient servicesClient = new ServicesClient();
        /// <summary>
        /// Tracks the custom checkbox image's state; it is flipped on each tap and forced back to
        /// false when validation of the user details fails.
        /// </summary>
        private bool CheckBoxClickedStatus;
        private bool IsLoadFromUnsubmittedDataCity, IsLoadFromUnsubmittedDataDistrict, IsLoadFromUnsubmittedDataShopCity, IsLoadFromUnsubmittedDataShopDistrict;
        /// <summary>
        /// Counted up by the shop country handler; LoadUnsubmittedData runs only when that
        /// increment makes the count exactly 2.
        /// </summary>
        private int statesListsLoaded;

        /// <summary>
        /// The page model is taken before the controls get the new context, so the handlers that
        /// the first binding values raise already find it.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            pageModel = BindingContext as RegistrationPageModel;
            base.OnBindingContextChanged();
        }

        #region Events
        /// <summary>
        /// The proof icon is enabled once the entry holds any non-whitespace text; this handler
        /// never disables it again when the text is cleared.
        /// </summary>
        private void PANCardEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            pageModel.PANCardValidityMessage = string.Empty;
            if (this.PANCardEntry.Text != null && this.PANCardEntry.Text.Trim().Length > 0)
                PANProofIcon.IsEnabled = true;
        }
        private async void UploadPANCardProof_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The document type comes from the tap gesture's parameter; a null parameter
                // throws here and the empty catch ends the handler silently.
                var eventArgs = (TappedEventArgs)e;
                string DocumentType = eventArgs.Parameter.ToString();
                // Camera permission is checked first and requested only if missing; a denial shows
                // an alert and stops before any picker appears.
                if (await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera) != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    if ((await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera))[Permission.Camera] != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        await DisplayAlert("Permissions Denied", "Unable to take photos.", "OK");
                        return;
                    }
                }
                if (await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage) != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    // App settings are opened and the storage request follows in the same call; a
                    // denial still ends the flow with an alert.
                    CrossPermissions.Current.OpenAppSettings();
                    if ((await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage))[Permission.Storage] != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        await DisplayAlert("Permissions Denied", "Unable to store files.", "OK");
                        return;
                    }
                }
                // All three capabilities are required, so the library option is also refused on a
                // device without a camera.
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported || !CrossMedia.Current.IsPickPhotoSupported)
                {
                    await DisplayAlert("No Camera", "No camera avaialble.", "OK");
                    return;
                }

                // Any answer other than the two labels (for example "Cancel") leaves photo null,
                // so nothing below changes.
                string action = await DisplayActionSheet("Upload Identity Proof", "Cancel", null, new string[] { "Take Photo", "Choose from Library" });
                Plugin.Media.Abstractions.MediaFile photo = null;

                if (action == "Take Photo")
                {
                    // Small size at quality 75 keeps the byte array stored on the page model
                    // small.
                    photo = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                    {
                        PhotoSize = PhotoSize.Small,
                        CompressionQuality = 75
                    });
                }
                else if (action == "Choose from Library")
                {
                    photo = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                    {
                        PhotoSize = PhotoSize.Small,
                        CompressionQuality = 75
                    });
                }
                if (photo != null)
                {
                    // The whole image is copied into memory so the bytes survive after the media
                    // file is disposed below.
                    MemoryStream ms = new MemoryStream();
                    photo.GetStream().CopyTo(ms);
                    if (DocumentType == "PAN")
                    {
                        // Keeps only the text after the last "/": "/storage/x/IMG_1.jpg" becomes
                        // "IMG_1.jpg"; with no "/" LastIndexOf gives -1, so +1 makes 0 and the
                        // whole path is kept.
                        string filename = photo.Path.Substring(photo.Path.LastIndexOf("/") + 1);
                        PANProofValidityLabel.Text = "";
                        PANCardProofEntry.Text = filename;
                        pageModel.PANByteData = ms.ToArray();
                        pageModel.IsPANProofUploaded = true;
                    }
                    // This message is cleared for any document type, while the bytes and the
                    // uploaded flag are stored only when the type is "PAN".
                    pageModel.PANProofValidityMessage = string.Empty;
                    photo.Dispose();
                }
            }
            catch (Exception)
            {
            }
        }
        private async void CityPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            pageModel.CityValidityMessage = string.Empty;
        }
        private void FirmnamePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            pageModel.FirmNameValidityMessage = string.Empty;
        }
        private void PincodeEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            pageModel.PincodeValidityMessage = string.Empty;
        }
        private void IdentityTypePickerTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The tap on the surrounding area is forwarded to the picker, whose Focus opens its
            // selection dialog.
            this.IdentityTypePicker.Focus();
        }
        private async void IdentityTypePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The attachment section is shown on any index change, before the null check on the
            // selected item.
            stkAttachmentProof.IsVisible = true;
            pageModel.IdentityTypeSelected = true;
            pageModel.IdentityTypeValidityMessage = string.Empty;
            Picker picker = sender as Picker;
            if (picker.SelectedItem != null)
            {
                string val = picker.SelectedItem.ToString();
                // The index, not the label, is saved as text so restore code can reselect the same
                // picker position.
                await SecureStorage.SetAsync("IdentityType" , picker.SelectedIndex.ToString());
                if (val == "Aadhar Card")
                {
                    PANCardPromptLabel.Text = "Aadhar Card";
                    lblIdentityTypeExample.Text = "Eg. 123456781234";
                    PANProofPromptLabel.Text = "Aadhar Proof";
                    // AadharNo and DrivingNo hold the type label rather than a number; the other
                    // type's field is cleared, so at most one is non-empty, and the PAN branch
                    // clears both.
                    pageModel.AadharNo = "Aadhar Card";
                    pageModel.UploadProofFileName = "aadhaar";
                    pageModel.DrivingNo = string.Empty;
                    // If no number has been typed yet the "required" message is shown at once for
                    // the newly chosen type.
                    if (string.IsNullOrEmpty(pageModel.PANCard))
                    {
                        pageModel.PANCardValidityMessage = "Aadhar card number is required.";
                    }
                    else
                    {
                        pageModel.PANCardValidityMessage = string.Empty;
                    }
                }
                else if (val == "Driving License")
                {
                    PANCardPromptLabel.Text = "Driving License";
                    lblIdentityTypeExample.Text = "Eg. MH1234567890123";
                    PANProofPromptLabel.Text = "Driving License Proof";
                    pageModel.DrivingNo = "Driving License";
                    pageModel.UploadProofFileName = "drivingLiecence";
                    pageModel.AadharNo = string.Empty;
                    if (string.IsNullOrEmpty(pageModel.PANCard))
                    {
                        pageModel.PANCardValidityMessage = "Driving License number is required.";
                    }
                    else
                    {
                        pageModel.PANCardValidityMessage = string.Empty;
                    }
                }
                else if (val == "PAN Number")
                {
                    PANCardPromptLabel.Text = "PAN Number";
                    lblIdentityTypeExample.Text = "Eg. CWTPD2323Q";
                    PANProofPromptLabel.Text = "PAN Proof";
                    pageModel.UploadProofFileName = "pan";
                    pageModel.DrivingNo = string.Empty;
                    pageModel.AadharNo = string.Empty;
                    if (string.IsNullOrEmpty(pageModel.PANCard))
                    {
                        pageModel.PANCardValidityMessage = "PAN number is required.";
                    }
                    else
                    {
                        pageModel.PANCardValidityMessage = string.Empty;
                    }
                }
                // When a mobile number exists but no email, a generated email is filled in from
                // the mobile entry's trimmed text followed by a fixed domain.
                if (!string.IsNullOrEmpty(pageModel.MobileNumber) &&
                    string.IsNullOrEmpty(pageModel.EmailID))
                {
                    pageModel.EmailID = MobileNumberEntry.Text.Trim() + "@retailer-mail.example";
                }
            }

        }

        private void search_Activated(object sender, EventArgs e)
        {
            // The info popup is pushed through Rg.Plugins.Popup without awaiting the push.
            var page = new RegistrationInfoPage();
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(page);
        }

        private void SAddress1Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            pageModel.SAddress1ValidityMessage = string.Empty;
        }
        private void SAddress2Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            pageModel.SAddress2ValidityMessage = string.Empty;
        }
        private async void SCountryPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // A picker with no selection yields null, which skips the whole reload.
                Country selectedCountry = (Country)((Picker)sender).SelectedItem;
                if (selectedCountry != null)
                {
                    ShowHideActivityIndicator(true);
                    // Clear empties the list object the picker is bound to, which can be
                    // pageModel.SStatesList itself; ValidateUserdetails gives the shop pickers
                    // their own copies so this never empties the user's lists.
                    if (SStatesPicker.ItemsSource != null)
                        SStatesPicker.ItemsSource.Clear();
                    if (SDistrictPicker.ItemsSource != null)
                        SDistrictPicker.ItemsSource.Clear();
                    SCity.Text = "";
                   
                    // The request always asks for "IND" regardless of the country picked; its
                    // states (a bare array for MSR) refill the list cleared above.
                    ServiceResponse serviceResponse = await servicesClient.GetAllStatesByCountryOrRegion("IND", "Country");
                    if (serviceResponse != null)
                    {
                        if (serviceResponse.StatusCode.Equals(HttpStatusCode.OK))
                        {
                            var result = JsonConvert.DeserializeObject<dynamic>(serviceResponse.Content);
                            // The response is accepted either as a bare JSON array or as an object
                            // with a stateList array; both become List<State> for the picker.
                            pageModel.SStatesList = ((JArray)(result is JArray ? result : result.stateList)).ToObject<List<State>>();
                            SStatesPicker.ItemsSource = pageModel.SStatesList;
                        }
                    }
                    ShowHideActivityIndicator(false);
                    pageModel.CountryValidityMessage = string.Empty;
                    // Pre-increment means the restore runs on the second successful pass here and
                    // not on later ones.
                    if (++statesListsLoaded == 2)
                        await LoadUnsubmittedData();
                }
            }
            catch (Exception)
            {
                ShowHideActivityIndicator(false);
            }
        }
        private void SCountryPickerTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            this.SCountryPicker.Focus();
        }
        private async void SStatesPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // -1 is the "no selection" index, so cleared pickers do not trigger a district
                // load.
                if (pageModel.SState != -1)
                {
                    // When the shop address mirrors the user's and the state names match, the
                    // district list copied by ValidateUserdetails is kept: only the index is saved
                    // and no reload happens.
                    if (pageModel.IsSameAsUserDetails == true &&
                        pageModel.SStatesList[pageModel.SState].StateName == pageModel.StatesList[pageModel.State].StateName)
                    {
                        pageModel.SStateValidityMessage = string.Empty;
                        if (pageModel.SState != -1)
                        {
                            await SecureStorage.SetAsync("SState", pageModel.SState.ToString());
                        }
                        return;
                    }
                    Picker picker = (Picker)sender;
                    State selectedState = (State)picker.SelectedItem;
                    if (selectedState != null)
                    {
                        ShowHideActivityIndicator(true);
                        if (SDistrictPicker.ItemsSource != null)
                        {
                            // The old districts belong to the previous state, so the list is
                            // emptied and the district index reset to -1.
                            SDistrictPicker.ItemsSource.Clear();
                            pageModel.SDistrict = -1;
                        }
                        SCity.Text = "";
                        if (pageModel.SState != -1)
                        {
                            await SecureStorage.SetAsync("SState", pageModel.SState.ToString());
                        }
                        // Districts are fetched by the state's ID; unlike the state response, only
                        // an object with a districtList array is accepted here.
                        ServiceResponse serviceResponse = await servicesClient.GetAllDistrictByState(selectedState.StateID);
                        if (serviceResponse != null)
                        {
                            if (serviceResponse.StatusCode.Equals(HttpStatusCode.OK))
                            {
                                var result = JsonConvert.DeserializeObject<dynamic>(serviceResponse.Content);
                                pageModel.SDistrictList = ((JArray)result.districtList).ToObject<List<District>>();
                                SDistrictPicker.ItemsSource = pageModel.SDistrictList;
                                // A saved district index is applied only while the restore flag is
                                // set, and the flag is cleared so the restore happens once.
                                if (await SecureStorage.GetAsync("SDistrict") != null)
                                {
                                    var preSelectedDistrictIndex = await SecureStorage.GetAsync("SDistrict");
                                    if (IsLoadFromUnsubmittedDataShopDistrict)
                                    {
                                        pageModel.SDistrict = Convert.ToInt32(preSelectedDistrictIndex);
                                        IsLoadFromUnsubmittedDataShopDistrict = false;
                                    }
                                }
                            }
                        }
                        ShowHideActivityIndicator(false);
                        pageModel.SStateValidityMessage = string.Empty;
                    }
                }
            }
            catch (Exception)
            {
                ShowHideActivityIndicator(false);
            }
        }
        private void SStatesPickerTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            this.SStatesPicker.Focus();
        }
        private async void SDistrictPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Same -1 guard as for the state picker: a cleared district selection does
                // nothing.
                if (pageModel.SDistrict != -1)
                {
                    // A district matching the user's while mirroring only saves the index and
                    // keeps the copied city and fields.
                    if (pageModel.IsSameAsUserDetails == true &&
                        pageModel.SDistrictList[pageModel.SDistrict].DistrictName == pageModel.DistrictList[pageModel.District].DistrictName)
                    {
                        pageModel.SDistrictValidityMessage = string.Empty;
                        if (pageModel.SDistrict != -1)
                        {
                            await SecureStorage.SetAsync("SDistrict", pageModel.SDistrict.ToString());
                        }
                        return;
                    }
                    District selectedDistrict = (District)((Picker)sender).SelectedItem;
                    if (selectedDistrict != null)
                    {
                        ShowHideActivityIndicator(true);
                        // City is typed freely, so a text from the previous district is cleared on
                        // a real change.
                        SCity.Text = "";
                        if (pageModel.SDistrict != -1)
                        {
                            await SecureStorage.SetAsync("SDistrict", pageModel.SDistrict.ToString());
                        }

                        ShowHideActivityIndicator(false);
                        pageModel.SDistrictValidityMessage = string.Empty;
                    }
                }
            }
            catch (Exception)
            {
                ShowHideActivityIndicator(false);
            }
        }
        private void SDistrictPickerTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            this.SDistrictPicker.Focus();
        }
        /// <summary>
        /// Choosing in the city picker moves focus to the free-text SCity entry.
        /// </summary>
        private async void SCityPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.SCity.Focus();
        }
        private void SCityPickerTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
        }
        private void SPincodeEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            pageModel.SPincodeValidityMessage = string.Empty;
        }
        private void SEmailIDEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            pageModel.SEmailIDValidityMessage = string.Empty;
        }
        private void SMobileNumberEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            pageModel.SMobileNumberValidityMessage = string.Empty;
        }
        private void EntryFirmname_TextChanged(object sender, TextChangedEventArgs e)
        {
            pageModel.FirmNameValidityMessage = string.Empty;
            // The shop name label mirrors the firm name on every keystroke.
            ShopNamevalueLabel.Text = pageModel.FirmName;
        }
        private void JobRoleTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            this.JobRolePicker.Focus();
        }
        private async void UploadProfileProof_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera) != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    if ((await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera))[Permission.Camera] != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        await DisplayAlert("Permissions Denied", "Unable to take photos.", "OK");
                        return;
                    }
                }
                if (await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage) != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    CrossPermissions.Current.OpenAppSettings();
                    if ((await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage))[Permission.Storage] != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        await DisplayAlert("Permissions Denied", "Unable to store photos.", "OK");
                        return;
                    }
                }
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported || !CrossMedia.Current.IsPickPhotoSupported)
                {
                    await DisplayAlert("No Camera", "No camera avaialble.", "OK");
                    return;
                }

                string action = await DisplayActionSheet("Add/Update Profile Picture", "Cancel", null, new string[] { "Take Photo", "Choose from Library" });
                Plugin.Media.Abstractions.MediaFile photo = null;
                if (action == "Take Photo")
                {
                    photo = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                    {
                        PhotoSize = PhotoSize.Small,
                        CompressionQuality = 75
                    });
                }
                else if (action == "Choose from Library")
                {
                    photo = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                    {
                        PhotoSize = PhotoSize.Small,
                        CompressionQuality = 75
                    });
                }
                if (photo != null)
                {
                    // The uploaded flag and cleared message are set before the bytes are copied
                    // below.
                    pageModel.IsProfilePicUploaded = true;
                    pageModel.ProfileImageValidityMessage = string.Empty;
                    // The lambda reads pageModel.imgByteData when the image asks for its stream,
                    // not when the source is created.
                    ProfilePicImage.Source = ImageSource.FromStream(() =>
                    {
                        return new MemoryStream(pageModel.imgByteData);
                    });
                    ProfilePicImage.Aspect = Aspect.AspectFill;
                    try
                    {
                        var memoryStrean = new MemoryStream();
                        photo.GetStream().CopyTo(memoryStrean);
                        pageModel.imgByteData = memoryStrean.ToArray();
                        photo.Dispose();
                    }
                    catch (Exception)
                    {
                    }

                }
                else
                {
                    // A cancelled pick only raises an error when no earlier picture is stored.
                    if (pageModel.imgByteData == null)
                        pageModel.ProfileImageValidityMessage = "Please upload profile picture";
                }
            }
            catch (Exception)
            {
            }
        }
        private void CheckBoxTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Each tap flips the state; when flipped on, ValidateUserdetails may set it back to
            // false, so the next tap tries validation again.
            CheckBoxClickedStatus = !CheckBoxClickedStatus;
            if (CheckBoxClickedStatus == true)
            {
                ValidateUserdetails();
            }
            else
            {
                CheckBoxClickedStatus = false;

                pageModel.ChkValidityValidityMessage = string.Empty;
                pageModel.IsSameAsUserDetails = false;
                imgCheckBox.Source = "unchecked.png";
                ClearShopAddress();
            }
        }
        /// <summary>
        /// The page model's check decides; on success the shop fields mirror the user's, on failure
        /// they are cleared and the box stays unchecked.
        /// </summary>
        private void ValidateUserdetails()
        {
            if (pageModel.ValidateUserdetails())
            {
                CheckBoxClickedStatus = true;

                pageModel.IsSameAsUserDetails = true;
                imgCheckBox.Source = "checked.png";
                pageModel.ChkValidityValidityMessage = string.Empty;

                // New lists hold the same items but are separate objects, so clearing a shop
                // picker's list leaves StatesList and DistrictList intact.
                pageModel.SStatesList = new List<State>(pageModel.StatesList);
                pageModel.SDistrictList = new List<District>(pageModel.DistrictList);

                SStatesPicker.ItemsSource = pageModel.SStatesList;
                SDistrictPicker.ItemsSource = pageModel.SDistrictList;

                // Lists are assigned to the pickers before the indices so each index points into a
                // filled picker.
                pageModel.SState = pageModel.State;
                pageModel.SDistrict = pageModel.District;
                pageModel.SCity = pageModel.City;
                pageModel.SPincode = pageModel.Pincode;
                pageModel.SMobile = pageModel.MobileNumber;
                pageModel.SEmailID = pageModel.EmailID;
                pageModel.SAddress1 = pageModel.Address1;
                pageModel.SAddress2 = pageModel.Address2;
                pageModel.SAddress3 = pageModel.Address3;
            }
            else
            {
                CheckBoxClickedStatus = false;
                pageModel.ChkValidityValidityMessage = "Please Enter valid User Details.";
                pageModel.IsSameAsUserDetails = false;
                imgCheckBox.Source = "unchecked.png";
                ClearShopAddress();
            }
        }
        /// <summary>
        /// Resets the shop pickers to -1 and the text fields to empty; the shop state and district
        /// lists themselves are left as they are.
        /// </summary>
        private void ClearShopAddress()
        {
            pageModel.SState = -1;
            pageModel.SDistrict = -1;
            pageModel.SCity = string.Empty;
            pageModel.SPincode = string.Empty;
            pageModel.SMobile = string.Empty;
            pageModel.SEmailID = string.Empty;

            pageModel.SAddress1 = string.Empty;
            pageModel.SAddress2 = string.Empty;
            pageModel.SAddress3 = string.Empty;
        }
        private void City_TextChanged(object sender, TextChangedEventArgs e)
        {
            pageModel.CityValidityMessage = string.Empty;
        }
        private void SCity_TextChanged(object sender, TextChangedEventArgs e)
        {
            pageModel.SCityValidityMessage = string.Empty;
        }
        private async void Email_Unfocused(object sender, FocusEventArgs e)
        {
            if (!string.IsNullOrEmpty(pageModel.EmailID))
            {
                // The format is checked first, so only a well-formed address is sent to the
                // server.
                bool IsValid = StringUtil.IsValidEmailID(pageModel.EmailID);
                if (!IsValid)
                {
                    pageModel.EmailIDValidityMessage = AppResources.InvalidEmailID;
                    return;
                }
                // Only the email is checked for uniqueness; the other three arguments are passed
                // empty.
                ServiceResponse response = await App.servicesClient.CheckUniqueDataAsync(pageModel.EmailID, "", "", "");
                if (response != null)
                {
                    // Only a BadRequest carrying the email-exists model error sets the message;
                    // any other status or a null response leaves the current message unchanged.
                    if (response.StatusCode.Equals(HttpStatusCode.BadRequest))
                    {
                        var error = JsonConvert.DeserializeObject<ValidateErrorResponse>(response.Content);
                        if (error.ModelState.participantRegistrationFormErrorEmailExist != null)
                        {
                                pageModel.EmailIDValidityMessage = "Email is already exists.";
                        }
                    }
                }
            }
        }
        private void SEmail_Unfocused(object sender, FocusEventArgs e)
        {
            // The shop email gets a format check only, with no server uniqueness call.
            if (!string.IsNullOrEmpty(pageModel.SEmailID))
            {
                bool IsValid = StringUtil.IsValidEmailID(pageModel.SEmailID);
                if (!IsValid)
                    pageModel.SEmailIDValidityMessage = AppResources.InvalidEmailID;
            }
        }
        #endregion
    }
}
