/*
 * Runs a login screen: it binds username, password and orgcode fields, validates them, and
 * authenticates against remote services off the UI thread. When no instance URL is stored, or the
 * typed orgcode differs from the one that URL was stored for, login first obtains a platform
 * bearer token and instance info and applies branding colors, then authenticates the user;
 * otherwise it authenticates directly. A successful login stores tokens and profile data in static
 * Data and Models.Global members and switches the UI culture. Non-admin users are then sent to the
 * home page and their username and orgcode are saved to application properties. Every alert is
 * shown on the main thread, after IsLoginInProgress has been reset there.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;
using Newtonsoft.Json;
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.DataLayer;
using Plugin.Connectivity;
using FreshMvvm;
using FendaRex.Elnovia.Models;
using Plugin.Multilingual;
using System.Globalization;

namespace FendaRex.Elnovia.PageModels
{
    public class LoginPageModel_old : FreshBasePageModel
    {
        #region fields
       
        /// <summary>
        /// Filled by LoadUserInfo during Init and copied into the bound Username property so the
        /// field starts prefilled.
        /// </summary>
        private string savedUsername;
        private string savedOrgcode;
        /// <summary>
        /// Read in LoginCommand_Execute: an empty value forces the instance-info lookup before
        /// authentication.
        /// </summary>
        private string savedInstanceUrl;
        /// <summary>
        /// The orgcode the stored instance URL belongs to; a case-insensitive mismatch with the
        /// typed orgcode also forces the instance-info lookup.
        /// </summary>
        private string savedOrgcodeForInstanceUrl;
        /// <summary>
        /// Holds the Color last applied to the app resources in FetchInstanceUrlAsync, boxed as
        /// object.
        /// </summary>
        object color;

        #endregion

        #region methods

        /// <summary>
        /// FreshMvvm calls Init when this page model is pushed. It sets the localized texts, clears
        /// old validation messages and prefills the saved username and orgcode, so every entry to
        /// the page starts from the stored state.
        /// </summary>
        public override void Init(object initData)
        {
            // The base Init runs first so the FreshMvvm setup is complete before the bound
            // properties are assigned.
            base.Init(initData);

            // initialize the fields
            PageTitle = AppResources.LoginButtonText;
            ForgotPasswordButtonText = AppResources.ForgotPassword;
            LoginButtonText = AppResources.LoginButtonText;
            IsLoginInProgress = false;

            // set the text for the Activate account button
            ActivateAccountButtonText = AppResources.ActivateAccount;

            // subscribe to MessageCenter messages
            MessagingCenter.Subscribe<ActivateAccountPageModel>(this, AppConstants.MessageType.ActivationDone, async (sender) =>
            {
                
            });

            // hide any validity messages that have been previously shown
            HideValidityMessages();

            // get previously saved username and orgcode
            LoadUserInfo();
        }

        

        /// <summary>
        /// Clears all three messages so errors shown during an earlier visit do not reappear when
        /// the page is initialised again.
        /// </summary>
        private void HideValidityMessages()
        {
            UsernameValidityMessage = string.Empty;
            PasswordValidityMessage = string.Empty;
            OrgcodeValidityMessage = string.Empty;
        }

        /// <summary>
        /// Checks each field on its own rather than stopping at the first failure, so all missing
        /// fields are flagged at once. Filled fields get an empty message, which clears any earlier
        /// error.
        /// </summary>
        private void ShowOrHideValidityMessages()
        {
            // validate the username
            if (string.IsNullOrWhiteSpace(Username))
            {
                UsernameValidityMessage = AppResources.UserNameIsRequired;
            }
            else
            {
                UsernameValidityMessage = string.Empty;
            }

            // validate the password
            if (string.IsNullOrWhiteSpace(Password))
            {
                PasswordValidityMessage = AppResources.PleaseEnterAPassword;
            }
            else
            {
                PasswordValidityMessage = string.Empty;
            }

            // validate the orgcode
            if (string.IsNullOrWhiteSpace(Orgcode))
            {
                OrgcodeValidityMessage = AppResources.OrgcodeValidityMessage;
            }
            else
            {
                OrgcodeValidityMessage = string.Empty;
            }
        }

        /// <summary>
        /// Reads four keys from App.Current.Properties, using an empty string when a key is
        /// missing. The "as string" cast gives null if a stored value is not a string. Only
        /// Username and Orgcode reach the UI; the instance values stay private and are used for the
        /// comparison in LoginCommand_Execute.
        /// </summary>
        private void LoadUserInfo()
        {
            // get the saved username if it exists
            if (App.Current.Properties.ContainsKey(AppConstants.Settings.Username))
            {
                savedUsername = App.Current.Properties[AppConstants.Settings.Username] as string;
            }
            else
            {
                savedUsername = string.Empty;
            }
            Username = savedUsername;

            // get the saved orgcode if it exists
            if (App.Current.Properties.ContainsKey(AppConstants.Settings.Orgcode))
            {
                savedOrgcode = App.Current.Properties[AppConstants.Settings.Orgcode] as string;
            }
            else
            {
                savedOrgcode = string.Empty;
            }
            Orgcode = savedOrgcode;

            // get the saved instanceUrl if it exists
            if (App.Current.Properties.ContainsKey(AppConstants.Settings.InstanceUrl))
            {
                savedInstanceUrl = App.Current.Properties[AppConstants.Settings.InstanceUrl] as string;
            }
            else
            {
                savedInstanceUrl = string.Empty;
            }

            // get the saved orgcodeForInstanceUrl if it exists
            if (App.Current.Properties.ContainsKey(AppConstants.Settings.OrgcodeForInstanceUrl))
            {
                savedOrgcodeForInstanceUrl = App.Current.Properties[AppConstants.Settings.OrgcodeForInstanceUrl] as string;
            }
            else
            {
                savedOrgcodeForInstanceUrl = string.Empty;
            }
        }

        /// <summary>
        /// Declared async void, so callers cannot await it or see its exceptions; it is started
        /// through Task.Run only on the non-admin success path. It sets IsLoggedIn, username and
        /// orgcode in memory, and only SavePropertiesAsync at the end writes them to storage.
        /// </summary>
        private async void SaveUserInfoAsync()
        {
            var isLoggedIn = true;
            // save that the user is specifically logged in, this way when the app (re)initialises, we can skip the logic for user not logged in, which is used to store urls, etc.
            App.Current.Properties["IsLoggedIn"] = isLoggedIn;

            // save the username to Xamarin Forms properties, since that is persisted automatically when the app is closed
            if (App.Current.Properties.ContainsKey(AppConstants.Settings.Username))
            {
                // Dictionary Add throws when the key already exists, so ContainsKey decides
                // between replacing the value through the indexer and adding a new entry.
                App.Current.Properties[AppConstants.Settings.Username] = Username;
            }
            else
            {
                App.Current.Properties.Add(AppConstants.Settings.Username, Username);
            }

            // save the orgcode to Xamarin Forms properties, since that is persisted automatically when the app is closed
            if (App.Current.Properties.ContainsKey(AppConstants.Settings.Orgcode))
            {
                App.Current.Properties[AppConstants.Settings.Orgcode] = Orgcode;
            }
            else
            {
                App.Current.Properties.Add(AppConstants.Settings.Orgcode, Orgcode);
            }
            
            // persist the info
            await App.Current.SavePropertiesAsync();
        }

        #endregion

        #region properties

        /// <summary>
        /// Each bound property below follows the same pattern: a backing field plus a setter that
        /// raises PropertyChanged on every assignment, even when the value has not changed.
        /// </summary>
        private string _pageTitle;
        public string PageTitle
        {
            get
            {
                return _pageTitle;
            }
            set
            {
                _pageTitle = value;
                RaisePropertyChanged("PageTitle");
            }
        }

        private string _userName;
        public string Username
        {
            get
            {
                return _userName;
            }
            set
            {
                _userName = value;
                RaisePropertyChanged("Username");
            }
        }

        private string _usernameValidityMessage;
        public string UsernameValidityMessage
        {
            get
            {
                return _usernameValidityMessage;
            }
            set
            {
                _usernameValidityMessage = value;
                RaisePropertyChanged("UsernameValidityMessage");
            }
        }

        private string _password;
        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
                RaisePropertyChanged("Password");
            }
        }

        private string _passwordValidityMessage;
        public string PasswordValidityMessage
        {
            get
            {
                return _passwordValidityMessage;
            }
            set
            {
                _passwordValidityMessage = value;
                RaisePropertyChanged("PasswordValidityMessage");
            }
        }

        private string _orgcode;
        public string Orgcode
        {
            get
            {
                return _orgcode;
            }
            set
            {
                _orgcode = value;
                RaisePropertyChanged("Orgcode");
            }
        }

        private string _orgcodeValidityMessage;
        public string OrgcodeValidityMessage
        {
            get
            {
                return _orgcodeValidityMessage;
            }
            set
            {
                _orgcodeValidityMessage = value;
                RaisePropertyChanged("OrgcodeValidityMessage");
            }
        }

        private string _forgotPasswordButtonText;
        public string ForgotPasswordButtonText
        {
            get
            {
                return _forgotPasswordButtonText;
            }
            set
            {
                _forgotPasswordButtonText = value;
                RaisePropertyChanged("ForgotPasswordButtonText");
            }
        }

        private string _loginButtonText;
        public string LoginButtonText
        {
            get
            {
                return _loginButtonText;
            }
            set
            {
                _loginButtonText = value;
                RaisePropertyChanged("LoginButtonText");
            }
        }

        /// <summary>
        /// Set to true when a login attempt starts. It is set back to false on the main thread by
        /// the success path and by the alert paths, so the UI can show progress in between.
        /// </summary>
        private bool _isLoginInProgress;
        public bool IsLoginInProgress
        {
            get
            {
                return _isLoginInProgress;
            }
            set
            {
                _isLoginInProgress = value;
                RaisePropertyChanged("IsLoginInProgress");
            }
        }

        private string _activateAccountButtonText;
        public string ActivateAccountButtonText
        {
            get
            {
                return _activateAccountButtonText;
            }
            set
            {
                _activateAccountButtonText = value;
                RaisePropertyChanged("ActivateAccountButtonText");
            }
        }

        #endregion

        #region command

        /// <summary>
        /// Each read of this property builds a new Command that wraps the execute method.
        /// </summary>
        public Command ForgotPasswordCommand
        {
            get
            {
                return new Command(() =>
                {
                    ForgotPasswordCommand_Execute();
                });
            }
        }

        void ForgotPasswordCommand_Execute()
        {
            // Arguments are: no init data, not modal, animated.
            CoreMethods.PushPageModel<ForgotPasswordPageModel>(null, false, true);
        }
       
        public Command ActivateAccountCommand
        {
            get
            {
                return new Command(() =>
                {
                    ActivateAccountCommand_Execute();
                });
            }
        }

        void ActivateAccountCommand_Execute()
        {
            // Opens activation as a normal, animated page push with no data. The subscription made
            // in Init listens for the ActivationDone message from that page model.
            CoreMethods.PushPageModel<ActivateAccountPageModel>(null, false, true);
        }

        public Command LoginCommand
        {
            get
            {
                return new Command(() =>
                {
                    LoginCommand_Execute();
                });
            }
        }

        /// <summary>
        /// Validation messages are refreshed before the validity check, so a rejected attempt
        /// always shows why it was rejected. Network work is started with Task.Run and not awaited,
        /// so the command returns at once while the login runs on a background thread.
        /// </summary>
        void LoginCommand_Execute()
        {
            // if inputs are valid ...
            ShowOrHideValidityMessages();
            if (AreInputsValid())
            {
                // go ahead with login
                IsLoginInProgress = true;

                // Example: with a stored URL and savedOrgcodeForInstanceUrl "ABC", typing "abc"
                // matches under CurrentCultureIgnoreCase and goes straight to authentication,
                // while typing "XYZ" triggers the instance lookup first. Orgcode cannot be null
                // here because AreInputsValid has already passed.
                if (string.IsNullOrWhiteSpace(savedInstanceUrl) || !Orgcode.Equals(savedOrgcodeForInstanceUrl, StringComparison.CurrentCultureIgnoreCase))
                {
                    // we need to try and fetch the instance url to use for further requests
                    Task.Run(() => TryFetchUrlAndAuthenticateAsync());
                }
                else
                {
                    // we just need to authenticate
                    Task.Run(() => TryPerformAuthenticationAsync(Username, Password));
                }
            }
        }
        
        
        /// <summary>
        /// Returns true only when username, password and orgcode are all non-null and non-empty.
        /// </summary>
        private bool AreInputsValid()
        {
            bool inputsAreValid = false;

            // if inputs are valid ...
            if (!string.IsNullOrEmpty(Username) && !string.IsNullOrEmpty(Password) && !string.IsNullOrEmpty(Orgcode))
            {
                // go ahead with login
                inputsAreValid = true;
            }

            // return true or false
            return inputsAreValid;
        }

        /// <summary>
        /// Checks connectivity before any request. Because this runs on a background thread, the
        /// offline alert and the reset of IsLoginInProgress are queued to the main thread.
        /// </summary>
        private async Task TryPerformAuthenticationAsync(string username, string password)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                await PerformAuthenticationAsync(username, password);
            }
            else
            {
                Device.BeginInvokeOnMainThread(async () => 
                {
                    IsLoginInProgress = false;
                    await CoreMethods.DisplayAlert(AppResources.NotConnectedAlertTitle, AppResources.NotConnectedAlertText, AppResources.NotConnectedAlertButtonText);
                });
            }
        }

        /// <summary>
        /// First requests a token with the credentials. On OK with a token type of "bearer" it
        /// stores the token, fetches the profile, applies the profile culture and finishes the
        /// login on the main thread. BadRequest responses are mapped to specific alerts by their
        /// error code, and other statuses or a null response lead to the general error alert.
        /// </summary>
        private async Task PerformAuthenticationAsync(string username, string password)
        {
            // fetch a bearer token, passing in the username and password
            ServiceResponse response = await App.servicesClient.AuthenticateAsync(username, password);

            // does the services client regard our request to be valid
            if (response != null)
            {
                // is success status code returned ?
                if (response.StatusCode.Equals(HttpStatusCode.OK))
                {
                    // try and derserialize the content returned from the response
                    try
                    {
                        // try and deserialize the bearer token
                        BearerTokenResponse bearerTokenResponse = JsonConvert.DeserializeObject<BearerTokenResponse>(response.Content);

                        // is the returned token type "bearer" ?
                        if (bearerTokenResponse.TokenType.Equals(AppConstants.ApiConstants.TokenTypeBearer, StringComparison.OrdinalIgnoreCase))
                        {

                            // The user token is kept statically both as a plain access token and
                            // as the full response; the plain token authorises the profile request
                            // that follows.
                            Data.userBearerToken = bearerTokenResponse.AccessToken;
                            Data.bearerToken = bearerTokenResponse;


                            response = await App.servicesClient.FetchProfileInfoAsync(Data.userBearerToken);

                            if (response != null && response.StatusCode.Equals(HttpStatusCode.OK))
                            {
                                // The profile is stored in Models.Global.userdata, and its culture
                                // string sets both the multilingual plugin culture and
                                // AppResources.Culture, so later resource lookups use the user's
                                // language.
                                Models.Global.userdata = JsonConvert.DeserializeObject<UserData>(response.Content);
                                CrossMultilingual.Current.CurrentCultureInfo = new CultureInfo(Models.Global.userdata.culture);
                                AppResources.Culture = CrossMultilingual.Current.CurrentCultureInfo;
                                // Sends the culture string as the message sender, so subscribers
                                // to ProfileLanguageUpdated receive the new culture name.
                                MessagingCenter.Send(Models.Global.userdata.culture, AppConstants.MessageType.ProfileLanguageUpdated);

                                // The result is applied on the main thread because it changes
                                // bound properties and navigation.
                                Device.BeginInvokeOnMainThread(() => {

                                    IsLoginInProgress = false;

                                    // set up and store information about whether or not the user is logged in
                                    Data.isUserLoggedIn = true;

                                    // set the username
                                    Data.Username = username;

                                    // Only non-admin users reach the home page and have their
                                    // details saved. Admins get an alert and stay on the login
                                    // page, with progress already reset.
                                    if (Models.Global.userdata.isAdmin == false)
                                    {
                                        App.Current.HomePage();

                                        // Saving runs on the thread pool after navigation starts,
                                        // so the home page is shown without waiting for the
                                        // properties to be written.
                                        Task.Run(() => SaveUserInfoAsync());
                                    }

                                    else
                                    {
                                        // Already on the main thread; this queues the alert as a
                                        // separate work item that awaits the dialog.
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await CoreMethods.DisplayAlert(AppStrings.Login.IsadminAlertTitle, AppStrings.Login.IsadminAlertText, AppStrings.Login.IsadminAlertButtonText);
                                        });
                                    }


                                });
                            }
                            else
                            {
                                // A null or non-OK profile response after a valid token is treated
                                // as a general failure.
                                QuitLoginAndDisplayGeneralErrorMessage();
                            }
                        }
                    }
                    catch (JsonException) // catch json exceptions upon deserializing the payloadObject
                    {

                    }
                }
                // is the Bad Request status code returned ?
                else if (response.StatusCode.Equals(HttpStatusCode.BadRequest))
                {
                    // Marks the user as logged out in memory only; this branch does not call
                    // SavePropertiesAsync.
                    var isLoggedIn = false;
                    App.Current.Properties["IsLoggedIn"] = isLoggedIn;

                    // try and derserialize the content returned from the response
                    AuthBadRequestResponse authBadRequestResponse = null;
                    // Deserialization failures are swallowed and leave the response null, which
                    // falls through to the wrong-credentials alert below.
                    try
                    {
                        authBadRequestResponse = JsonConvert.DeserializeObject<AuthBadRequestResponse>(response.Content);
                    }
                    catch (Exception) { }

                    // did we find the bad request response
                    if (authBadRequestResponse != null && authBadRequestResponse.Error != null)
                    {

                        // Error codes are compared with the ordinal, case-sensitive String.Equals.
                        if (authBadRequestResponse.Error.Equals(AppConstants.AuthError.AccountLockedOut)) // locked out
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                IsLoginInProgress = false;

                                await CoreMethods.DisplayAlert(AppStrings.Login.LockedOutAlertTitle, AppStrings.Login.LockedOutAlertText, AppStrings.Login.LockedOutAlertButtonText);
                            });
                        }
                        else if (authBadRequestResponse.Error.Equals(AppConstants.AuthError.InvalidUserNameOrPassword)) // invalid username and/or password
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                IsLoginInProgress = false;

                                await CoreMethods.DisplayAlert(AppStrings.Login.InvalidUsernameAlertTitle, AppStrings.Login.InvalidUsernameAlertText, AppStrings.Login.InvalidUsernameAlertButtonText);
                            });
                        }
                        else if (authBadRequestResponse.Error.Equals(AppConstants.AuthError.AccountDisabled)) // account disabled
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                IsLoginInProgress = false;

                                // The server's ErrorDescription text is used as the alert message
                                // instead of a local string.
                                await CoreMethods.DisplayAlert(AppStrings.Login.AccountDisabledAlertTitle, authBadRequestResponse.ErrorDescription, AppStrings.Login.AccountDisabledAlertButtonText);
                            });
                        }
                        else if (authBadRequestResponse.Error.Equals(AppConstants.AuthError.PasswordExpired)) //Password Expired
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                IsLoginInProgress = false;

                                await CoreMethods.DisplayAlert(AppStrings.Login.PasswordExpiredAlertTitle, authBadRequestResponse.ErrorDescription, AppStrings.Login.PasswordExpiredAlertButtonText);
                                // The username is stored under the literal "Username" key before
                                // navigating, and the page model is pushed with true as its init
                                // data, not modal and animated, once the user closes the alert.
                                App.Current.Properties["Username"] = username;

                                await CoreMethods.PushPageModel<SecuritySettingsPageModel>(true, false, true);
                            });
                        }
                        else
                        {
                            // An error code not handled above is reported as wrong credentials,
                            // the same as a body with no error field.
                            QuitLoginAndDisplayWrongCredentialsMessage();
                        }
                    }
                    else
                    {
                        QuitLoginAndDisplayWrongCredentialsMessage();
                    }
                }
                else 
                {
                    // Any other status, such as a server error, shows the general error alert.
                    QuitLoginAndDisplayGeneralErrorMessage();
                }
            }
            else // exception occurred
            {
                // A null response from the services client is treated as a general failure.
                QuitLoginAndDisplayGeneralErrorMessage();
            }
        }

        /// <summary>
        /// Username and Password are read from the bound properties only after the lookup finishes,
        /// so edits made meanwhile would be used. NotFound from the lookup is treated as an unknown
        /// orgcode; any other non-OK status shows the general error.
        /// </summary>
        private async Task TryFetchUrlAndAuthenticateAsync()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // fetch the url
                HttpStatusCode statusCode = await FetchInstanceUrlAsync();

                // is success status code returned ?
                if (statusCode.Equals(HttpStatusCode.OK))
                {
                    await PerformAuthenticationAsync(Username, Password);
                }
                // is the Not Found status code returned ?
                else if (statusCode.Equals(HttpStatusCode.NotFound))
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        IsLoginInProgress = false;
                        await DisplayWrongOrgCodeMessageAsync();
                    });
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        IsLoginInProgress = false;
                        await DisplayGeneralErrorMessageAsync();
                    });
                }
            }
            else
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoginInProgress = false;
                    await CoreMethods.DisplayAlert(AppResources.NotConnectedAlertTitle, AppResources.NotConnectedAlertText, AppResources.NotConnectedAlertButtonText);
                });
            }
        }
        
        /// <summary>
        /// Works in two steps: it gets a platform bearer token, then requests instance info for the
        /// typed orgcode with that token. The status it returns comes from the last response
        /// received: the token response if no bearer token was obtained, otherwise the
        /// instance-info response, and ServiceUnavailable when that response is null. For example,
        /// a 404 from instance info makes the caller show the wrong-orgcode alert.
        /// </summary>
        private async Task<HttpStatusCode> FetchInstanceUrlAsync()
        {
            string bearerToken = string.Empty;
            string instanceUrl = string.Empty;

            bool gotBearerToken = false;
            bool gotInstanceUrl = false;

            // fetch the bearer token
            ServiceResponse response = await App.servicesClient.GetUserBearerTokenAsync();

            // does the services client regard our request to be valid
            if (response != null)
            {
                // is success status code returned ?
                if (response.StatusCode.Equals(HttpStatusCode.OK))
                {
                    // try and derserialize the content returned from the response
                    try
                    {
                        // try and deserialize the bearer token
                        BearerTokenResponse bearerTokenResponse = JsonConvert.DeserializeObject<BearerTokenResponse>(response.Content);

                        // is the returned token type "bearer" ?
                        if (bearerTokenResponse.TokenType.Equals(AppConstants.ApiConstants.TokenTypeBearer, StringComparison.OrdinalIgnoreCase))
                        {
                            // Reached only when the token type matches "bearer" ignoring case,
                            // which allows the instance-info request below.
                            gotBearerToken = true;
                           
                            // The platform token is kept statically apart from the user token set
                            // in PerformAuthenticationAsync.
                            Data.platformBearerToken = bearerTokenResponse.AccessToken;
                            bearerToken = Data.platformBearerToken; 

                        }
                    }
                    catch (JsonException) // catch json exceptions upon deserializing the payloadObject
                    {

                    }
                }
            }

            // did we find the bearer token
            if (gotBearerToken)
            {
                // fetch the instance url
                response = await App.servicesClient.GetInstanceInfoAsync(bearerToken, Orgcode);

                // does the services client regard our request to be valid
                if (response != null)
                {
                    // is success status code returned ?
                    if (response.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        // we need to try and get the various bits of instance info
                        // the instance url is stored within various static variables so that the rest of the app can use that to determine certain behaviour

                        Data.SetInstanceInfo(response.Content);
                        // The color lookup below reads Data.InstanceInfo, so it has to run after
                        // SetInstanceInfo. The raw content is then persisted through
                        // settingsManager and awaited, so authentication starts only after the
                        // save completes.
                        gotInstanceUrl = true;

                        try
                        {
                            // A hex string from the instance info is used when present, otherwise
                            // the fixed fallback hex value. Any parsing exception is swallowed so
                            // that a bad color value does not stop the instance info from being
                            // saved.
                            color = !string.IsNullOrEmpty(Data.InstanceInfo.PrimaryColor) ? Color.FromHex(Data.InstanceInfo.PrimaryColor) : Color.FromHex("#EE6431");
                            // The same color replaces three application-level resources, so views
                            // that look up these keys pick up the instance branding.
                            App.Current.Resources["primaryColor"] = color;
                            App.Current.Resources["sectionTitleColor"] = color;
                            App.Current.Resources["primaryButtonBackgroundColor"] = color;
                        }
                        catch (Exception) { }


                        // Asynchronously persist the data (since we know that it takes a bit of time) ...
                        await Task.Run(() => App.settingsManager.SaveInstanceInfoAsync(response.Content));
                    }
                }
            }

            // return back the status code, since that is important for the login process
            return response != null ? response.StatusCode : HttpStatusCode.ServiceUnavailable;
        }

        /// <summary>
        /// Can be called from background threads: the progress reset and the alert are both queued
        /// to the main thread.
        /// </summary>
        private void QuitLoginAndDisplayWrongCredentialsMessage()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                IsLoginInProgress = false;

                await DisplayWrongCredentialsMessageAsync();
            });
        }

        /// <summary>
        /// Only shows the alert; callers are responsible for being on the main thread and resetting
        /// progress.
        /// </summary>
        private async Task DisplayWrongCredentialsMessageAsync()
        {
            await CoreMethods.DisplayAlert(AppStrings.Login.WrongCredentialsAlertTitle, AppStrings.Login.WrongCredentialsAlertText, AppStrings.Login.WrongCredentialsAlertButtonText);
        }

        /// <summary>
        /// Shown when the instance lookup returns NotFound for the typed orgcode.
        /// </summary>
        private async Task DisplayWrongOrgCodeMessageAsync()
        {
            await CoreMethods.DisplayAlert(AppStrings.Login.WrongOrgCodeAlertTitle, AppStrings.Login.WrongOrgCodeAlertText, AppStrings.Login.WrongOrgCodeAlertButtonText);
        }

        /// <summary>
        /// Shared failure path for null responses, unexpected statuses and a failed profile fetch;
        /// it marshals to the main thread like the wrong-credentials variant.
        /// </summary>
        private void QuitLoginAndDisplayGeneralErrorMessage()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                IsLoginInProgress = false;

                await DisplayGeneralErrorMessageAsync();
            });
        }

        /// <summary>
        /// Uses AppResources strings, while the login-specific alerts use AppStrings.Login.
        /// </summary>
        private async Task DisplayGeneralErrorMessageAsync()
        {
            await CoreMethods.DisplayAlert(AppResources.CatchAllAlertTitle, AppResources.CatchAllAlertText, AppResources.CatchAllAlertButtonText);
        }

        #endregion
    }
}
