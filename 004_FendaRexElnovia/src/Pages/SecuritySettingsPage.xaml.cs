/*
 * Lets a signed-in user change their password and, when the page model allows it, set a new
 * security question and answer. The password flow validates the three entries inline and shows a
 * busy indicator. It then calls ServicesClient with the username stored in the App properties and
 * reacts to the HTTP status: on OK it saves the new password to secure storage, and on BadRequest
 * it reads model-state errors. The security-question flow needs a non-empty bearer token from Data
 * before it calls the service. The pageModel flag IsSecurityQuestionVisible decides whether the
 * question section shows and whether leaving the page goes to the login page or the home page.
 */
using System;
using FendaRex.Elnovia.Models;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net;
using System.Threading.Tasks;
using FendaRex.Elnovia.PageModels;
using FendaRex.Elnovia.Util;
using Constants = FendaRex.Elnovia.Constants.AppStrings;
using FendaRex.Elnovia.Networking;
using FendaRex.Elnovia.DataLayer;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SecuritySettingsPage : ContentPage
    {
        /// <summary>
        /// One client instance serves both the password call and the security-question call for the
        /// life of the page.
        /// </summary>
        private readonly ServicesClient servicesClient = new ServicesClient();

        private bool gotBearerToken = false;
        private string bearerToken = string.Empty;
        /// <summary>
        /// Assigned from outside after construction, so it can still be null when the page first
        /// appears; each handler below checks for null first.
        /// </summary>
        public SecuritySettingsPageModel pageModel;

        public SecuritySettingsPage()
        {
            InitializeComponent();
            // The picker holds fixed question strings, and the selected string itself is what the
            // security-question call sends.
            SecurityQuestionPicker.ItemsSource = Constants.AppStrings.SecuritySettingsCreation.Questions;
        }

        protected override void OnAppearing()
        {
            // A null pageModel counts as visible, so the section is hidden only when a model
            // exists and its flag is false. Because this runs each time the page appears, a
            // changed flag takes effect when the page is shown again.
            if (pageModel != null && !pageModel.IsSecurityQuestionVisible)
            {
                securityQuestionLayout.IsVisible = false;
            }
            else
            {
                securityQuestionLayout.IsVisible = true;
            }
        }

        private async void Resetpasswordbtn_Clicked(object sender, EventArgs e)
        {
            try
            {
                // IsInputValid also shows or hides the error labels, so calling it changes the UI
                // even when it returns false.
                if (IsInputValid())
                {
                    indicator.IsVisible = true;
                    indicatorLayout.IsVisible = true;
                    indicator.IsRunning = true;

                    // Properties is a dictionary, so a missing "Username" key throws, and the
                    // catch below turns that into the generic failure alert.
                    ServiceResponse changePasswordResponse = await servicesClient.ChangePasswordAsync(App.Current.Properties["Username"].ToString(), CurrentPasswordEntry.Text,
                        NewPasswordEntry.Text, ConfirmNewPasswordEntry.Text);

                    // The indicator is cleared before any alert so the page does not stay busy
                    // behind the dialog.
                    indicator.IsVisible = false;
                    indicatorLayout.IsVisible = false;
                    indicator.IsRunning = false;

                    if (changePasswordResponse.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        await DisplayAlert("Success", "Password has been changed Successfully", "Ok");
                        // This runs only after the success alert is dismissed. Validation has
                        // already made the confirm text equal to the new password.
                        await Xamarin.Essentials.SecureStorage.SetAsync("Password", ConfirmNewPasswordEntry.Text);
                        this.CurrentPasswordEntry.Text = "";
                        this.NewPasswordEntry.Text = "";
                        this.ConfirmNewPasswordEntry.Text = "";
                        
                        // In the password-only mode (question section hidden), a successful change
                        // sends the user back to the login page.
                        if (pageModel!=null && !pageModel.IsSecurityQuestionVisible)
                        {                                
                            App.Current.LoginPage();
                        }                        

                    }
                    else if (changePasswordResponse.StatusCode.Equals(HttpStatusCode.BadRequest))
                    {
                        // A BadRequest body is parsed for two model-state lists and the first
                        // message of whichever is present is shown; if neither is present, no
                        // alert appears.
                        var errorResponse = JsonConvert.DeserializeObject<ValidateErrorResponse>(changePasswordResponse.Content);
                        string errorText = string.Empty;

                        if (errorResponse.ModelState.AccountsTheNewPasswordcannotBeSameAsOld != null)
                        {
                            errorText = errorResponse.ModelState.AccountsTheNewPasswordcannotBeSameAsOld[0];                            
                            await DisplayAlert("Error", errorText, "Ok");
                        }
                        else if (errorResponse.ModelState.AccountsTheOldPasswordIsIncorrect != null)
                        {
                            errorText = errorResponse.ModelState.AccountsTheOldPasswordIsIncorrect[0];                            
                            await DisplayAlert("Error", errorText, "Ok");
                        }
                    }
                    else
                    {
                        // Every status other than OK and BadRequest ends here with one fixed
                        // message.
                        await DisplayAlert("Error", "Password invalid", "Ok");
                    }
                }
            }
            catch (Exception ex)
            {
                // The busy state is reset here as well, so a thrown exception does not leave the
                // overlay running.
                indicator.IsVisible = false;
                indicatorLayout.IsVisible = false;
                indicator.IsRunning = false;
                await DisplayAlert("Error", "Password could not be changed. Please try again.", "Ok");
            }
        }

        /// <summary>
        /// Checks each entry for empty text and toggles its own label, so all empty fields are
        /// flagged at once. The strength and match checks run only when all three are filled. For
        /// example, new "abc" and confirm "abd" fail both checks, and both labels show.
        /// </summary>
        private bool IsInputValid()
        {
            bool isValid = true;
            try
            {
                if (string.IsNullOrEmpty(CurrentPasswordEntry.Text))
                {                                      
                    isValid = false;
                    ECurrentPasswordEntry.IsVisible = true;
                }
                else
                {
                    ECurrentPasswordEntry.IsVisible = false;
                }
                if (string.IsNullOrEmpty(NewPasswordEntry.Text))
                {                    
                    isValid = false;
                    ENewPasswordEntry.IsVisible = true;
                }
                else
                {
                    ENewPasswordEntry.IsVisible = false;
                }
                if (string.IsNullOrEmpty(ConfirmNewPasswordEntry.Text))
                {                    
                    isValid = false;
                    EConfirmPasswordEntry.IsVisible = true;
                }
                else
                {
                    EConfirmPasswordEntry.IsVisible = false;
                }
                if (isValid)
                {
                    // The rule itself lives in StringUtil.IsValidPassword; the message below is
                    // what the user sees when it fails.
                    if (!StringUtil.IsValidPassword(NewPasswordEntry.Text))
                    {
                        string errorTextpassword = "Password does not meet the minimum requirements.";
                        errorTextpassword += "\n" + "Must be at least 8 characters and contain a combination of three of the four following character types:";
                        errorTextpassword += "\n" + "include at least one number";
                        errorTextpassword += "\n" + "include at least one lowercase letter";
                        errorTextpassword += "\n" + "include at least one uppercase letter";
                        errorTextpassword += "\n" + "include at least one special character";
                        ENewPasswordEntry.Text = errorTextpassword;
                        ENewPasswordEntry.IsVisible = true;
                        isValid = false;
                    }
                    // string.Equals here is ordinal and case-sensitive, so "Pass1!" and "pass1!"
                    // count as a mismatch.
                    if (NewPasswordEntry.Text.Equals(ConfirmNewPasswordEntry.Text))
                    {
                        EConfirmPasswordEntry.Text = "";
                        EConfirmPasswordEntry.IsVisible = false;
                    }
                    else
                    {
                        EConfirmPasswordEntry.Text = "New password and confirm password is mismatching";
                        EConfirmPasswordEntry.IsVisible = true;
                        isValid = false;
                    }
                }

            }
            catch (Exception ex)
            {

            }
            // Any exception above is swallowed, and the method returns whatever isValid held at
            // that moment.
            return isValid;
        }

        /// <summary>
        /// Always returns true, which consumes the back press and replaces normal back navigation
        /// with a route: login in password-only mode, home otherwise. A null pageModel goes home.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (pageModel !=null && !pageModel.IsSecurityQuestionVisible)
            {
                App.Current.LoginPage();
                return true;
            }
            else
            {
                App.Current.HomePage();
                return true;
            }
        }

        private async Task Updatesecurityquestion_Clicked(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Hides the error label as soon as the user edits the field; it reappears only on the next
        /// validation.
        /// </summary>
        private void NewPasswordEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            ENewPasswordEntry.IsVisible = false;
        }

        private void ConfirmNewPasswordEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            EConfirmPasswordEntry.IsVisible = false;
        }

        private void CurrentPasswordEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            ECurrentPasswordEntry.IsVisible = false;
        }

        private void SecurityQuestionPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing the selection after a successful update sets SelectedIndex to -1, so the
            // label is left as it is in that case.
            if (this.SecurityQuestionPicker.SelectedIndex >=0)
            {
                ESecurityQuestionPicker.IsVisible = false;
            }
        }

        private void SecurityAnswerEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            ESecurityAnswerEntry.IsVisible = false;
        }

        private void NewPasswordIconTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Each tap flips masking, so taps alternate between hidden and plain text.
                NewPasswordEntry.IsPassword = !NewPasswordEntry.IsPassword;
            }
            catch (Exception ex)
            {

            }
        }

        private void ConfirmTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                ConfirmNewPasswordEntry.IsPassword = !ConfirmNewPasswordEntry.IsPassword;
            }
            catch (Exception ex)
            {

            }
        }

        private void PasswordIconTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                CurrentPasswordEntry.IsPassword = !CurrentPasswordEntry.IsPassword;
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Both the answer and the question are checked and their labels updated before returning,
        /// so the user sees every problem at once. An answer of only spaces counts as empty.
        /// </summary>
        private async void Updatesecurityquestion_Clicked_1(object sender, EventArgs e)
        {
            try
            {
                if(string.IsNullOrEmpty(SecurityAnswerEntry.Text) || SecurityAnswerEntry.Text.Trim().Length==0)
                {
                    ESecurityAnswerEntry.IsVisible = true;
                }
                else
                {
                    ESecurityAnswerEntry.IsVisible = false;
                }
                if (SecurityQuestionPicker.SelectedIndex < 0)
                {
                    ESecurityQuestionPicker.IsVisible = true;
                }
                else
                {
                    ESecurityQuestionPicker.IsVisible = false;
                }
                if(string.IsNullOrEmpty(SecurityAnswerEntry.Text) || SecurityAnswerEntry.Text.Trim().Length==0 || SecurityQuestionPicker.SelectedIndex<0)
                {
                    return;
                }
                // With no bearer token the handler does nothing further and shows no message.
                if (Data.userBearerToken != null && Data.userBearerToken != string.Empty)
                {
                    indicator.IsVisible = true;
                    indicatorLayout.IsVisible = true;
                    indicator.IsRunning = true;
                    // The question is sent as the picker's string, and the answer is sent as
                    // typed, without trimming.
                    ServiceResponse changeSecurityQuestionResponse = await servicesClient.ChangeSecurityQuestionAsync(SecurityQuestionPicker.SelectedItem.ToString(), SecurityAnswerEntry.Text, Data.userBearerToken);
                    indicator.IsVisible = false;
                    indicatorLayout.IsVisible = false;
                    indicator.IsRunning = false;
                    // Only OK gets feedback here; other statuses return silently after the
                    // indicator is hidden.
                    if (changeSecurityQuestionResponse.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        await DisplayAlert("Success", "Security Question has been changed Successfully", "OK");
                        // Resetting the inputs after success stops a second tap from re-sending
                        // the same pair.
                        SecurityQuestionPicker.SelectedItem = null;
                        SecurityAnswerEntry.Text = "";
                    }
                }
            }
            catch (Exception ex)
            {
                indicator.IsVisible = false;
                indicatorLayout.IsVisible = false;
                indicator.IsRunning = false;
                // Covers both failed calls and exceptions from reading the picker or entry, and
                // clears the busy overlay first.
                await DisplayAlert("Error", "Security Question could not be changed. Please try again.", "OK");
            }
        }
    }
}
