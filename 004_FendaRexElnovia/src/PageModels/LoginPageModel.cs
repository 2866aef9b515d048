/*
 * Drives the login screen. Init fills the labels, restores the saved username and orgcode, and
 * asks the server whether OTP login is on. LoginCommand validates the fields and then, on a
 * background task, does one of three things: fetches instance info for the orgcode and
 * authenticates, authenticates directly, or in OTP mode first requests a one-time code.
 * PerformAuthenticationAsync is the shared end point. On success it stores the bearer token, loads
 * the profile, sets the culture, hands the push-notification player ID to the server and opens the
 * home page; on failure it maps the server's error to an alert. Background work returns to the
 * main thread for alerts and most property changes, and the paths that end an attempt clear
 * IsLoginInProgress so another press can be handled.
 */
using System;
using System.Net;
using FreshMvvm;
using Newtonsoft.Json;
using Xamarin.Forms;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.Helpers;
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.DataLayer;
using FendaRex.Elnovia.OTP_Service;
using System.Threading.Tasks;
using Plugin.Multilingual;
using System.Globalization;
using Com.OneSignal;
using Com.OneSignal.Abstractions;

namespace FendaRex.Elnovia.PageModels
{
    /// <summary>
    /// Extends FreshBasePageModel, which supplies CurrentPage, CoreMethods for navigation and
    /// alerts, and the RaisePropertyChanged used by every property setter here.
    /// </summary>
    public class LoginPageModel : FreshBasePageModel
    {
        #region -- Private Members --
        /// <summary>
        /// Username and orgcode read from Application.Current.Properties by LoadUserInfo. They seed
        /// the bound fields so the last saved values appear when the page opens, and they are empty
        /// strings when no value was stored.
        /// </summary>
        private string savedUsername;
        private string savedOrgcode;
        /// <summary>
        /// The stored instance URL and the orgcode it was stored for, both loaded by LoadUserInfo.
        /// LoginCommand_Execute compares them with the current Orgcode to decide whether instance
        /// info must be fetched before password authentication.
        /// </summary>
        private string savedInstanceUrl;
        private string savedOrgcodeForInstanceUrl;
        private string _pageTitle;
        private string _userName;
        private string _usernameValidityMessage;
        private string _password;
        private string _passwordValidityMessage;
        private string _orgcode;
        private string _orgcodeValidityMessage;
        private string _forgotPasswordButtonText;
        private string _loginButtonText = string.Empty;
        private bool _isLoginInProgress;
        private string _contactusButtonText;
        private string _privarypolicyButtonText;
        private string _termsandconditionButtonText;
        /// <summary>
        /// Backs isOTPEnabled, which is filled from the otpBasedLogin flag of the languages
        /// response; validation and the login flow themselves branch on
        /// AppConstants.Settings.isOTPLogin.
        /// </summary>
        private bool _isOTPEnabled;
        #endregion
        public override void Init(object initData)
        {
            // Hands this model to the LoginPage so the page's code can reach it; the cast throws
            // if CurrentPage is any other page type.
            base.Init(initData);
            ((Pages.LoginPage)CurrentPage).pageModel = this;

            PageTitle = AppStrings.Login.PageTitle;
            ForgotPasswordButtonText = AppStrings.Login.ForgotPasswordButtonText;
            LoginButtonText = AppStrings.Login.LoginButtonText;
            IsLoginInProgress = false;
            TermsandConditionsButtonText = AppStrings.Login.TermsandConditionsButtonText;
            PrivacyPolicyButtonText = AppStrings.Login.PrivacyPolicyButtonText;
            ContactUsButtonText = AppStrings.Login.ContactUsButtonText;
            
            // Messages start blank and are filled only when a login press runs
            // ShowOrHideValidityMessages.
            HideValidityMessages();
            // LoadUserInfo is async void, so Init continues once it reaches its first await; the
            // languages request finishes later and sets isOTPEnabled whenever it returns.
            LoadUserInfo();
            // When the Application publishes a string under the VerificationCode event, that code
            // is written into Password on the main thread, so the next login press submits it as
            // the password.
            MessagingCenter.Subscribe<Application, string>(this, Events.VerificationCode.ToString(), (sender, code) => Device.BeginInvokeOnMainThread(() => Password = code));
        }

