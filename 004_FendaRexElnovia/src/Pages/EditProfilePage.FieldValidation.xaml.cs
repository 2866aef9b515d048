/*
 * Validates the profile edit form and keeps its per-field error labels in step with what the user
 * types. AreInputsValid first clears every label through HideValidityMessages. It then checks the
 * required name, mobile and email fields and the anniversary rule for married users, and calls
 * ShowOrHideValidityMessages to fill in message texts only when the check fails. Each TextChanged
 * or DateSelected handler clears the label of its own field, so a shown error disappears as soon
 * as that field is edited. The constructor fills the gender and marital status pickers, takes a
 * bearer token from Data or requests one, and then starts LoadAsync.
 */
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.DataLayer;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.Networking;
using FendaRex.Elnovia.Util;
using Newtonsoft.Json;
using System;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    public partial class EditProfilePage : ContentPage
    {
        private ServicesClient servicesClient = new ServicesClient();
        private Participant participant;
        /// <summary>
        /// Starts empty and is filled either from Data.userBearerToken in the constructor or from a
        /// successful token response in GetBearrerTokenAsync.
        /// </summary>
        private string bearerToken = string.Empty;
        private LanguageResponse languageResponse;
        private byte[] imgByteData, panByteData, gstByteData;
        private bool isProfilePictureUpdated, isPANProofUploaded, isGSTProofUploaded;
        private string userCountry, userState, userDistrict, userCity;

        public EditProfilePage()
        {
            InitializeComponent();
            // Validation indexes AppStrings.General.MaritalStatus with
            // MaritalStatusPicker.SelectedIndex, so these picker items must stay in the same order
            // as that array.
            GenderPicker.ItemsSource = AppStrings.General.Gender;
            MaritalStatusPicker.ItemsSource = AppStrings.General.MaritalStatus;
            // A token already stored in Data skips the request. Otherwise the task returned by
            // GetBearrerTokenAsync is not awaited, so the constructor goes on to LoadAsync while
            // the request may still be running.
            if (string.IsNullOrEmpty(Data.userBearerToken))
            {
                GetBearrerTokenAsync();
            }
            else
            {
                bearerToken = Data.userBearerToken;
            }
            LoadAsync();
        }

        /// <summary>
        /// Asks App.servicesClient for a token and parses the JSON body only for a non-null
        /// response with status 200. bearerToken and Data.bearerToken are set only when TokenType
        /// matches AppConstants.ApiConstants.TokenTypeBearer, ignoring case; any other outcome
        /// leaves both unchanged.
        /// </summary>
        public async Task GetBearrerTokenAsync()
        {
            var response = await App.servicesClient.GetUserBearerTokenAsync();
            if (response != null)
            {
                if (response.StatusCode.Equals(HttpStatusCode.OK))
                {
                    try
                    {
                        // A body that is not valid JSON throws JsonException, which the catch
                        // below swallows, so bearerToken keeps its previous value.
                        BearerTokenResponse bearerTokenResponse = JsonConvert.DeserializeObject<BearerTokenResponse>(response.Content);

                        if (bearerTokenResponse.TokenType.Equals(AppConstants.ApiConstants.TokenTypeBearer, StringComparison.OrdinalIgnoreCase))
                        {
                            bearerToken = bearerTokenResponse.AccessToken;
                            Data.bearerToken = bearerTokenResponse;
                        }
                    }
                    catch (JsonException)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when first name, last name, mobile number and email are non-empty and
        /// the email passes StringUtil.IsValidEmailID. For a married user the date of birth must
        /// also be strictly earlier than the anniversary date. Because the test below uses &gt;=,
        /// equal dates fail.
        /// </summary>
        private bool AreInputsValid()
        {
            bool areInputsValid = false;
            // Clearing first means messages from an earlier attempt don't linger once this attempt
            // passes.
            HideValidityMessages();
            if (!string.IsNullOrEmpty(FirstNameEntry.Text) &&
                !string.IsNullOrEmpty(LastNameEntry.Text) &&
                !string.IsNullOrEmpty(MobileNumberEntry.Text) &&
                !string.IsNullOrEmpty(EmailIdEntry.Text) &&
                StringUtil.IsValidEmailID(EmailIdEntry.Text))
            {
                areInputsValid = true;
                // The selected index reads straight into the marital status array, and the match
                // depends on that entry's text being exactly "Married".
                if (AppStrings.General.MaritalStatus[MaritalStatusPicker.SelectedIndex].ToString() == "Married")
                {
                    if (string.IsNullOrEmpty(DOAEntry.Date.ToString()))
                    {
                        areInputsValid = false;
                    }
                }

                if (AppStrings.General.MaritalStatus[MaritalStatusPicker.SelectedIndex].ToString() == "Married" && DOBEntry.Date >= DOAEntry.Date)
                {
                    areInputsValid = false;
                }
            }

            // Messages are set only on failure; on success every label stays empty from
            // HideValidityMessages.
            if (!areInputsValid)
            {
                ShowOrHideValidityMessages();
            }

            return areInputsValid;
        }

        /// <summary>
        /// Sets each label to its message when its field is blank or its picker has nothing
        /// selected (SelectedIndex -1), and to empty otherwise. It then puts the email and PAN
        /// messages back when a non-blank value fails its format check in StringUtil. Any exception
        /// is caught and ignored, leaving the labels that were already set.
        /// </summary>
        private void ShowOrHideValidityMessages()
        {
            try
            {
                FirstNameValidityLabel.Text =
                    string.IsNullOrWhiteSpace(FirstNameEntry.Text) ?
                    AppStrings.MyProfile.FirstNameValidityMessage :
                    string.Empty;

                DateofBirthValidityLabel.Text =
                    string.IsNullOrWhiteSpace(DOAEntry.Date.ToString()) ?
                    AppStrings.MyProfile.DateofBirthValidityMessage :
                    string.Empty;

                CountryValidityLabel.Text =
                    CountryPicker.SelectedIndex == -1 ?
                    AppStrings.MyProfile.CountryValidityMessage :
                    string.Empty;

                StateValidityLabel.Text =
                    StatesPicker.SelectedIndex == -1 ?
                    AppStrings.MyProfile.StateValidityMessage :
                    string.Empty;

                DistrictValidityLabel.Text =
                    DistrictPicker.SelectedIndex == -1 ?
                    AppStrings.MyProfile.DistrictValidityMessage :
                    string.Empty;

                PincodeValidityLabel.Text =
                    string.IsNullOrWhiteSpace(PincodeEntry.Text) ?
                    AppStrings.MyProfile.PincodeValidityMessage :
                    string.Empty;

                CityValidityLabel.Text =
                    CityPicker.SelectedIndex == -1 ?
                    AppStrings.MyProfile.CityValidityMessage :
                    string.Empty;

                Address1ValidityLabel.Text =
                    string.IsNullOrWhiteSpace(Address1Entry.Text) ?
                    AppStrings.MyProfile.Address1ValidityMessage :
                    string.Empty;

                Address2ValidityLabel.Text =
                    string.IsNullOrWhiteSpace(Address2Entry.Text) ?
                    AppStrings.MyProfile.Address2ValidityMessage :
                    string.Empty;

                EmailIdValidityLabel.Text =
                    string.IsNullOrWhiteSpace(EmailIdEntry.Text) ?
                    AppStrings.MyProfile.EmailIDValidityMessage :
                    string.Empty;

                PANCardValidityLabel.Text =
                    string.IsNullOrWhiteSpace(PANCardEntry.Text) ?
                    AppStrings.MyProfile.PANCardValidityMessage :
                    string.Empty;

                // A non-blank but malformed email gets the same message as a blank one, because
                // the ternary above has just cleared this label.
                if (!string.IsNullOrWhiteSpace(EmailIdEntry.Text) && !StringUtil.IsValidEmailID(EmailIdEntry.Text))
                {
                    EmailIdValidityLabel.Text = AppStrings.MyProfile.EmailIDValidityMessage;
                }

                if (!string.IsNullOrWhiteSpace(PANCardEntry.Text) && !StringUtil.IsValidPANCardNumber(PANCardEntry.Text))
                {
                    PANCardValidityLabel.Text = AppStrings.MyProfile.PANCardValidityMessage;
                }

                // The anniversary label is only ever set here and is cleared by
                // HideValidityMessages or DOAEntry_DateSelected.
                if (AppStrings.General.MaritalStatus[MaritalStatusPicker.SelectedIndex].ToString() == "Married")
                {
                    if (string.IsNullOrEmpty(DOAEntry.Date.ToString()))
                    {
                        DOAValidityLabel.Text = AppStrings.MyProfile.DateofAnnivarsaryValidityMessage;
                    }
                }

                if (AppStrings.General.MaritalStatus[MaritalStatusPicker.SelectedIndex].ToString() == "Married" && DOBEntry.Date >= DOAEntry.Date)
                {
                    DOAValidityLabel.Text = AppStrings.MyProfile.DateofAnnivarsaryValidityMessage;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Resets every validation label, including the last name and firm name labels. It runs at
        /// the start of each AreInputsValid call so stale errors are removed before the new check.
        /// </summary>
        private void HideValidityMessages()
        {
            try
            {
                FirstNameValidityLabel.Text = string.Empty;
                LastNameValidityLabel.Text = string.Empty;
                DateofBirthValidityLabel.Text = string.Empty;
                CountryValidityLabel.Text = string.Empty;
                StateValidityLabel.Text = string.Empty;
                DistrictValidityLabel.Text = string.Empty;
                PincodeValidityLabel.Text = string.Empty;
                CityValidityLabel.Text = string.Empty;
                FirmNameValidityLabel.Text = string.Empty;
                Address1ValidityLabel.Text = string.Empty;
                Address2ValidityLabel.Text = string.Empty;
                EmailIdValidityLabel.Text = string.Empty;
                PANCardValidityLabel.Text = string.Empty;
                DOAValidityLabel.Text = string.Empty;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Drives the overlay layout's visibility and the spinner's visibility and running state
        /// from the one flag, so all three change together.
        /// </summary>
        private void ShowHideActivityIndicator(bool IsActivityIndicatorVisible)
        {
            try
            {
                indicatorLayout.IsVisible = IsActivityIndicatorVisible;
                indicator.IsVisible = IsActivityIndicatorVisible;
                indicator.IsRunning = IsActivityIndicatorVisible;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// This handler and the ones below clear only their own field's label. The field is not
        /// checked again until the next AreInputsValid call.
        /// </summary>
        private void PincodeEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            PincodeValidityLabel.Text = string.Empty;
        }

        private void Address1Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            Address1ValidityLabel.Text = string.Empty;
        }

        private void Address2Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            Address2ValidityLabel.Text = string.Empty;
        }

        private void Address3Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            Address3ValidityLabel.Text = string.Empty;
        }

        /// <summary>
        /// Editing the PAN number clears its error and re-enables the PAN proof icon.
        /// </summary>
        private void PANCardEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            PANCardValidityLabel.Text = string.Empty;
            PANProofIcon.IsEnabled = true;
        }

        /// <summary>
        /// Editing the GST number clears its error and re-enables the GST proof icon.
        /// </summary>
        private void GSTNoEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            GSTNoValidityLabel.Text = string.Empty;
            GSTProofIcon.IsEnabled = true;
        }

        private void FirstNameEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            FirstNameValidityLabel.Text = "";
        }

        private void LastNameEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            LastNameValidityLabel.Text = "";
        }

        private void DefaultLangPickerTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Picking a new anniversary date clears the anniversary message, which
        /// ShowOrHideValidityMessages sets but never clears.
        /// </summary>
        private void DOAEntry_DateSelected(object sender, DateChangedEventArgs e)
        {
            DOAValidityLabel.Text = string.Empty;
        }

        /// <summary>
        /// Clears the email error on any edit; the format is checked again only on the next
        /// validation.
        /// </summary>
        private void EmailIdEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            EmailIdValidityLabel.Text = string.Empty;
        }
    }
}
