/*
 * Drives a login screen with three mutually exclusive login-type checkboxes (username, mobile,
 * email) and an OTP checkbox that switches the password field into a one-time-code field. Picking
 * a type writes AppConstants.Settings.LoginType and relabels the username prompt. Checking OTP
 * validates the entry, looks the account up through App.servicesClient.GetUserAccountDetails,
 * stores the returned id in Global.userdata and turns the button into "Send OTP". The regenerate
 * handler then requires AppConstants.Settings.isOTPLogin to be true before RegenerateOTPfunc
 * requests a code and keeps the returned reference id in settings. That flag is shared state:
 * failed validation, unchecking OTP and leaving the page all reset it to false.
 */
using System;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Acr.UserDialogs;
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.DataLayer;
using FendaRex.Elnovia.Effect;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.OTP_Service;
using FendaRex.Elnovia.PageModels;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        /// <summary>
        /// Page model used as the BindingContext; the OTP flow sets its LoginButtonText and
        /// IsLoginInProgress to drive bound button state.
        /// </summary>
        public LoginPageModel pageModel;
        public LoginPage()
        {
            InitializeComponent();
            UsernamePromptLabel.Text = AppStrings.Login.UsernamePrompt;
            PasswordPromptLabel.Text = AppStrings.Login.PasswordPrompt;
            pageModel = new LoginPageModel();
            BindingContext = pageModel;
            // Username mode is the default: the remaining lines set LoginType to "username",
            // replace the AppStrings prompt text from above with "Username", and clear the other
            // two type boxes.
            usernameCheckbox.IsChecked = true;
            AppConstants.Settings.LoginType = "username";
            UsernamePromptLabel.Text = "Username";
            EmailCheck.IsChecked = false;
            mobilecheck.IsChecked = false;
        }

        private async void LoginButton_Clicked(object sender, EventArgs e)
        {
            // Writes the password entry text to Xamarin.Essentials SecureStorage under the key
            // "Password", storing an empty string when the entry has no text.
            await Xamarin.Essentials.SecureStorage.SetAsync("Password", PasswordEntry.Text ?? string.Empty);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The status bar colour and effect are applied on every appearance, not once in the
            // constructor.
            StatusBarEffect.SetBackgroundColor(Color.FromHex("#000000"));
            Effects.Add(new StatusBarEffect());

            // Global.userdata is created lazily here so the OTP handlers can assign
            // Global.userdata.id later without a null check.
            if (Global.userdata==null)
            {
                Global.userdata = new UserData();
            }
        }

        protected override void OnDisappearing()
        {
            // Leaving the page drops OTP mode, so the regenerate handler refuses to send a code
            // until the OTP box is validated again.
            AppConstants.Settings.isOTPLogin = false;
        }

        private void PasswordIconTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Flips between masked and plain text each time the eye icon is tapped.
                PasswordEntry.IsPassword = !PasswordEntry.IsPassword;
            }
            catch(Exception)
            {
            }
        }

        private void TermsAndConditions_Tapped(object sender, EventArgs e)
        {
            try
            {
                // new Uri throws on a null or malformed URL; the catch discards any such
                // exception, so the tap then does nothing.
                Device.OpenUri(new Uri(AppConstants.Urls.TermsAndConditionsUrl));
            }
            catch(Exception)
            {
            }
        }

        private void PrivacyPolicy_Tapped(object sender, EventArgs e)
        {
            try
            {
                Device.OpenUri(new Uri(AppConstants.Urls.PrivacyPolicyUrl));
            }
            catch(Exception)
            {
            }
        }

        private void ContactUs_Tapped(object sender, EventArgs e)
        {
            try
            {
                Device.OpenUri(new Uri(AppConstants.Urls.ContactUsUrl));
            }
            catch(Exception)
            {
            }
        }

        private void btnCustomerCareCall_Clicked(object sender, EventArgs e)
        {
            // Opens the platform dialer with the fixed customer-care number; the tap handler below
            // opens the same number.
            PhoneDialer.Open("5550100123");
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            PhoneDialer.Open("5550100123");
        }

        private void usernameCheckbox_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            var checkbox = sender as CheckBox;
            // Only the checked transition acts. Clearing the other two boxes raises their
            // CheckedChanged handlers with false, and those return without doing anything, so
            // exactly one type stays selected.
            if (checkbox.IsChecked == true)
            {
                AppConstants.Settings.LoginType = "username";
                UsernamePromptLabel.Text = "Username";
                EmailCheck.IsChecked = false;
                mobilecheck.IsChecked = false;
            }
        }

        private void mobilecheck_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            var checkbox = sender as CheckBox;
            if (checkbox.IsChecked == true)
            {
                // The mobile type is sent to the account lookup as the string "mobile".
                AppConstants.Settings.LoginType = "mobile";
                UsernamePromptLabel.Text = "Mobile Number";
                EmailCheck.IsChecked = false;
                usernameCheckbox.IsChecked = false;
            }
        }

        private void EmailCheck_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            var checkbox = sender as CheckBox;
            if (checkbox.IsChecked == true)
            {
                // The email type is sent to the account lookup as the string "email".
                AppConstants.Settings.LoginType = "email";
                UsernamePromptLabel.Text = "Email ID";
                usernameCheckbox.IsChecked = false;
                mobilecheck.IsChecked = false;
            }
        }

        private async void OTPCheck_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            var checkbox = sender as CheckBox;
            if (checkbox.IsChecked == true)
            {
                // In OTP mode the username entry ignores touches, so the account being verified
                // can't change, and the password field is cleared because it will now hold the
                // code.
                UsernameEntry.InputTransparent = true;
                PasswordEntry.Text = string.Empty;
            }
            else
            {
                LoginButton.Text = "SIGN IN";
                UsernameEntry.InputTransparent = false;
            }

            // && binds tighter than ||, so this reads: the OTP box was unchecked, or no login type
            // is selected. Setting checkbox.IsChecked to false from true raises CheckedChanged
            // again, and that call takes this same reset path.
            if (checkbox.IsChecked != true || mobilecheck.IsChecked != true && EmailCheck.IsChecked != true && usernameCheckbox.IsChecked != true)
            {
                AppConstants.Settings.isOTPLogin = false;
                checkbox.IsChecked = false;
                PasswordPromptLabel.Text = "Password";
                UserDialogs.Instance.Toast("Please check all fields");
                return;
            }


            // Both branches validate and then call the same lookup. This one runs when there is no
            // instance info or API URL, and it also rejects an empty username and uses slightly
            // different button updates.
            if (DataLayer.Data.InstanceInfo == null || string.IsNullOrEmpty(DataLayer.Data.InstanceInfo.ApiInstanceUrl))
            {
                // This null-or-empty check guards the Trim calls below; whitespace-only text
                // passes here and is caught by the mobile check.
                if (string.IsNullOrEmpty(UsernameEntry.Text))
                {
                    UserDialogs.Instance.HideLoading();
                    checkbox.IsChecked = false;
                    PasswordPromptLabel.Text = "Password";
                    UsernameValidityLabel.Text = "Please Enter A User Name";
                    return;
                }

                if (mobilecheck.IsChecked == true)
                {
                    // In this flow the mobile check only rejects blank input; the 10-digit pattern
                    // is applied only in RegenerateOTP_Clicked.
                    if (string.IsNullOrEmpty(UsernameEntry.Text.Trim()))
                    {
                        checkbox.IsChecked = false;
                        AppConstants.Settings.isOTPLogin = false;

                        PasswordPromptLabel.Text = "Password";
                        UsernameValidityLabel.Text = "Please enter a valid Mobile number";
                        return;
                    }
                    UsernameValidityLabel.Text = string.Empty;
                    PasswordPromptLabel.Text = "Enter OTP";
                }
                else if (EmailCheck.IsChecked == true)
                {
                    var validEmail = new Regex(@"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}" + @"\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\" + @".)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
                    if (!validEmail.IsMatch(UsernameEntry.Text.Trim()))
                    {
                        checkbox.IsChecked = false;
                        AppConstants.Settings.isOTPLogin = false;
                        PasswordPromptLabel.Text = "Password";
                        UsernameValidityLabel.Text = "Please enter a valid email id";

                        return;
                    }
                    UsernameValidityLabel.Text = string.Empty;

                }
                // The flag is set before the request, so a failed lookup relies on the OTPCheck
                // reset below to clear it again.
                AppConstants.Settings.isOTPLogin = true;
                UserDialogs.Instance.ShowLoading("Validating entered data..", MaskType.Gradient);
                checkbox.IsChecked = true;
                UsernameValidityLabel.Text = string.Empty;




                try
                {
                    // LoginType chosen by the checkboxes is passed along with the trimmed entry
                    // text, so the server interprets the text as a username, a phone number or an
                    // email.
                    AppConstants.Settings.loginMode = "login";
                    var response = await App.servicesClient.GetUserAccountDetails(UsernameEntry.Text.Trim(), AppConstants.Settings.LoginType);

                    if (response.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        AppConstants.Settings.isOTPLogin = true;
                        var UserdObj = JsonConvert.DeserializeObject<AcctDetails>(response.Content.ToString());
                        if (UserdObj != null)
                        {
                            // The button caption is set both through the page model on the main
                            // thread and directly on LoginButton a few lines down.
                            Device.BeginInvokeOnMainThread(() => pageModel.LoginButtonTextMethod("Send OTP"));
                            // The account id is kept in Global.userdata for use after this handler
                            // returns.
                            Global.userdata.id = UserdObj.id.ToString();


                            // Shows the registered phone and email from the response for five
                            // seconds so the user knows where the code will go.
                            UserDialogs.Instance.Toast($"Info:Your Your registered mobile number is {UserdObj.mobilePhoneNumber} and email id is {UserdObj.emailAddress}", TimeSpan.FromSeconds(5));

                            LoginButton.Text = "Send OTP";
                            PasswordPromptLabel.Text = "Enter OTP";
                            UserDialogs.Instance.HideLoading();
                        }
                    }
                    else
                    {
                        // Unchecking OTPCheck re-enters this handler on its unchecked path, which
                        // clears isOTPLogin, restores "SIGN IN" and the password prompt and
                        // unlocks the username entry before the specific message below appears.
                        OTPCheck.IsChecked = false;
                        if (response.StatusCode == HttpStatusCode.BadRequest)
                        {
                            // ModelState fields are tested in a fixed order and the first non-null
                            // one picks the message. If both MobileInvalid and EmailInvalid are
                            // set, only the mobile message is shown.
                            var ErrorResponse = JsonConvert.DeserializeObject<ValidateErrorResponse>(response.Content);
                            if (ErrorResponse.ModelState.UserInvalid != null)
                            {
                                UserDialogs.Instance.HideLoading();
                                UserDialogs.Instance.Toast("The username is invalid", TimeSpan.FromSeconds(3));
                            }
                            else if (ErrorResponse.ModelState.MobileInvalid != null)
                            {
                                UserDialogs.Instance.HideLoading();
                                UserDialogs.Instance.Toast("The mobile number is invalid", TimeSpan.FromSeconds(3));
                            }
                            else if (ErrorResponse.ModelState.EmailInvalid != null)
                            {
                                UserDialogs.Instance.HideLoading();
                                UserDialogs.Instance.Toast("The Email is Invalid", TimeSpan.FromSeconds(3));
                            }
                            else if (ErrorResponse.ModelState.ParticipantNotActivated != null)
                            {
                                UserDialogs.Instance.HideLoading();
                                UserDialogs.Instance.Toast("The User account is not Activated", TimeSpan.FromSeconds(3));
                            }
                            else
                            {
                                UserDialogs.Instance.HideLoading();
                                UserDialogs.Instance.Toast("Please check all fields", TimeSpan.FromSeconds(3));

                            }
                        }
                        else
                        {
                            UserDialogs.Instance.HideLoading();
                            UserDialogs.Instance.Toast("Please check all fields", TimeSpan.FromSeconds(3));
                        }
                    }
                }
                catch (Exception)
                {
                    // Network, HTTP-client and JSON failures all end here; the OTP box stays
                    // checked, unlike the non-OK paths above.
                    UserDialogs.Instance.Toast("Something went wrong, please check all fields and try again..", TimeSpan.FromSeconds(3));
                    UserDialogs.Instance.HideLoading();
                }
            }
            else
            {
                // Username mode matches neither sub-branch and goes straight to the lookup. Unlike
                // the branch above, there is no empty-text check first.
                if (mobilecheck.IsChecked == true)
                {
                    if (string.IsNullOrEmpty(UsernameEntry.Text.Trim()))
                    {
                        checkbox.IsChecked = false;
                        AppConstants.Settings.isOTPLogin = false;

                        PasswordPromptLabel.Text = "Password";
                        UsernameValidityLabel.Text = "Please enter a valid Mobile number";
                        return;
                    }
                    UsernameValidityLabel.Text = string.Empty;
                }
                else if (EmailCheck.IsChecked == true)
                {
                    var validEmail = new Regex(@"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}" + @"\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\" + @".)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
                    if (!validEmail.IsMatch(UsernameEntry.Text.Trim()))
                    {
                        checkbox.IsChecked = false;
                        PasswordPromptLabel.Text = "Password";
                        AppConstants.Settings.isOTPLogin = false;

                        UsernameValidityLabel.Text = "Please enter a valid email id";

                        return;
                    }
                    UsernameValidityLabel.Text = string.Empty;
                }
                // As above, OTP mode is switched on before the server has confirmed the account.
                AppConstants.Settings.isOTPLogin = true;

                UserDialogs.Instance.ShowLoading("Validating entered data..", MaskType.Gradient);
                try
                {
                    AppConstants.Settings.loginMode = "login";
                    var response1 = await App.servicesClient.GetUserAccountDetails(UsernameEntry.Text.Trim(), AppConstants.Settings.LoginType);
                    if (response1.StatusCode == HttpStatusCode.OK)
                    {
                        // The OK path in this branch leaves the OTP box checked and the entry
                        // locked, and updates the caption only through the page model.
                        var UserdObj = JsonConvert.DeserializeObject<AcctDetails>(response1.Content.ToString());
                        if (UserdObj != null)
                        {
                            Global.userdata.id = UserdObj.id.ToString();
                            UserDialogs.Instance.Toast($"Info:Your Your registered mobile number is {UserdObj.mobilePhoneNumber} and email id is {UserdObj.emailAddress}", TimeSpan.FromSeconds(5));
                            UserDialogs.Instance.HideLoading();
                            // Unlike the other branch, the caption changes only through the bound
                            // page model, and the "Enter OTP" prompt is set only after a
                            // successful lookup.
                            pageModel.LoginButtonText = "Send OTP";
                            PasswordPromptLabel.Text = "Enter OTP";
                        }
                    }
                    else if (response1.StatusCode == HttpStatusCode.BadRequest)
                    {
                        // Clearing OTPCheck resets the page through the unchecked path before the
                        // error message is chosen.
                        OTPCheck.IsChecked = false;
                        var ErrorResponse = JsonConvert.DeserializeObject<ValidateErrorResponse>(response1.Content);
                        if (ErrorResponse.ModelState.UserInvalid != null)
                        {
                            UserDialogs.Instance.HideLoading();
                            UserDialogs.Instance.Toast("The username is invalid", TimeSpan.FromSeconds(3));
                        }
                        else if (ErrorResponse.ModelState.MobileInvalid != null)
                        {
                            UserDialogs.Instance.HideLoading();
                            UserDialogs.Instance.Toast("The mobile number is invalid", TimeSpan.FromSeconds(3));
                        }
                        else if (ErrorResponse.ModelState.EmailInvalid != null)
                        {
                            UserDialogs.Instance.HideLoading();
                            UserDialogs.Instance.Toast("The Email is Invalid", TimeSpan.FromSeconds(3));
                        }
                        else if (ErrorResponse.ModelState.ParticipantNotActivated != null)
                        {
                            UserDialogs.Instance.HideLoading();
                            UserDialogs.Instance.Toast("The User account is not Activated", TimeSpan.FromSeconds(3));
                        }
                        else
                        {
                            UserDialogs.Instance.HideLoading();
                            UserDialogs.Instance.Toast("Please check all fields", TimeSpan.FromSeconds(3));
                        }
                    }
                    else
                    {
                        // Any other status, such as a server error, resets OTP mode the same way
                        // and shows a generic toast.
                        OTPCheck.IsChecked = false;
                        UserDialogs.Instance.HideLoading();
                        UserDialogs.Instance.Toast("Please check all fields", TimeSpan.FromSeconds(3));
                    }
                }
                catch (Exception)
                {
                    UserDialogs.Instance.Toast("Something went wrong, please check all fields and try again..", TimeSpan.FromSeconds(3));
                    UserDialogs.Instance.HideLoading();
                }
            }
        }

        private void RegenerateOTP_Clicked(object sender, EventArgs e)
        {
            // The guard is read as: OTP mode was never validated, or no login type is selected.
            // Either case resets the OTP controls and returns without contacting the server.
            if (!AppConstants.Settings.isOTPLogin || usernameCheckbox.IsChecked != true && mobilecheck.IsChecked != true && EmailCheck.IsChecked != true)
            {
                AppConstants.Settings.isOTPLogin = false;
                OTPCheck.IsChecked = false;
                PasswordPromptLabel.Text = "Password";
                UserDialogs.Instance.Toast("Please check all fields");
                return;
            }
            else
            {

                if (usernameCheckbox.IsChecked == true)
                {
                    // Username mode only requires non-empty text before sending a code; the other
                    // two types are pattern-checked.
                    if (string.IsNullOrEmpty(UsernameEntry.Text))
                    {
                        OTPCheck.IsChecked = false;
                        PasswordPromptLabel.Text = "Password";
                        AppConstants.Settings.isOTPLogin = false;
                        UsernameValidityLabel.Text = "Please enter a valid Username";
                        return;
                    }
                    // The return keeps username mode from falling into the mobile and email checks
                    // below.
                    RegenerateOTPfunc();
                    return;
                }

                if (mobilecheck.IsChecked == true)
                {
                    // Accepts exactly ten digits, a '+' with two digits, whitespace and ten
                    // digits, or 3-4-4 digits with hyphens. "0123456789", "+12 0123456789" and
                    // "123-4567-8901" match; "12345" does not.
                    var phonevalidate = new Regex("(^[0-9]{10}$)|(^\\+[0-9]{2}\\s+[0-9]{2}[0-9]{8}$)|(^[0-9]{3}-[0-9]{4}-[0-9]{4}$)");
                    if (!phonevalidate.IsMatch(UsernameEntry.Text.Trim()))
                    {
                        OTPCheck.IsChecked = false;
                        AppConstants.Settings.isOTPLogin = false;
                        PasswordPromptLabel.Text = "Password";
                        UsernameValidityLabel.Text = "Please enter a valid Mobile number";
                        return;
                    }
                    UsernameValidityLabel.Text = string.Empty;
                    PasswordPromptLabel.Text = "Enter OTP";
                    RegenerateOTPfunc();
                }
                else if (EmailCheck.IsChecked == true)
                {
                    // Same email pattern as in the OTP checkbox handler, applied to the trimmed
                    // entry text.
                    var validEmail = new Regex(@"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}" + @"\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\" + @".)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
                    if (!validEmail.IsMatch(UsernameEntry.Text.Trim()))
                    {
                        OTPCheck.IsChecked = false;
                        AppConstants.Settings.isOTPLogin = false;
                        PasswordPromptLabel.Text = "Password";
                        UsernameValidityLabel.Text = "Please enter a valid email id";
                        return;
                    }
                    UsernameValidityLabel.Text = string.Empty;
                    PasswordPromptLabel.Text = "Enter OTP";
                    RegenerateOTPfunc();
                }
            }
        }
        /// <summary>
        /// Starts the SMS-retriever listener, then sends the OTP request on a thread-pool task and
        /// returns at once without waiting for the result. SendOTPAsync takes no arguments; the
        /// state this page prepares beforehand is Global.userdata.id and the login-type settings.
        /// </summary>
        private void RegenerateOTPfunc()
        {
            UserDialogs.Instance.ShowLoading("Generating OTP..", MaskType.Gradient);
            // The ?. skips the call when no platform implementation of IListenToSmsRetriever is
            // registered.
            DependencyService.Get<IListenToSmsRetriever>()?.ListenToSmsRetriever();

            // Task.Run keeps the request off the UI thread, and the task is not awaited, so the
            // click handler finishes before any response arrives.
            Task.Run(async () =>
            {
                try
                {
                    var response = await App.servicesClient.SendOTPAsync();

                    if (response.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        var OTPObj = JsonConvert.DeserializeObject<OTPResponse>(response.Content.ToString());
                        // The reference id from the response is kept in shared settings; the OK
                        // path is the only place it is updated.
                        AppConstants.Settings.referenceID = OTPObj.referenceID;
                        // UI and page-model changes after a successful send are marshalled to the
                        // main thread, where bound properties and controls can be updated.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            pageModel.LoginButtonText = "Login";
                            pageModel.IsLoginInProgress = false;
                            PasswordPromptLabel.Text = "Enter OTP";
                            UserDialogs.Instance.HideLoading();
                            UserDialogs.Instance.Toast("OTP sent succesfully!");
                        });
                    }
                    else if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
                    {
                        // As in the lookup, the first non-null ModelState field decides the toast;
                        // there is no ParticipantNotActivated case here, so that error gets the
                        // generic message.
                        var ErrorResponse = JsonConvert.DeserializeObject<ValidateErrorResponse>(response.Content);
                        if (ErrorResponse.ModelState.UserInvalid != null)
                        {
                            UserDialogs.Instance.HideLoading();
                            UserDialogs.Instance.Toast("Username is Invalid", TimeSpan.FromSeconds(3));
                        }
                        else if (ErrorResponse.ModelState.MobileInvalid != null)
                        {
                            UserDialogs.Instance.HideLoading();
                            UserDialogs.Instance.Toast("Mobile number is Invalid", TimeSpan.FromSeconds(3));
                        }
                        else if (ErrorResponse.ModelState.EmailInvalid != null)
                        {
                            UserDialogs.Instance.HideLoading();
                            UserDialogs.Instance.Toast("Email Id is Invalid", TimeSpan.FromSeconds(3));
                        }
                        else
                        {
                            UserDialogs.Instance.HideLoading();
                            UserDialogs.Instance.Toast("Please check all fields", TimeSpan.FromSeconds(3));
                        }
                    }
                    else
                    {
                        UserDialogs.Instance.HideLoading();
                        UserDialogs.Instance.Toast(new ToastConfig("Please check all fields") { Position = ToastConfig.DefaultPosition, Duration = ToastConfig.DefaultDuration });

                    }
                }
                catch (Exception)
                {
                    // A failed send only hides the spinner and shows a toast; isOTPLogin stays
                    // true, so the user can tap regenerate again.
                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.Toast("Something went wrong, please check all fields and try again..", TimeSpan.FromSeconds(3));
                }


            });


        }
    }
}