        #region -- Private Helpers --

        private void HideValidityMessages()
        {
            UsernameValidityMessage = string.Empty;
            PasswordValidityMessage = string.Empty;
            OrgcodeValidityMessage = string.Empty;
        }

        /// <summary>
        /// Sets each validation message from the current fields: null, empty or whitespace-only
        /// input gets its message, and anything else clears it. The password message text depends
        /// on AppConstants.Settings.isOTPLogin, so in OTP mode an empty field reads as a missing
        /// one-time code.
        /// </summary>
        private void ShowOrHideValidityMessages()
        {
            // Orgcode is overwritten with a fixed value before the checks, replacing whatever
            // LoadUserInfo restored. The orgcode check below therefore always clears its message,
            // and later steps such as the instance-info lookup use this value.
            Orgcode = "KASP";
            // Username:
            if (string.IsNullOrWhiteSpace(Username))
            {
                UsernameValidityMessage = AppStrings.General.UsernameValidityMessage;
            }
            else
            {
                UsernameValidityMessage = string.Empty;
            }

            // Password:
            if (string.IsNullOrWhiteSpace(Password))
            {
                if (!AppConstants.Settings.isOTPLogin)
                {
                    PasswordValidityMessage = AppStrings.General.PasswordValidityMessage;
                }
                else
                {
                    PasswordValidityMessage = AppStrings.General.OTPValidityMessage;
                }
            }
            else
            {
                PasswordValidityMessage = string.Empty;
            }

            // Orgcode:
            if (string.IsNullOrWhiteSpace(Orgcode))
            {
                OrgcodeValidityMessage = AppStrings.General.OrgcodeValidityMessage;
            }
            else
            {
                OrgcodeValidityMessage = string.Empty;
            }
        }

        /// <summary>
        /// Restores saved values from Application.Current.Properties, where each key is optional
        /// and a missing key yields an empty string; a stored value that is not a string becomes
        /// null through the as cast. Only Username and Orgcode are pushed to bound properties; the
        /// instance values stay in fields for LoginCommand_Execute.
        /// </summary>
        private async void LoadUserInfo()
        {
            // Username:
            if (Application.Current.Properties.ContainsKey(AppConstants.Settings.Username))
            {
                savedUsername = Application.Current.Properties[AppConstants.Settings.Username] as string;
            }
            else
            {
                savedUsername = string.Empty;
            }
            Username = savedUsername;

            // Orgcode:
            if (Application.Current.Properties.ContainsKey(AppConstants.Settings.Orgcode))
            {
                savedOrgcode = Application.Current.Properties[AppConstants.Settings.Orgcode] as string;
            }
            else
            {
                savedOrgcode = string.Empty;
            }
            Orgcode = savedOrgcode;

            // Instance URL:
            if (Application.Current.Properties.ContainsKey(AppConstants.Settings.InstanceUrl))
            {
                savedInstanceUrl = Application.Current.Properties[AppConstants.Settings.InstanceUrl] as string;
            }
            else
            {
                savedInstanceUrl = string.Empty;
            }

            // Orgcode For Instance URL:
            if (Application.Current.Properties.ContainsKey(AppConstants.Settings.OrgcodeForInstanceUrl))
            {
                savedOrgcodeForInstanceUrl = Application.Current.Properties[AppConstants.Settings.OrgcodeForInstanceUrl] as string;
            }
            else
            {
                savedOrgcodeForInstanceUrl = string.Empty;
            }

            // The languages response is used here only for its otpBasedLogin flag. Any status
            // other than OK leaves isOTPEnabled at its previous value, which is false unless it
            // was set elsewhere.
            var response = await App.servicesClient.GetLanguagesAsync();
            if (response.StatusCode == HttpStatusCode.OK)
            {
                var languageResponse = JsonConvert.DeserializeObject<LanguageResponse>(response.Content);
                this.isOTPEnabled = languageResponse.otpBasedLogin;

            }
        }

