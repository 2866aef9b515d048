/*
 * Runs a login screen. Init loads the last username and org code from
 * Application.Current.Properties, and the login command checks the three inputs before handing
 * authentication to a worker task. PerformAuthenticationAsync calls App.servicesClient. On HTTP
 * 200 it stores the credentials, reads the bearer token from the response, fetches the profile to
 * set the app culture and switches to the home page. A 400 is mapped to locked-out,
 * expired-password or not-activated alerts, and other outcomes end in a wrong-credentials or
 * general error alert. The work runs off the UI thread, so IsLoginInProgress, the loading dialog
 * and alerts are updated through Device.BeginInvokeOnMainThread.
 */
using System;
using System.Globalization;
using System.Net;
using System.Threading.Tasks;
using Acr.UserDialogs;
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.DataLayer;
using FendaRex.Elnovia.Helpers;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.Pages;
using FreshMvvm;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Plugin.Multilingual;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FendaRex.Elnovia.PageModels
{
    /// <summary>
    /// FreshBasePageModel supplies CoreMethods, which is used here for navigation and alerts, and
    /// RaisePropertyChanged, which every property setter below calls.
    /// </summary>
    public class OTPLoginPageModel : FreshBasePageModel
    {
        /// <summary>
        /// Backing fields start as String.Empty, so bound views see empty text rather than null
        /// until Init assigns the localized strings.
        /// </summary>
        private string _pageTitle = String.Empty;
        private string _userName = String.Empty;
        private string _usernameValidityMessage = String.Empty;
        private string _forgotUserNameButtonText = String.Empty;

        private string _password = String.Empty;
        private string _passwordValidityMessage = String.Empty;
        private string _orgcode = String.Empty;
        private string _orgcodeValidityMessage = String.Empty;
        private string _forgotPasswordButtonText = String.Empty;
        private string _loginButtonText = String.Empty;
        private string _activateAccountButtonText = String.Empty;
        private string _registerAccoutnButtonText = String.Empty;

        /// <summary>
        /// These are filled only by LoadUserInfo. savedInstanceUrl and savedOrgcodeForInstanceUrl
        /// are never written in this class; they only choose the authentication path in
        /// LoginCommand_Execute.
        /// </summary>
        private string savedUsername;
        private string savedOrgcode;
        private string savedInstanceUrl;
        private string savedOrgcodeForInstanceUrl;

        private bool _isLoginInProgress = false;
        FreshNavigationContainer MainPage;

        /// <summary>
        /// FreshMvvm calls this when the page model is created. It resets the screen to an idle
        /// state by clearing the progress flag, any loading dialog left from an earlier attempt and
        /// the validation text, then restores the saved user info. ForgotUserNameButtonText and
        /// ActivateAccountButtonText are not set here and stay empty.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);

            PageTitle = AppStrings.Login.PageTitle;
            ForgotPasswordButtonText = AppStrings.Login.ForgotPasswordButtonText;
            LoginButtonText = AppStrings.Login.LoginButtonText;
            IsLoginInProgress = false;
            UserDialogs.Instance.HideLoading();
            RegisterAccountButtonText = AppStrings.Login.RegisterAccountButtonText;
            HideValidityMessages();
            LoadUserInfo();
        }

        private void HideValidityMessages()
        {
            UsernameValidityMessage = String.Empty;
            PasswordValidityMessage = String.Empty;
            OrgcodeValidityMessage = String.Empty;
        }

        /// <summary>
        /// Each field that is null, empty or whitespace gets a translated prompt, and every other
        /// field has its message cleared, so a second attempt removes prompts that no longer apply.
        /// </summary>
        private void ShowOrHideValidityMessages()
        {
            // Orgcode is overwritten with a fixed code before the checks. The org-code message is
            // therefore always cleared, the org code restored by LoadUserInfo is replaced on every
            // attempt, and this fixed value is what LoginCommand_Execute compares with
            // savedOrgcodeForInstanceUrl.
            Orgcode = "HPSH";
            if (String.IsNullOrWhiteSpace(Username))
                UsernameValidityMessage = Global.Translate("PleaseEnterAUserName");
            else
                UsernameValidityMessage = String.Empty;

            if (String.IsNullOrWhiteSpace(Password))
                PasswordValidityMessage = Global.Translate("PleaseEnterAPassword");
            else
                PasswordValidityMessage = String.Empty;

            if (String.IsNullOrWhiteSpace(Orgcode))
                OrgcodeValidityMessage = Global.Translate("PleaseEnterAOrganizationCode");
            else
                OrgcodeValidityMessage = String.Empty;
        }

        /// <summary>
        /// A missing key yields String.Empty. A stored value that is not a string yields null
        /// through the as cast, and for Username or Orgcode that null is passed to the bound
        /// property.
        /// </summary>
        private void LoadUserInfo()
        {
            if (Application.Current.Properties.ContainsKey(AppConstants.Settings.Username))
                savedUsername = Application.Current.Properties[AppConstants.Settings.Username] as String;
            else
                savedUsername = String.Empty;

            Username = savedUsername;

            if (Application.Current.Properties.ContainsKey(AppConstants.Settings.Orgcode))
                savedOrgcode = Application.Current.Properties[AppConstants.Settings.Orgcode] as String;
            else
                savedOrgcode = String.Empty;

            Orgcode = savedOrgcode;

            if (Application.Current.Properties.ContainsKey(AppConstants.Settings.InstanceUrl))
                savedInstanceUrl = Application.Current.Properties[AppConstants.Settings.InstanceUrl] as String;
            else
                savedInstanceUrl = String.Empty;

            if (Application.Current.Properties.ContainsKey(AppConstants.Settings.OrgcodeForInstanceUrl))
                savedOrgcodeForInstanceUrl = Application.Current.Properties[AppConstants.Settings.OrgcodeForInstanceUrl] as String;
            else
                savedOrgcodeForInstanceUrl = String.Empty;
        }

        /// <summary>
        /// Each key is updated in place when it exists and added only when it is new, because Add
        /// on the property dictionary throws for a duplicate key. SavePropertiesAsync then persists
        /// the whole dictionary.
        /// </summary>
        private async void SaveUserInfoAsync()
        {
            // This literal "IsLoggedIn" key lives in the property dictionary and is separate from
            // the "IsLoggedIn" entry that PerformAuthenticationAsync writes to SecureStorage.
            Application.Current.Properties["IsLoggedIn"] = "True";

            if (Application.Current.Properties.ContainsKey(AppConstants.Settings.Username))
                Application.Current.Properties[AppConstants.Settings.Username] = Username;
            else
                Application.Current.Properties.Add(AppConstants.Settings.Username, Username);

            if (Application.Current.Properties.ContainsKey(AppConstants.Settings.Orgcode))
                Application.Current.Properties[AppConstants.Settings.Orgcode] = Orgcode;
            else
                Application.Current.Properties.Add(AppConstants.Settings.Orgcode, Orgcode);

            await Application.Current.SavePropertiesAsync();
        }

        /// <summary>
        /// Every bindable property below follows the same pattern: store the value, then raise
        /// PropertyChanged unconditionally, even when the value is unchanged.
        /// </summary>
        public String PageTitle
        {
            get { return _pageTitle; }
            set { _pageTitle = value; RaisePropertyChanged(nameof(PageTitle)); }
        }

        public String Username
        {
            get { return _userName; }
            set { _userName = value; RaisePropertyChanged(nameof(Username)); }
        }

        public String UsernameValidityMessage
        {
            get { return _usernameValidityMessage; }
            set { _usernameValidityMessage = value; RaisePropertyChanged(nameof(UsernameValidityMessage)); }
        }

        public String ForgotUserNameButtonText
        {
            get { return _forgotUserNameButtonText; }
            set { _forgotUserNameButtonText = value; RaisePropertyChanged(nameof(ForgotUserNameButtonText)); }
        }

        public String Password
        {
            get { return _password; }
            set { _password = value; RaisePropertyChanged(nameof(Password)); }
        }

        public String PasswordValidityMessage
        {
            get { return _passwordValidityMessage; }
            set { _passwordValidityMessage = value; RaisePropertyChanged(nameof(PasswordValidityMessage)); }
        }

        public String Orgcode
        {
            get { return _orgcode; }
            set { _orgcode = value; RaisePropertyChanged(nameof(Orgcode)); }
        }

        public String OrgcodeValidityMessage
        {
            get { return _orgcodeValidityMessage; }
            set { _orgcodeValidityMessage = value; RaisePropertyChanged(nameof(OrgcodeValidityMessage)); }
        }

        public String ForgotPasswordButtonText
        {
            get { return _forgotPasswordButtonText; }
            set { _forgotPasswordButtonText = value; RaisePropertyChanged(nameof(ForgotPasswordButtonText)); }
        }

        public String LoginButtonText
        {
            get { return _loginButtonText; }
            set { _loginButtonText = value; RaisePropertyChanged(nameof(LoginButtonText)); }
        }

        /// <summary>
        /// Set to true when a login starts and reset to false by the outcome paths of the
        /// authentication flow. Some of those resets run on worker threads, outside any main-thread
        /// callback.
        /// </summary>
        public Boolean IsLoginInProgress
        {
            get { return _isLoginInProgress; }
            set { _isLoginInProgress = value; RaisePropertyChanged(nameof(IsLoginInProgress)); }
        }

        public String ActivateAccountButtonText
        {
            get { return _activateAccountButtonText; }
            set { _activateAccountButtonText = value; RaisePropertyChanged(nameof(ActivateAccountButtonText)); }
        }

        public String RegisterAccountButtonText
        {
            get { return _registerAccoutnButtonText; }
            set { _registerAccoutnButtonText = value; RaisePropertyChanged(nameof(RegisterAccountButtonText)); }
        }

        /// <summary>
        /// Each read builds a new Command, so a binding that reads the property twice receives two
        /// distinct command instances.
        /// </summary>
        public Command ForgotPasswordCommand
        {
            get { return new Command(() => ForgotPasswordCommand_Execute()); }
        }

        /// <summary>
        /// Resolves the forgot-password page together with its page model and wraps it in a new
        /// navigation container. On the UI thread it then replaces Application.Current.MainPage
        /// with that container, so the login page leaves the root instead of being pushed onto a
        /// stack.
        /// </summary>
        private async void ForgotPasswordCommand_Execute()
        {
            try
            {
                Page forgotPasswordPage = FreshPageModelResolver.ResolvePageModel<ForgotPasswordPageModel>();
                FreshNavigationContainer basicNavContainer = new FreshNavigationContainer(forgotPasswordPage);
                NavigationPage nav = new NavigationPage(basicNavContainer);

                Device.BeginInvokeOnMainThread(async () =>
                {
                    Application.Current.MainPage = basicNavContainer;

                });
            }
            catch (Exception e)
            {
            }
        }



        public Command ActivateAccountCommand
        {
            get { return new Command(() => ActivateAccountCommand_Execute()); }
        }


        public Command RegisterAccount
        {
            get { return new Command(() => { }); }
        }

        public Command ForgotUserNameCommand
        {
            get { return new Command(() => ForgotUserNameCommand_Execute()); }
        }

        /// <summary>
        /// Unlike forgot-password, this pushes onto the current navigation stack, so the user can
        /// go back to the login page.
        /// </summary>
        private void ForgotUserNameCommand_Execute()
        {
            CoreMethods.PushPageModel<ForgotUserNamePageModel>();
        }

        public Command Tapped
        {
            get { return new Command(() => TappedCommand_Execute()); }
        }

        private void TappedCommand_Execute()
        {


        }

        public Command PrivacyLinkTapped
        {
            get { return new Command(() => PrivacyLinkTapped_Execute()); }
        }

        /// <summary>
        /// Opens a fixed privacy page in the device's browser through Device.OpenUri.
        /// </summary>
        private void PrivacyLinkTapped_Execute()
        {
            Device.OpenUri(new Uri("https://ssl.portal.example/us/en/privacy/ww-privacy.html"));

        }
        public Command TermsLinkTapped
        {
            get { return new Command(() => TermsLinkTapped_Execute()); }
        }

        /// <summary>
        /// The address is a plain string concatenation, so platformSiteUrl must end with a slash
        /// for the appended path to form the expected address.
        /// </summary>
        private void TermsLinkTapped_Execute()
        {
            Device.OpenUri(new Uri(AppConstants.urlQuavivia.platformSiteUrl + "legalpage/index/TermsOfUse"));

        }
        /// <summary>
        /// The ActivationDone subscription is registered before the activation page is pushed, so a
        /// message sent while that page is open is received. When it arrives, the activation page
        /// is popped through PopPageModel(true, true).
        /// </summary>
        private void ActivateAccountCommand_Execute()
        {
            MessagingCenter.Subscribe<FendaRex.Elnovia.PageModels.ActivateAccountPageModel>(this,
                AppConstants.MessageType.ActivationDone, async (sender) =>
                {
                    await CoreMethods.PopPageModel(true, true);
                    
                });
            
            CoreMethods.PushPageModel<ActivateAccountPageModel>();
        }

        public Command LoginCommand
        {
            get { return new Command(() => LoginCommand_Execute()); }
        }

        /// <summary>
        /// Validation messages are refreshed first, and nothing else happens unless AreInputsValid
        /// passes. The Task.Run results are not awaited, so this returns immediately while the
        /// loading dialog stays up until an outcome path hides it.
        /// </summary>
        private async void LoginCommand_Execute()
        {

            ShowOrHideValidityMessages();
            // AreInputsValid tests IsNullOrEmpty while the messages use IsNullOrWhiteSpace. A
            // username of only spaces therefore shows the prompt yet still passes here, and login
            // proceeds with it.
            if (AreInputsValid())
            {
                IsLoginInProgress = true;
                UserDialogs.Instance.ShowLoading(AppResources.PleaseWait__, MaskType.Gradient);
                // Authentication is started directly when a saved instance URL exists and the current
                // org code matches the org code it was saved for, ignoring case; otherwise it goes
                // through TryFetchUrlAndAuthenticateAsync. The call runs on
                // a worker thread, so every UI update further down is marshalled back.
                if (!String.IsNullOrWhiteSpace(savedInstanceUrl) &&
                    Orgcode.Equals(savedOrgcodeForInstanceUrl,
                    StringComparison.CurrentCultureIgnoreCase))
                    Task.Run(() => TryPerformAuthenticationAsync(Username, Password));
                else
                    Task.Run(() => TryFetchUrlAndAuthenticateAsync());
            }

        }

        /// <summary>
        /// Replaces the root page with the drawer page. The success path in
        /// PerformAuthenticationAsync reaches the home page through App.Current.HomePage() rather
        /// than through this method.
        /// </summary>
        public void HomePage()
        {
            Application.Current.MainPage = new FendaRex.Elnovia.Pages.LeftDrawerPage();
        }
        private Boolean AreInputsValid()
        {
            Boolean result = false;
            if (!String.IsNullOrEmpty(Username) && !String.IsNullOrEmpty(Password) && !String.IsNullOrEmpty(Orgcode))
                result = true;

            return result;
        }

        /// <summary>
        /// The connectivity check runs before any service call. When offline, the flag is cleared
        /// on the worker thread, and the loading dialog is hidden and the not-connected alert shown
        /// on the UI thread.
        /// </summary>
        private async Task TryPerformAuthenticationAsync(String username, String password)
        {
            if (CrossConnectivity.Current.IsConnected)
                await PerformAuthenticationAsync(username, password);
            else
            {
                IsLoginInProgress = false;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    UserDialogs.Instance.HideLoading();
                    await CoreMethods.DisplayAlert(AppStrings.General.NotConnectedAlertTitle, AppStrings.General.NotConnectedAlertText, AppStrings.General.NotConnectedAlertButtonText);
                });
            }
        }

        /// <summary>
        /// Outcomes by response: HTTP 200 runs the success callback; 400 maps known error codes to
        /// specific alerts; a null response or any other status stores "False" for IsLoggedIn and
        /// shows the general error. The outer catch covers only code that runs in this method, not
        /// the BeginInvokeOnMainThread callbacks, which run later on the UI thread.
        /// </summary>
        private async Task PerformAuthenticationAsync(String username, String password)
        {
            try
            {
                ServiceResponse response = await App.servicesClient.AuthenticateAsync(username, password);

                if (response != null)
                {
                    //Check returned status code; if OK, check response content for tokentype and accesstoken 
                    if (response.StatusCode.Equals(HttpStatusCode.OK))
                    {

                        // The whole success path runs as one UI-thread callback that this method
                        // does not wait for, so the HideLoading after it can run before the
                        // callback has finished.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            IsLoginInProgress = false;
                            Data.isUserLoggedIn = true;
                            Data.Username = username;

                            // Username, password and login flag go to SecureStorage under fixed
                            // keys; these are separate from the Properties entries written by
                            // SaveUserInfoAsync.
                            await Xamarin.Essentials.SecureStorage.SetAsync("Username", username);
                            await Xamarin.Essentials.SecureStorage.SetAsync("Password", password);
                            await Xamarin.Essentials.SecureStorage.SetAsync("IsLoggedIn", "True");
                            string bearerToken = String.Empty;
                            Boolean isBearerTokenFetchSuccessful = false;
                            // authUri is the service root joined to the auth service path; it
                            // scopes the access_token cookie added to Data.CookieJar.
                            Uri authUri = new Uri(Networking.ServicesClient.servicesRoot + Constants.AppConstants.Urls.AuthServicePath);


                            if (String.IsNullOrEmpty(Data.userBearerToken))
                            {

                                ServiceResponse bearerTokenResponse = await App.servicesClient.GetUserBearerTokenAsync();
                            }

                            if (response.StatusCode.Equals(HttpStatusCode.OK))
                            {
                                try
                                {
                                    // SaveUserInfoAsync is async void, so this task completes once
                                    // that method reaches its first await, not when
                                    // SavePropertiesAsync has persisted the values.
                                    Task saveUserInfoTask = Task.Run(SaveUserInfoAsync);
                                    await saveUserInfoTask;

                                    // The token is parsed from the authentication response itself.
                                    // Only a TokenType equal to the bearer constant, ignoring
                                    // case, is accepted; it is then stored in Data, added as the
                                    // access_token cookie and marks the fetch successful. A
                                    // JsonException leaves the flag false, so the profile step is
                                    // skipped.
                                    BearerTokenResponse bearerTokenResponse = JsonConvert.DeserializeObject<BearerTokenResponse>(response.Content);

                                    if (bearerTokenResponse.TokenType.Equals(AppConstants.ApiConstants.TokenTypeBearer,
                                        StringComparison.OrdinalIgnoreCase))
                                    {
                                        Data.userBearerToken = bearerTokenResponse.AccessToken;
                                        Data.CookieJar.Add(authUri, new System.Net.Cookie("access_token", $"{Data.userBearerToken}", "/"));
                                        bearerToken = Data.userBearerToken;
                                        isBearerTokenFetchSuccessful = true;
                                    }
                                }
                                catch (JsonException)
                                {

                                }
                            }
                            else
                            {
                                SecureStorage.RemoveAll();
                            }




                            // The profile step runs only after a bearer token was accepted. For a
                            // profile culture of "en-US", ChangedCulture becomes "en" and
                            // currentCulture stays "en-US". The same CultureInfo is applied to the
                            // multilingual plugin and AppResources, so later resource lookups
                            // follow it.
                            if (isBearerTokenFetchSuccessful)
                            {
                                try
                                {
                                    ServiceResponse profileResponse = await App.servicesClient.FetchProfileInfoAsync(bearerToken);
                                    Global.userdata = JsonConvert.DeserializeObject<UserData>(profileResponse.Content);

                                    Global.ChangedCulture = Global.userdata.culture.Split('-')[0].ToLower();
                                    Global.currentCulture = Global.userdata.culture;

                                    CrossMultilingual.Current.CurrentCultureInfo = new CultureInfo(Global.userdata.culture);
                                    AppResources.Culture = CrossMultilingual.Current.CurrentCultureInfo;
                                }
                                catch (Exception)
                                {
                                    UserDialogs.Instance.HideLoading();
                                }
                            }

                            // The home page is shown whether or not the token and profile steps
                            // succeeded, as long as the status was 200.
                            App.Current.HomePage();
                        });
                        UserDialogs.Instance.HideLoading();
                    }
                    else
                    {

                        // Error codes are compared with exact, case-sensitive Equals against three
                        // known values. A body that fails to deserialize, a null Error or an
                        // unknown code falls through to the wrong-credentials alert below.
                        if (response.StatusCode.Equals(HttpStatusCode.BadRequest))
                        {

                            // The loading dialog is hidden here, before the branches, which is why
                            // the expired-password and not-activated callbacks only reset
                            // IsLoginInProgress.
                            await Xamarin.Essentials.SecureStorage.SetAsync("IsLoggedIn", "False");
                            UserDialogs.Instance.HideLoading();
                            AuthBadRequestResponse badRequestResponse = null;
                            try
                            {
                                badRequestResponse = JsonConvert.DeserializeObject<AuthBadRequestResponse>(response.Content);
                            }
                            catch (Exception e)
                            {

                            }

                            if (badRequestResponse != null && badRequestResponse.Error != null)
                            {
                                // Each matched branch returns right after queuing its callback, so
                                // the fallback writes and the wrong-credentials alert below are
                                // skipped.
                                if (badRequestResponse.Error.Equals(AppConstants.AuthError.AccountLockedOut))
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {


                                        IsLoginInProgress = false;
                                        UserDialogs.Instance.HideLoading();
                                        await CoreMethods.DisplayAlert(AppStrings.Login.LockedOutAlertTitle, badRequestResponse.ErrorDescription, AppStrings.Login.LockedOutAlertButtonText);
                                    });
                                    return;
                                }

                                // After the alert is dismissed, the username is kept in
                                // SecureStorage and the security settings page is pushed, where
                                // the password can be changed.
                                if (badRequestResponse.Error.Equals(AppConstants.AuthError.PasswordExpired))
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        IsLoginInProgress = false;
                                        await CoreMethods.DisplayAlert(AppStrings.Login.PasswordExpiredAlertTitle, badRequestResponse.ErrorDescription, AppStrings.Login.PasswordExpiredAlertButtonText);
                                        await Xamarin.Essentials.SecureStorage.SetAsync("Username", username);
                                        await CoreMethods.PushPageModel<SecuritySettingsPageModel>(true);

                                    });
                                    return;
                                }

                                if (badRequestResponse.Error.Equals(AppConstants.AuthError.AccountNotActivated))
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        IsLoginInProgress = false;
                                        await CoreMethods.DisplayAlert(AppStrings.Login.AccountNotActivated, badRequestResponse.ErrorDescription, AppStrings.Login.AccountDisabledAlertButtonText);

                                    });
                                    return;
                                }
                            }


                            // This fallback is reached only for a 400 that matched none of the
                            // known error codes.
                            await Xamarin.Essentials.SecureStorage.SetAsync("IsLoggedIn", "False");
                            QuitLoginAndDisplayWrongCredentialsMessage();
                            return;
                        }

                        // Reached for any status other than 200 or 400, for example 500 or 401,
                        // and handled the same way as a null response.
                        UserDialogs.Instance.HideLoading();
                        await Xamarin.Essentials.SecureStorage.SetAsync("IsLoggedIn", "False");
                        QuitLoginAndDisplayGeneralErrorMessage();
                    }
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                    await Xamarin.Essentials.SecureStorage.SetAsync("IsLoggedIn", "False");
                    QuitLoginAndDisplayGeneralErrorMessage();
                }
            }
            catch (Exception)
            {
                QuitLoginAndDisplayGeneralErrorMessage();
            }
        }

        /// <summary>
        /// Checks connectivity, then runs TryPerformAuthenticationAsync on another worker task and
        /// waits for it; that method repeats the connectivity check. The HideLoading after it runs
        /// when that task returns, which can be before the success callback has run.
        /// </summary>
        private async Task TryFetchUrlAndAuthenticateAsync()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                await Task.Run(() => TryPerformAuthenticationAsync(Username, Password));
                UserDialogs.Instance.HideLoading();
            }
            else
            {
                // The offline branch matches TryPerformAuthenticationAsync: the flag is cleared on
                // the worker thread, and the dialog is hidden and the alert shown on the UI
                // thread.
                IsLoginInProgress = false;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    UserDialogs.Instance.HideLoading();
                    await CoreMethods.DisplayAlert(AppStrings.General.NotConnectedAlertTitle, AppStrings.General.NotConnectedAlertText, AppStrings.General.NotConnectedAlertButtonText);
                });
            }
        }

        /// <summary>
        /// Both Quit helpers queue their work on the UI thread, so callers on worker threads can
        /// use them; each clears the progress flag and hides the loading dialog before the alert
        /// appears.
        /// </summary>
        private void QuitLoginAndDisplayWrongCredentialsMessage()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                IsLoginInProgress = false;
                UserDialogs.Instance.HideLoading();

                await DisplayWrongCredentialsMessageAsync();
            });
        }
        private async Task DisplayWrongCredentialsMessageAsync()
        {
            await CoreMethods.DisplayAlert(AppStrings.Login.WrongCredentialsAlertTitle, AppStrings.Login.WrongCredentialsAlertText, AppStrings.Login.WrongCredentialsAlertButtonText);
        }

        private void QuitLoginAndDisplayGeneralErrorMessage()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                IsLoginInProgress = false;
                UserDialogs.Instance.HideLoading();

                await DisplayGeneralErrorMessageAsync();
            });
        }

        /// <summary>
        /// HideLoading is repeated here so that a caller which skipped the Quit helper still has no
        /// loading dialog covering the alert.
        /// </summary>
        private async Task DisplayGeneralErrorMessageAsync()
        {
            UserDialogs.Instance.HideLoading();
            await CoreMethods.DisplayAlert(AppStrings.General.CatchAllAlertTitle, AppStrings.General.CatchAllAlertText, AppStrings.General.CatchAllAlertButtonText);
        }
    }
}