        /// <summary>
        /// Writes IsLoggedIn as the string False, then stores the entered Username and Orgcode,
        /// updating each key if it is present and adding it otherwise. SavePropertiesAsync then
        /// flushes all properties to storage. Being async void, it cannot be awaited by its caller.
        /// </summary>
        private async void SaveUserInfoAsync()
        {
            //Username:
            Application.Current.Properties["IsLoggedIn"] = "False";
            if (Application.Current.Properties.ContainsKey(AppConstants.Settings.Username))
            {
                Application.Current.Properties[AppConstants.Settings.Username] = Username;
            }
            else
            {
                Application.Current.Properties.Add(AppConstants.Settings.Username, Username);
            }

            // Orgcode:
            if (Application.Current.Properties.ContainsKey(AppConstants.Settings.Orgcode))
            {
                Application.Current.Properties[AppConstants.Settings.Orgcode] = Orgcode;
            }
            else
            {
                Application.Current.Properties.Add(AppConstants.Settings.Orgcode, Orgcode);
            }

            // Saving the properties to file system:
            await Application.Current.SavePropertiesAsync();
        }
        #endregion
        #region -- Public Properties --
        /// <summary>
        /// Every bound property below stores its value and then calls RaisePropertyChanged so
        /// bindings refresh. Most background code in this class sets them inside
        /// Device.BeginInvokeOnMainThread.
        /// </summary>
        public string PageTitle
        {
            get { return _pageTitle; }
            set { _pageTitle = value; RaisePropertyChanged(); }
        }
        public string Username
        {
            get { return _userName; }
            set { _userName = value; RaisePropertyChanged(); }
        }
        public string UsernameValidityMessage
        {
            get { return _usernameValidityMessage; }
            set { _usernameValidityMessage = value; RaisePropertyChanged(); }
        }
        /// <summary>
        /// Holds either the typed password or, in OTP mode, the received code written by the
        /// VerificationCode subscription in Init.
        /// </summary>
        public string Password
        {
            get { return _password; }
            set { _password = value; RaisePropertyChanged(); }
        }
        public string PasswordValidityMessage
        {
            get { return _passwordValidityMessage; }
            set { _passwordValidityMessage = value; RaisePropertyChanged(); }
        }
        public string Orgcode
        {
            get { return _orgcode; }
            set { _orgcode = value; RaisePropertyChanged(); }
        }
        public string OrgcodeValidityMessage
        {
            get { return _orgcodeValidityMessage; }
            set { _orgcodeValidityMessage = value; RaisePropertyChanged(); }
        }
        public string ForgotPasswordButtonText
        {
            get { return _forgotPasswordButtonText; }
            set { _forgotPasswordButtonText = value; RaisePropertyChanged(); }
        }
        /// <summary>
        /// Lets outside code set the button text. Task.Run only posts a main-thread update, so the
        /// await finishes once the update is queued, not once the text has changed.
        /// </summary>
        public async void LoginButtonTextMethod(string text)
        {
            await Task.Run(async () => Device.BeginInvokeOnMainThread(() =>
            {            
                this.LoginButtonText = text;
            }));
        }
        /// <summary>
        /// The text also carries OTP state: LoginCommand_Execute compares it with the literal Send
        /// OTP to decide whether a press requests a code or logs in.
        /// </summary>
        public string LoginButtonText
        {
            get { return _loginButtonText; }
            set { _loginButtonText = value; RaisePropertyChanged(); }
        }
        /// <summary>
        /// Plain backing storage for canResendOTPLogin; it raises no change notification of its
        /// own.
        /// </summary>
        private bool _canResendOTPLogin
        {
            get;
            set;
        }
        /// <summary>
        /// Set true after a one-time code is sent successfully; nothing in this class sets it back
        /// to false.
        /// </summary>
        public bool canResendOTPLogin
        {
            get { return _canResendOTPLogin; }
            set { _canResendOTPLogin = value; RaisePropertyChanged();}
        }
        /// <summary>
        /// True while a login attempt runs; set on a valid press and cleared by the paths that end
        /// the attempt with navigation or an alert.
        /// </summary>
        public bool IsLoginInProgress
        {
            get { return _isLoginInProgress; }
            set { _isLoginInProgress = value; RaisePropertyChanged(); }
        }
        public string ContactUsButtonText
        {
            get { return _contactusButtonText; }
            set { _contactusButtonText = value; RaisePropertyChanged(); }
        }
        public string PrivacyPolicyButtonText
        {
            get { return _privarypolicyButtonText; }
            set { _privarypolicyButtonText = value; RaisePropertyChanged(); }
        }
        public string TermsandConditionsButtonText
        {
            get { return _termsandconditionButtonText; }
            set { _termsandconditionButtonText = value; RaisePropertyChanged(); }
        }
        #endregion

        #region -- Commands --
        /// <summary>
        /// Each get returns a new Command wrapping the handler; the commands keep no state of their
        /// own.
        /// </summary>
        public Command ForgotPasswordCommand
        {
            get { return new Command(() => ForgotPasswordCommand_Execute()); }
        }
        private void ForgotPasswordCommand_Execute()
        {
            CoreMethods.PushPageModel<ForgotPasswordPageModel>();
        }

        public Command ForgotUserNameCommand
        {
            get { return new Command(() => CoreMethods.PushPageModel<ForgotUserNamePageModel>()); }
        }


        public Command ActivateAccountCommand
        {
            get { return new Command(() => ActivateAccountCommand_Execute()); }
        }
        /// <summary>
        /// Subscribes before pushing the activation page, so that page's ActivationDone message
        /// pops the top page modally with animation and returns to login.
        /// </summary>
        private void ActivateAccountCommand_Execute()
        {
            MessagingCenter.Subscribe<ActivateAccountPageModel>(this, AppConstants.MessageType.ActivationDone, async sender =>
            {
                await CoreMethods.PopPageModel(true, true);
            }
            );

            CoreMethods.PushPageModel<ActivateAccountPageModel>();
        }

        public Command RegisterAccountCommand
        {
            get { return new Command(() => RegisterAccountCommand_Execute()); }
        }
        private void RegisterAccountCommand_Execute()
        {
            CoreMethods.PushPageModel<RegistrationPageModel>();
        }

        public Command LoginCommand
        {
            get { return new Command(() => LoginCommand_Execute()); }
        }
        /// <summary>
        /// Validates first, then chooses one of three routes: password login with an instance-info
        /// fetch, password login straight to authentication, or the two-step OTP flow. Each route
        /// runs inside Task.Run so the network calls stay off the UI thread.
        /// </summary>
        private void LoginCommand_Execute()
        {
            // Show or hide validity messages:
            ShowOrHideValidityMessages();
            // Show or hide validity messages:
            ShowOrHideValidityMessages();
            // Check if inputs are valid for login:
            var inputsAreValid = AreInputsValid();

            // Invalid input stops here, leaving the validation messages on screen and
            // IsLoginInProgress unchanged.
            if (inputsAreValid)
            {
                IsLoginInProgress = true;

                // In password mode a fetch is needed when no instance URL was saved or the saved
                // one belongs to another orgcode, compared ignoring case under the current
                // culture. Example: a saved orgcode of org1 against an Orgcode of ORG1 counts as
                // the same, so the press goes straight to authentication.
                if (!AppConstants.Settings.isOTPLogin)
                {
                    // Check if instance URL needs to be fetched:
                    if (string.IsNullOrWhiteSpace(savedInstanceUrl) || !Orgcode.Equals(savedOrgcodeForInstanceUrl, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // Fetch Instance URL
                        Task.Run(() => TryFetchUrlAndAuthenticateAsync());
                    }
                    else
                    {
                        // Proceed to Authentication:
                        Task.Run(() => TryPerformAuthenticationAsync(Username, Password));
                    }
                }
                else
                {
                    // First OTP step: start listening through IListenToSmsRetriever if the
                    // platform registers one, then request a code. On OK the reference ID goes
                    // into AppConstants.Settings.referenceID and the button switches to Login, so
                    // the next press takes the else branch and authenticates with the code in
                    // Password.
                    if (LoginButtonText == "Send OTP")
                    {
                        DependencyService.Get<IListenToSmsRetriever>()?.ListenToSmsRetriever();
                        Task.Run(async () =>
                        {
                            var responseSendOtp = await App.servicesClient.SendOTPAsync();
                            if (responseSendOtp.StatusCode == HttpStatusCode.OK)
                            {
                                var otpResponse = JsonConvert.DeserializeObject<OTPResponse>(responseSendOtp.Content.ToString());
                                AppConstants.Settings.referenceID = otpResponse.referenceID;
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    LoginButtonText = "Login";
                                    canResendOTPLogin = true;
                                    IsLoginInProgress = false;
                                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                                    Acr.UserDialogs.UserDialogs.Instance.Toast("OTP sent succesfully!");
                                });
                            }
                            else
                            {
                                // On failure the button text stays as it was, so another press
                                // requests a new code.
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    IsLoginInProgress = false;
                                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                                    Acr.UserDialogs.UserDialogs.Instance.Toast("OTP Sending Operation failed!");
                                });
                            }
                        });
                    }
                    else
                    {
                        // Second OTP step: this always goes through
                        // TryFetchUrlAndAuthenticateAsync, whatever instance URL is saved.
                        Task.Run(() => TryFetchUrlAndAuthenticateAsync());
                    }
                }
            }
        }

        /// <summary>
        /// Checks only for null or empty. In OTP mode Password is not required, because the code
        /// arrives after the first press.
        /// </summary>
        private bool AreInputsValid()
        {
            var areInputsValid = false;
            if (!AppConstants.Settings.isOTPLogin)
            {
                if (!string.IsNullOrEmpty(Username) && !string.IsNullOrEmpty(Password) && !string.IsNullOrEmpty(Orgcode))
                {
                    areInputsValid = true;
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(Username) && !string.IsNullOrEmpty(Orgcode))
                {
                    areInputsValid = true;
                }
            }

            return areInputsValid;
        }

        /// <summary>
        /// Authenticates only when the device reports a connection. Otherwise it clears the
        /// progress flag and shows the not-connected alert on the main thread without calling the
        /// server.
        /// </summary>
        private async Task TryPerformAuthenticationAsync(string username, string password)
        {
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                await PerformAuthenticationAsync(username, password);
            }
            else
            {
                // Display error message:
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoginInProgress = false;
                    await CoreMethods.DisplayAlert(
                        AppStrings.General.NotConnectedAlertTitle,
                        AppStrings.General.NotConnectedAlertText,
                        AppStrings.General.NotConnectedAlertButtonText);
                });
            }

        }
        /// <summary>
        /// Registers IdsAvailable with OneSignal. It must run after Global.userdata is set, because
        /// the callback sends the player ID together with Global.userdata.id.
        /// </summary>
        private async void Notification()
        {
            OneSignal.Current.IdsAvailable(IdsAvailable);
        }
        /// <summary>
        /// Sends the OneSignal user ID to the server as the player ID; the push token argument is
        /// not used.
        /// </summary>
        private async void IdsAvailable(string userID, string pushToken)
        {
            string player_id = userID;
            await App.servicesClient.CreatePlayerID(Global.userdata.id, player_id);
        }
        /// <summary>
        /// Runs on a background task. A null response, or any status other than OK and BadRequest,
        /// ends with the general error alert. OK leads to the bearer-token check and the profile
        /// load, while BadRequest is decoded into an error code that picks a specific alert.
        /// </summary>
        private async Task PerformAuthenticationAsync(string username, string password)
        {
            // Perfom Authentication with the authentication service:
          
            var response = await App.servicesClient.AuthenticateAsync(username, password);
          
            // Validate response:
            if (response != null)
            {
                if (response.StatusCode.Equals(HttpStatusCode.OK))
                {
                    // Login succesful
                    // ---------------
                    // Parsing results:
                    var authResponse = JsonConvert.DeserializeObject<BearerTokenResponse>(response.Content);
                    // Only bearer tokens are accepted; any other token type ends the login
                    // with the general error message.
                    if (authResponse.TokenType.Equals(AppConstants.ApiConstants.TokenTypeBearer, StringComparison.OrdinalIgnoreCase))
                    {
                        // Both the access token and the whole token response are kept in Data; the
                        // profile request below uses the access token.
                        Data.userBearerToken = authResponse.AccessToken; // Saving the Bearer token to use later
                        Data.bearerToken = authResponse; //Adding for OTPRefresh

                        Application.Current.Properties["IsLoggedIn"] = "False";

                        #region "User Data Collection for Download"
                        // The login is not complete until the profile loads. A null or non-OK
                        // profile response ends it with the general error alert, even though a
                        // token has already been stored.
                        var userFetchProfileInfoReponse = await App.servicesClient.FetchProfileInfoAsync(Data.userBearerToken);
                    
                        if (userFetchProfileInfoReponse != null)
                        {
                            if (userFetchProfileInfoReponse.StatusCode.Equals(HttpStatusCode.OK))
                            {
                                Global.userdata = JsonConvert.DeserializeObject<UserData>(userFetchProfileInfoReponse.Content);
                                // The profile's culture name switches both the plugin's current
                                // culture and AppResources.Culture, so localized strings follow
                                // the user's setting; CultureInfo throws for a name it does not
                                // recognize.
                                CrossMultilingual.Current.CurrentCultureInfo = new CultureInfo(Global.userdata.culture);
                                AppResources.Culture = CrossMultilingual.Current.CurrentCultureInfo;

                                // Called here because Global.userdata has just been assigned and
                                // the OneSignal callback reads its id.
                                Notification();
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    IsLoginInProgress = false;
                                    Data.isUserLoggedIn = true;
                                    Data.Username = username;

                                    // Any isAdmin value other than true counts as a regular user.
                                    // Only regular users get their username and orgcode saved and
                                    // are sent to the home page; admins see an alert and stay on
                                    // the login page.
                                    if (Global.userdata.isAdmin != true)
                                    {
                                        //save username after successful login given that user is not admin
                                        Task.Run(() =>
                                        {
                                            SaveUserInfoAsync();
                                        });
                                        App.Current.HomePage();
                                       
                                    }
                                    else
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await CoreMethods.DisplayAlert(AppStrings.Login.IsadminAlertTitle,
                                                AppStrings.Login.IsadminAlertText,
                                                AppStrings.Login.IsadminAlertButtonText);
                                        });
                                    }

                                });
                            }
                            else
                            {
                                QuitLoginAndDisplayGeneralErrorMessage();
                            }
                        }
                        else
                        {
                            QuitLoginAndDisplayGeneralErrorMessage();
                        }
                        #endregion

                    }
                    else
                    {
                        QuitLoginAndDisplayGeneralErrorMessage();
                    }
                }
                else if (response.StatusCode.Equals(HttpStatusCode.BadRequest))
                {

                    Application.Current.Properties["IsLoggedIn"] = "True";
                    // Login FAILED. Couple of reasons it could be:
                    // 1) Wrong credentials:
                    // 2) Account locked:
                    // --------------------------------------------
                    // Parsing results:
                    AuthBadRequestResponse badRequestResponse = null;
                    // A body that does not deserialize as AuthBadRequestResponse leaves
                    // badRequestResponse null, which falls through to the wrong-credentials alert.
                    try
                    {
                        badRequestResponse = JsonConvert.DeserializeObject<AuthBadRequestResponse>(response.Content);
                    }
                    catch (Exception)
                    {
                        // Undefined error. 
                        // Not important
                    }

                    if (badRequestResponse != null)
                    {
                       // OTPInvalid ,BadRequest
                        if (badRequestResponse.Error != null)
                        {
                            // Error codes are compared with AppConstants.AuthError values using
                            // Equals. A code not listed here, or a missing Error, shows the
                            // wrong-credentials alert.
                            if (badRequestResponse.Error.Equals(AppConstants.AuthError.AccountLockedOut))
                            {
                                // Account locked out:
                                Device.BeginInvokeOnMainThread(async () =>
                                {                                    
                                    IsLoginInProgress = false;
                                    await CoreMethods.DisplayAlert(
                                    AppStrings.Login.LockedOutAlertTitle,
                                    AppStrings.Login.LockedOutAlertText,
                                    AppStrings.Login.LockedOutAlertButtonText);
                                                                       
                                });
                            }
                            else if (badRequestResponse.Error.Equals(AppConstants.AuthError.OTPInvalid))
                            {
                                // The alert shows the server's ErrorDescription as its message,
                                // with the OTP-invalid title.
                                IsLoginInProgress = false;

                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    Acr.UserDialogs.UserDialogs.Instance.Alert(badRequestResponse.ErrorDescription, AppStrings.Login.OTPInvalidTitle, AppStrings.Login.AccountDisabledAlertButtonText);
                                                                       
                                });

                            }
                            else if (badRequestResponse.Error.Equals(AppConstants.AuthError.InvalidUserNameOrPassword))
                            {
                                // Invalid username or password
                                Device.BeginInvokeOnMainThread(async () =>
                                {                                    
                                    IsLoginInProgress = false;
                                    await CoreMethods.DisplayAlert(
                                    AppStrings.Login.InvalidUsernameAlertTitle,
                                    AppStrings.Login.InvalidUsernameAlertText,
                                    AppStrings.Login.InvalidUsernameAlertButtonText);
                                });
                            }
                            else if (badRequestResponse.Error.Equals(AppConstants.AuthError.AccountDisabled))
                            {
                                // Account disabled
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    IsLoginInProgress = false;
                                    // The account-disabled, password-expired and not-activated
                                    // alerts all use the server's ErrorDescription as their
                                    // message.
                                    await CoreMethods.DisplayAlert(
                                    AppStrings.Login.AccountDisabledAlertTitle,
                                    badRequestResponse.ErrorDescription,
                                    AppStrings.Login.AccountDisabledAlertButtonText);
                                });
                            }
                            else if (badRequestResponse.Error.Equals(AppConstants.AuthError.PasswordExpired))
                            {
                                //change password for expired password
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    IsLoginInProgress = false;
                                    await CoreMethods.DisplayAlert(
                                    AppStrings.Login.PasswordExpiredAlertTitle,
                                    badRequestResponse.ErrorDescription,
                                    AppStrings.Login.PasswordExpiredAlertButtonText);
                                    // Runs after the alert is dismissed: the username is stored
                                    // under the Username key, then SecuritySettingsPageModel opens
                                    // modally.
                                    Application.Current.Properties["Username"] = username;
                                    await CoreMethods.PushPageModel<SecuritySettingsPageModel>(true);
                                });
                            }
                            else if (badRequestResponse.Error.Equals(AppConstants.AuthError.AccountNotActivated))
                            {
                                // Account not activated
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    IsLoginInProgress = false;
                                    await CoreMethods.DisplayAlert(
                                    AppStrings.Login.AccountNotActivated,
                                    badRequestResponse.ErrorDescription,
                                    AppStrings.Login.AccountDisabledAlertButtonText);
                                });
                            }
                            else
                            {
                                Application.Current.Properties["IsLoggedIn"] = "True";
                                QuitLoginAndDisplayWrongCredentialsMessage();
                            }
                        }
                        else {
                            Application.Current.Properties["IsLoggedIn"] = "True";
                            QuitLoginAndDisplayWrongCredentialsMessage();
                        }
                    }
                    else
                    {
                        Application.Current.Properties["IsLoggedIn"] = "True";
                        QuitLoginAndDisplayWrongCredentialsMessage();
                    }
                }
                else
                {
                    Application.Current.Properties["IsLoggedIn"] = "True";
                    QuitLoginAndDisplayGeneralErrorMessage();
                }
            }
            else
            {
                Application.Current.Properties["IsLoggedIn"] = "True";
                QuitLoginAndDisplayGeneralErrorMessage();
            }
        }

        /// <summary>
        /// Exposes whether the server enables OTP login, as read in LoadUserInfo.
        /// </summary>
        public bool isOTPEnabled
        {
            get { return _isOTPEnabled; }
            set { _isOTPEnabled = value; RaisePropertyChanged(); }
        }


        /// <summary>
        /// Same connectivity check as TryPerformAuthenticationAsync; it fetches and saves the
        /// instance info for the orgcode, then authenticates with the current fields.
        /// </summary>
        private async Task TryFetchUrlAndAuthenticateAsync()
        {
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                // Looks up instance info for Orgcode with the platform token, not a user token. On
                // OK the content goes to Data and to persistent settings; on any other outcome
                // authentication still runs with whatever instance info Data already holds.
                var instanceResponse = await App.servicesClient.GetInstanceInfoAsync(Data.platformBearerToken, Orgcode);
                if (instanceResponse != null && instanceResponse.StatusCode.Equals(HttpStatusCode.OK))
                {
                    Data.SetInstanceInfo(instanceResponse.Content);
                    await App.settingsManager.SaveInstanceInfoAsync(instanceResponse.Content);
                }
                await PerformAuthenticationAsync(Username, Password);
            }
            else
            {
                // Display error message:
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoginInProgress = false;
                    await CoreMethods.DisplayAlert(
                        AppStrings.General.NotConnectedAlertTitle,
                        AppStrings.General.NotConnectedAlertText,
                        AppStrings.General.NotConnectedAlertButtonText);
                });
            }
        }

        /// <summary>
        /// Both Quit helpers are called from background code. They move to the main thread, clear
        /// IsLoginInProgress and then show their alert.
        /// </summary>
        private void QuitLoginAndDisplayWrongCredentialsMessage()
        {
            // Return to main thread to display message:
            Device.BeginInvokeOnMainThread(async () =>
            {
                IsLoginInProgress = false;
                await DisplayWrongCredentialsMessageAsync();
            });
        }
        /// <summary>
        /// Awaiting keeps the caller until the wrong-credentials alert closes.
        /// </summary>
        private async Task DisplayWrongCredentialsMessageAsync()
        {
            await CoreMethods.DisplayAlert(AppStrings.Login.WrongCredentialsAlertTitle,
                                           AppStrings.Login.WrongCredentialsAlertText,
                                           AppStrings.Login.WrongCredentialsAlertButtonText);
        }
        private void QuitLoginAndDisplayGeneralErrorMessage()
        {
            // Return to main thread to display message:
            Device.BeginInvokeOnMainThread(async () =>
            {
                IsLoginInProgress = false;
                await DisplayGeneralErrorMessageAsync();
            });
        }
        private async Task DisplayGeneralErrorMessageAsync()
        {
            await CoreMethods.DisplayAlert(
                AppStrings.General.CatchAllAlertTitle,
                AppStrings.General.CatchAllAlertText,
                AppStrings.General.CatchAllAlertButtonText);
        }
        #endregion
    }
}
