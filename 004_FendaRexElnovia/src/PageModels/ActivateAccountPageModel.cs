/*
 * Drives a two-stage account activation screen built on FreshMvvm. The first stage checks the
 * identifier, which is a mobile number, an email or a user name depending on
 * AppConstants.Settings.ActivateType, and then either requests an OTP or validates the entered
 * code through App.servicesClient. The second stage collects a password pair and a security
 * question and answer, and submits them through ActivateAsync. ValidateCommand runs the first
 * stage on a thread-pool thread, and the validate button's caption decides the step: "Send OTP"
 * requests a code, any other caption validates it. A successful validation fills the profile
 * properties, stores user data through Data and App.settingsManager, and sets IsValidationDone,
 * which also switches the page title. Server failures become alerts posted to the main thread, and
 * the class writes shared static settings such as isOTPActivate, activateRefID and loginMode as it
 * goes.
 */
using System;
using System.Collections.ObjectModel;
using System.Net;
using System.Threading.Tasks;
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.DataLayer;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.OTP_Service;
using FendaRex.Elnovia.Pages;
using FendaRex.Elnovia.Util;

using FreshMvvm;
using Xamarin.Forms;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Acr.UserDialogs;
using System.Text.RegularExpressions;
using Plugin.Multilingual;
using Com.OneSignal;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace FendaRex.Elnovia.PageModels
{
    /// <summary>
    /// Page model bound to ActivateAccountPage; Init hands the page a reference back to this
    /// instance, and the bindable properties below raise PropertyChanged from their setters so the
    /// page refreshes whenever a value is assigned.
    /// </summary>
    public class ActivateAccountPageModel : FreshBasePageModel
    {
        /// <summary>
        /// Last OTP validation response; PerformValidationAsync copies its user data into the bound
        /// properties and Data.UserInfo, and later reads its ActivationCode after the awaited
        /// profile call, so it has to outlive the local scope.
        /// </summary>
        private FendaRex.Elnovia.Models.actOtpResponse fillActCode;
        #region fields
        /// <summary>
        /// Backing fields for the bound text properties; each ...ValidityMessage field holds the
        /// error text shown under its input, with string.Empty meaning no error is displayed.
        /// </summary>
        private string _pageTitle, _userName, _usernameValidityMessage,
            _actcode, _actcodeValidityMessage, _firstName, _LastName, _CompanyName,
            _Email, _MobileNumber, _orgcode, _orgcodeValidityMessage, _panNumber, _panNumberValidityMessage,
            _gstNumber, _gstNumberValidityMessage, _primarylangValidityMessage,
             _preflang2ValidityMessage, _preflang3ValidityMessage,
            _jobRole, _validateButtonText, _termsConditionsButtonText, _privacyPolicyButtonText, _loginButtonText, _password1, _password1ValidityMessage,
            _password2, _password2ValidityMessage, _passwordMismatchMessage, _secQuestionPickerTitle, _selectedSecQuestion,
            _secQuestionValidityMessage, _secAnswer, _secAnswerValidityMessage, _activateButtonText;

        /// <summary>
        /// Flags that gate the UI flow; _isValidateButtonEnabled is recalculated by
        /// SetIsValidateButtonEnabled from the consent and progress flags instead of being set by
        /// the page.
        /// </summary>
        private bool _isTermsConsentGiven, _isValidateButtonEnabled, _isValidationInProgress, _isValidationDone, _isOTPEnabled, _canResendOTP, _isActivationInProgress;

        /// <summary>
        /// Languages preselected from the user's profile after validation; each one is taken from
        /// languageResponse.platformLanguages by matching culture or name, so it is always a list
        /// entry, not a new object.
        /// </summary>
        private FendaRex.Elnovia.Models.Platformlanguage _primaryLang, _preferredLang2, _preferredLang3;

        /// <summary>
        /// Colours for the two password hints: the info colour while a hint is only informational,
        /// the error colour after ShowInputValidityMessages finds a password that fails
        /// StringUtil.IsValidPassword.
        /// </summary>
        private Color _password1ValidityMessageColor, _password2ValidityMessageColor;

        /// <summary>
        /// Security question choices, filled once in Init from
        /// AppStrings.SecuritySettingsCreation.Questions.
        /// </summary>
        private ObservableCollection<string> _secQuestions;
        #endregion

        #region init
        /// <summary>
        /// Runs when FreshMvvm creates the page model. It sets the captions, clears the first-stage
        /// error text, wires the page back to this instance and starts the OTP-capability lookup
        /// without waiting for it, so isOTPEnabled can change after the page is already shown.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);

            // Initial caption. TryFetchInstanceUrlAndValidate sends an OTP only while the caption
            // equals the literal "Send OTP", so the value of this resource decides which step the
            // first tap runs.
            ValidateButtonText = AppStrings.ActivateAccount.ValidateButtonText;

            IsActivationInProgress = false;
            // The IsValidationDone setter calls SetPageTitle, so this assignment also gives the
            // page its pre-validation title.
            IsValidationDone = false;
            TermsConditionsButtonText = AppStrings.ActivateAccount.TermsConditionsLinkCaption;
            PrivacyPolicyButtonText = AppStrings.ActivateAccount.PrivacyPolicyLinkCaption;
            LoginButtonText = AppStrings.ActivateAccount.LoginButtonText;
            // Clears only the username, activation code and organisation code messages; the
            // password and security messages are cleared later in SetPostValidationUi.
            HideValidityMessages();

            ((ActivateAccountPage)CurrentPage).pageModel = this;

            SecQuestionPickerTitle = AppStrings.SecuritySettingsCreation.SecQuestionPickerTitle;

            // Builds a new ObservableCollection from the question list, so the picker binds to a
            // collection owned by this page model rather than to the shared string array.
            SecQuestions = new ObservableCollection<string>(AppStrings.SecuritySettingsCreation.Questions);

            ActivateButtonText = AppStrings.SecuritySettingsCreation.ActivateButtonText;

            IsActivationInProgress = false;


            // setOTPVisibility is async void, so Init returns before the language request
            // completes and nothing here waits for isOTPEnabled to be set.
            setOTPVisibility();
            // Copies any code published under Events.VerificationCode into Actcode. The copy is
            // posted to the main thread because the publisher may run on another thread, and the
            // bound entry then shows the code without typing.
            MessagingCenter.Subscribe<Application, string>(this, Events.VerificationCode.ToString(), (sender, code) => Device.BeginInvokeOnMainThread(() => Actcode = code));
        }
        #endregion
        #region props
        /// <summary>
        /// Assigned only through SetPageTitle, which the IsValidationDone setter calls, so the
        /// title always follows the validation stage.
        /// </summary>
        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                _pageTitle = value;
                RaisePropertyChanged(nameof(PageTitle));
            }
        }
        /// <summary>
        /// UserName
        /// </summary>
        public string Username
        {
            // Holds the typed identifier. AreInputsValid reads it as a mobile number, an email or
            // a plain user name depending on ActivateType, and after a successful OTP validation
            // it is overwritten with Models.Global.userdata.username.
            get { return _userName; }
            set
            {
                _userName = value;
                RaisePropertyChanged(nameof(Username));
            }
        }

        public string UsernameValidityMessage
        {
            get { return _usernameValidityMessage; }
            set
            {
                _usernameValidityMessage = value;
                RaisePropertyChanged(nameof(UsernameValidityMessage));
            }
        }
        /// <summary>
        /// ActivationCode
        /// </summary>
        public string Actcode
        {
            // Holds the typed activation code or OTP. MessagingCenter can also fill it, and after
            // a successful OTP validation it is replaced by the server's ActivationCode, which
            // ActivateAccountAsync then sends.
            get { return _actcode; }
            set
            {
                _actcode = value;
                RaisePropertyChanged(nameof(Actcode));
            }
        }

        public string ActcodeValidityMessage
        {
            get { return _actcodeValidityMessage; }
            set
            {
                _actcodeValidityMessage = value;
                RaisePropertyChanged(nameof(ActcodeValidityMessage));
            }
        }

        public string FirstName
        {
            get { return _firstName; }
            set
            {
                _firstName = value;
                RaisePropertyChanged(nameof(FirstName));
            }
        }
        public string LastName
        {
            get { return _LastName; }
            set
            {
                _LastName = value;
                RaisePropertyChanged(nameof(LastName));
            }
        }
        public string CompanyName
        {
            get { return _CompanyName; }
            set
            {
                _CompanyName = value;
                RaisePropertyChanged(nameof(CompanyName));
            }
        }
        public string Email
        {
            get { return _Email; }
            set
            {
                _Email = value;
                RaisePropertyChanged(nameof(Email));
            }
        }
        public string MobileNumber
        {
            get { return _MobileNumber; }
            set
            {
                _MobileNumber = value;
                RaisePropertyChanged(nameof(MobileNumber));
            }
        }
        public string Orgcode
        {
            get { return _orgcode; }
            set
            {
                _orgcode = value;
                RaisePropertyChanged(nameof(Orgcode));
            }
        }

        public string OrgcodeValidityMessage
        {
            get { return _orgcodeValidityMessage; }
            set
            {
                _orgcodeValidityMessage = value;
                RaisePropertyChanged(nameof(OrgcodeValidityMessage));
            }
        }

        public string PANNumber
        {
            get { return _panNumber; }
            set
            {
                _panNumber = value;
                RaisePropertyChanged(nameof(PANNumber));
            }
        }

        public string PANNumberValidityMessage
        {
            get { return _panNumberValidityMessage; }
            set
            {
                _panNumberValidityMessage = value;
                RaisePropertyChanged(nameof(PANNumberValidityMessage));
            }
        }

        public string GSTNumber
        {
            get { return _gstNumber; }
            set
            {
                _gstNumber = value;
                RaisePropertyChanged(nameof(GSTNumber));
            }
        }

        public string GSTNumberValidityMessage
        {
            get { return _gstNumberValidityMessage; }
            set
            {
                _gstNumberValidityMessage = value;
                RaisePropertyChanged(nameof(GSTNumberValidityMessage));
            }
        }

        /// <summary>
        /// Has to hold the platform language list before validation succeeds, because the language
        /// preselection iterates its platformLanguages. If it is null, that block throws into its
        /// catch and the three languages stay unselected.
        /// </summary>
        public LanguageResponse languageResponse { get; set; }

        /// <summary>
        /// Matched against participant.DefaultLanguage by languageCulture, while the two preferred
        /// languages are matched by languageName.
        /// </summary>
        public Models.Platformlanguage PrimaryLang
        {
            get { return _primaryLang; }
            set
            {
                _primaryLang = value;
                RaisePropertyChanged(nameof(PrimaryLang));
            }
        }

        public string PrimaryLangValidityMessage
        {
            get { return _primarylangValidityMessage; }
            set
            {
                _primarylangValidityMessage = value;
                RaisePropertyChanged(nameof(PrimaryLangValidityMessage));
            }
        }

        public Models.Platformlanguage PreferredLang2
        {
            get { return _preferredLang2; }
            set
            {
                _preferredLang2 = value;
                RaisePropertyChanged(nameof(PreferredLang2));
            }
        }

        public string PreferredLang2ValidityMessage
        {
            get { return _preflang2ValidityMessage; }
            set
            {
                _preflang2ValidityMessage = value;
                RaisePropertyChanged(nameof(PreferredLang2ValidityMessage));
            }
        }

        public Models.Platformlanguage PreferredLang3
        {
            get { return _preferredLang3; }
            set
            {
                _preferredLang3 = value;
                RaisePropertyChanged(nameof(PreferredLang3));
            }
        }

        public string PreferredLang3ValidityMessage
        {
            get { return _preflang3ValidityMessage; }
            set
            {
                _preflang3ValidityMessage = value;
                RaisePropertyChanged(nameof(PreferredLang3ValidityMessage));
            }
        }

        public string JobRole
        {
            get { return _jobRole; }
            set
            {
                _jobRole = value;
                RaisePropertyChanged(nameof(JobRole));
            }
        }

        /// <summary>
        /// Bound to the consent control; every change recalculates IsValidateButtonEnabled, so
        /// withdrawing consent disables the validate button at once.
        /// </summary>
        public bool IsTermsConsentGiven
        {
            get { return _isTermsConsentGiven; }
            set
            {
                _isTermsConsentGiven = value;
                RaisePropertyChanged(nameof(IsTermsConsentGiven));
                SetIsValidateButtonEnabled();
            }
        }

        /// <summary>
        /// Enabled only with consent given and no activation running. It is recalculated from the
        /// IsTermsConsentGiven and IsValidationInProgress setters but not from
        /// IsActivationInProgress, so a change to the activation flag alone shows up at the next
        /// recalculation. Example: consent true and activation false gives true; consent false
        /// gives false whatever the flag.
        /// </summary>
        private void SetIsValidateButtonEnabled()
        {
            IsValidateButtonEnabled = IsTermsConsentGiven && !IsActivationInProgress;
        }

        public bool IsValidateButtonEnabled
        {
            get { return _isValidateButtonEnabled; }
            set
            {
                _isValidateButtonEnabled = value;
                RaisePropertyChanged(nameof(IsValidateButtonEnabled));
            }
        }

        /// <summary>
        /// Caption of the first-stage button and also the switch that
        /// TryFetchInstanceUrlAndValidate tests: "Send OTP" means request a code, any other text
        /// means validate the entered code.
        /// </summary>
        public string ValidateButtonText
        {
            get { return _validateButtonText; }
            set
            {
                _validateButtonText = value;
                RaisePropertyChanged(nameof(ValidateButtonText));
            }
        }

        /// <summary>
        /// Cleared when a first-stage request ends in a handled result; its setter also
        /// recalculates the validate button's enabled state.
        /// </summary>
        public bool IsValidationInProgress
        {
            get { return _isValidationInProgress; }
            set
            {
                _isValidationInProgress = value;
                RaisePropertyChanged(nameof(IsValidationInProgress));
                SetIsValidateButtonEnabled();
            }
        }

        public string TermsConditionsButtonText
        {
            get { return _termsConditionsButtonText; }
            set
            {
                _termsConditionsButtonText = value;
                RaisePropertyChanged(nameof(TermsConditionsButtonText));
            }
        }

        public string PrivacyPolicyButtonText
        {
            get { return _privacyPolicyButtonText; }
            set
            {
                _privacyPolicyButtonText = value;
                RaisePropertyChanged(nameof(PrivacyPolicyButtonText));
            }
        }

        public string LoginButtonText
        {
            get { return _loginButtonText; }
            set
            {
                _loginButtonText = value;
                RaisePropertyChanged(nameof(LoginButtonText));
            }
        }

        /// <summary>
        /// True once the activation code or OTP has been validated. Its setter moves the page title
        /// between the pre- and post-validation captions, so set this flag rather than PageTitle.
        /// </summary>
        public bool IsValidationDone
        {
            get { return _isValidationDone; }
            set
            {
                _isValidationDone = value;
                RaisePropertyChanged(nameof(IsValidationDone));
                SetPageTitle(_isValidationDone);
            }
        }

        /// <summary>
        /// Set from the otpBasedActivation flag of the languages response fetched in Init; it keeps
        /// its default of false if that request does not return OK.
        /// </summary>
        public bool isOTPEnabled
        {
            get { return _isOTPEnabled; }
            set
            {
                _isOTPEnabled = value;
                RaisePropertyChanged(nameof(isOTPEnabled));
            }
        }

        public string Password1
        {
            get { return _password1; }
            set
            {
                _password1 = value;
                RaisePropertyChanged(nameof(Password1));
            }
        }

        public string Password1ValidityMessage
        {
            get { return _password1ValidityMessage; }
            set
            {
                _password1ValidityMessage = value;
                RaisePropertyChanged(nameof(Password1ValidityMessage));
            }
        }

        public Color Password1ValidityMessageColor
        {
            get { return _password1ValidityMessageColor; }
            set
            {
                _password1ValidityMessageColor = value;
                RaisePropertyChanged(nameof(Password1ValidityMessageColor));
            }
        }

        public string Password2
        {
            get { return _password2; }
            set
            {
                _password2 = value;
                RaisePropertyChanged(nameof(Password2));
            }
        }

        public string Password2ValidityMessage
        {
            get { return _password2ValidityMessage; }
            set
            {
                _password2ValidityMessage = value;
                RaisePropertyChanged(nameof(Password2ValidityMessage));
            }
        }

        public Color Password2ValidityMessageColor
        {
            get { return _password2ValidityMessageColor; }
            set
            {
                _password2ValidityMessageColor = value;
                RaisePropertyChanged(nameof(Password2ValidityMessageColor));
            }
        }

        public string PasswordMismatchMessage
        {
            get { return _passwordMismatchMessage; }
            set
            {
                _passwordMismatchMessage = value;
                RaisePropertyChanged(nameof(PasswordMismatchMessage));
            }
        }

        /// <summary>
        /// Set true after an OTP send attempt that returns OK or any status other than BadRequest,
        /// and after a successful OTP validation; no code in this class sets it back to false.
        /// </summary>
        public bool canResendOTP
        {
            get { return _canResendOTP; }
            set
            {
                _canResendOTP = value;
                RaisePropertyChanged(nameof(canResendOTP));
            }
        }

        public string SecQuestionPickerTitle
        {
            get { return _secQuestionPickerTitle; }
            set
            {
                _secQuestionPickerTitle = value;
                RaisePropertyChanged(nameof(SecQuestionPickerTitle));
            }
        }

        public ObservableCollection<string> SecQuestions
        {
            get { return _secQuestions; }
            set
            {
                _secQuestions = value;
                RaisePropertyChanged(nameof(SecQuestions));
            }
        }

        /// <summary>
        /// Picker selection; a null or blank value fails AreSecurityInputsValid and shows
        /// SecQuestionValidityMessage.
        /// </summary>
        public string SelectedSecQuestion
        {
            get { return _selectedSecQuestion; }
            set
            {
                _selectedSecQuestion = value;
                RaisePropertyChanged(nameof(SelectedSecQuestion));
            }
        }

        public string SecQuestionValidityMessage
        {
            get { return _secQuestionValidityMessage; }
            set
            {
                _secQuestionValidityMessage = value;
                RaisePropertyChanged(nameof(SecQuestionValidityMessage));
            }
        }

        public string SecAnswer
        {
            get { return _secAnswer; }
            set
            {
                _secAnswer = value;
                RaisePropertyChanged(nameof(SecAnswer));
            }
        }

        public string SecAnswerValidityMessage
        {
            get { return _secAnswerValidityMessage; }
            set
            {
                _secAnswerValidityMessage = value;
                RaisePropertyChanged(nameof(SecAnswerValidityMessage));
            }
        }

        public string ActivateButtonText
        {
            get { return _activateButtonText; }
            set
            {
                _activateButtonText = value;
                RaisePropertyChanged(nameof(ActivateButtonText));
            }
        }
        /// <summary>
        /// True from the moment ActivateCommand passes its checks until ActivateAccountAsync
        /// finishes. QuitValidationAndDisplayGeneralErrorMessage and the offline alert also clear
        /// it.
        /// </summary>
        public bool IsActivationInProgress
        {
            get { return _isActivationInProgress; }
            set
            {
                _isActivationInProgress = value;
                RaisePropertyChanged(nameof(IsActivationInProgress));
            }
        }
        #endregion
        #region command
        /// <summary>
        /// A new Command is built on each read of this property; the bound button keeps the
        /// instance it read when the binding was applied.
        /// </summary>
        public Command ValidateCommand
        {
            get
            {
                return new Command(() => ValidateCommand_Execute()
                );
            }
        }
        /// <summary>
        /// Updates the error text first so the user sees which field failed, then starts the
        /// network work on a thread-pool thread without awaiting it, so the tap handler returns at
        /// once.
        /// </summary>
        private void ValidateCommand_Execute()
        {
            ShowOrHideValidityMessages();
            if (AreInputsValid())
                Task.Run(() => TryFetchInstanceUrlAndValidate());
        }

        public Command LoginCommand
        {
            get
            {
                return new Command(() => LoginCommand_Execute()
                );
            }
        }
        /// <summary>
        /// Pops this page model off the FreshMvvm navigation stack to return to the previous page.
        /// </summary>
        private void LoginCommand_Execute()
        {
            CoreMethods.PopPageModel(false, true);
        }

        /// <summary>
        /// Public handler rather than a Command; opens the terms URL from AppConstants through
        /// Device.OpenUri.
        /// </summary>
        public void TermsAndConditionsTapped()
        {
            Device.OpenUri(new Uri(AppConstants.Urls.TermsAndConditionsUrl));
        }
        public void PrivacyPolicyTapped()
        {
            Device.OpenUri(new Uri(AppConstants.Urls.PrivacyPolicyUrl));
        }

        public Command ActivateCommand
        {
            get
            {
                return new Command(() => ActivateCommand_Execute()
                );
            }
        }
        /// <summary>
        /// Shows the second-stage error text, then, only when all security inputs pass, marks
        /// activation as running and starts ActivateAccountAsync on a thread-pool thread. The try
        /// covers only this synchronous part: an exception thrown inside the started task stays in
        /// that task, and ActivateAccountAsync handles its own failures.
        /// </summary>
        private void ActivateCommand_Execute()
        {
            try
            {
                ShowInputValidityMessages();
                if (AreSecurityInputsValid())
                {
                    IsActivationInProgress = true;
                    Task.Run(() => ActivateAccountAsync());
                }
            }
            catch(Exception ex)
            {
                IsActivationInProgress = false;
            }
            
        }
        #endregion
        #region methods
        private void HideValidityMessages()
        {
            UsernameValidityMessage = ActcodeValidityMessage = OrgcodeValidityMessage = string.Empty;
        }

        /// <summary>
        /// Sets or clears the first-stage messages using blank checks only; format checks live in
        /// AreInputsValid, which can overwrite UsernameValidityMessage straight afterwards. The
        /// activation code message wording depends on the static isOTPLogin setting.
        /// </summary>
        private void ShowOrHideValidityMessages()
        {
            if (string.IsNullOrWhiteSpace(Username))
            {
                UsernameValidityMessage = AppStrings.General.UsernameValidityMessage;
            }
            else
            {
                UsernameValidityMessage = string.Empty;
            }

            if (string.IsNullOrWhiteSpace(Actcode))
            {
                if (!AppConstants.Settings.isOTPLogin)
                {
                    ActcodeValidityMessage = AppStrings.General.ActcodeValidityMessage;
                }
                else
                {
                    ActcodeValidityMessage = AppStrings.General.OTPValidityMessage;
                }
            }
            else
            {
                ActcodeValidityMessage = string.Empty;
            }
        }

        /// <summary>
        /// Picks the title for the given stage; called from the IsValidationDone setter with the
        /// new value.
        /// </summary>
        private void SetPageTitle(bool isValidationDone)
        {
            if (isValidationDone)
                PageTitle = AppStrings.ActivateAccount.PostValidationPageTitle;
            else
                PageTitle = AppStrings.ActivateAccount.PreValidationPageTitle;
        }

        /// <summary>
        /// Fetches the platform languages only to read otpBasedActivation. A non-OK status leaves
        /// isOTPEnabled unchanged, and the parsed list is kept in a local variable, not stored in
        /// languageResponse.
        /// </summary>
        private async void setOTPVisibility()
        {
            ServiceResponse serviceResponse = await App.servicesClient.GetLanguagesAsync();
            if (serviceResponse.StatusCode == HttpStatusCode.OK)
            {
                LanguageResponse results = JsonConvert.DeserializeObject<LanguageResponse>(serviceResponse.Content);

                isOTPEnabled = results.otpBasedActivation;
            }
        }

        /// <summary>
        /// Checks the identifier according to AppConstants.Settings.ActivateType, compared
        /// case-sensitively with "mobile", "email" and "username"; any other value falls through to
        /// the last branch. It sets UsernameValidityMessage as a side effect and, on mobile or
        /// email failures, also clears the shared isOTPActivate flag.
        /// </summary>
        private bool AreInputsValid()
        {
            bool areInputsValid = false;
            // An empty mobile number returns false at once; a whitespace-only value is not empty
            // and goes on to the pattern, which rejects it.
            if (AppConstants.Settings.ActivateType == "mobile")
            {
                if (string.IsNullOrEmpty(Username))
                {
                    AppConstants.Settings.isOTPActivate = false;
                    UsernameValidityMessage = "Please enter a valid Mobile id";
                    return areInputsValid = false;
                }
                else
                {

                    // Accepts three shapes: exactly ten digits, such as 0123456789; a plus sign,
                    // two digits, whitespace and ten more digits; or digits grouped 3-4-4 and
                    // joined by hyphens, such as 012-3456-7890. Each alternative is anchored, so
                    // an eleven-digit string such as 01234567890 fails all three.
                    Regex rgxMno = new Regex("(^[0-9]{10}$)|(^\\+[0-9]{2}\\s+[0-9]{2}[0-9]{8}$)|(^[0-9]{3}-[0-9]{4}-[0-9]{4}$)");

                    bool result = rgxMno.IsMatch(Username);

                    if (!result)
                    {
                        AppConstants.Settings.isOTPActivate = false;
                        UsernameValidityMessage = "Please enter a valid Mobile number";
                        areInputsValid = false;
                    }
                    else
                    {
                        UsernameValidityMessage = string.Empty;
                        areInputsValid = true;
                    }
                }
            }
            else if (AppConstants.Settings.ActivateType == "email")
            {

                if (string.IsNullOrEmpty(Username))
                {
                    AppConstants.Settings.isOTPActivate = false;
                    UsernameValidityMessage = "Please enter a valid email id";
                    areInputsValid = false;
                }
                else
                {
                    // Local part of letters, digits, underscore, hyphen or dot, then @, then
                    // either a bracketed dotted numeric prefix or one or more dot-terminated
                    // labels, ending in a 2-4 letter suffix or 1-3 digits and an optional closing
                    // bracket. A five-letter final suffix fails the pattern.
                    Regex rgxEmail = new Regex("^([a-zA-Z0-9_\\-\\.]+)@((\\[[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\.)|(([a-zA-Z0-9\\-]+\\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\\]?)$");
                    bool isEmailValid = rgxEmail.IsMatch(Username);
                    if (!isEmailValid)
                    {
                        AppConstants.Settings.isOTPActivate = false;
                        UsernameValidityMessage = "Please enter a valid email id";
                        areInputsValid = false;
                    }
                    else
                    {
                        UsernameValidityMessage = string.Empty;
                        areInputsValid = true;
                    }
                    // Runs after the pattern check and can overwrite its result: with a non-empty
                    // Orgcode the method returns true even if the email pattern failed, while the
                    // error message set above stays visible.
                    if (!string.IsNullOrEmpty(Username) && !string.IsNullOrEmpty(Orgcode))
                    {
                        areInputsValid = true;
                    }
                }
            }
            else if (AppConstants.Settings.ActivateType == "username")
            {
                // Only non-empty is required here, so whitespace counts as a value, unlike the
                // blank check in ShowOrHideValidityMessages.
                if (!string.IsNullOrEmpty(Username))
                {
                    areInputsValid = true;
                }
                else
                {
                    UsernameValidityMessage = "Please Enter A User Name";
                    areInputsValid = false;
                }
            }
            else
            {
                // Fallback for any other ActivateType: it needs both the username and the code,
                // sets no messages, and returns false whenever isOTPActivate is true.
                if (!AppConstants.Settings.isOTPActivate)
                {
                    if (!string.IsNullOrEmpty(Username) && !string.IsNullOrEmpty(Actcode))
                    {
                        areInputsValid = true;
                    }
                }
            }
            return areInputsValid;
        }

        /// <summary>
        /// A method, not a property, so each call builds a new Command whose handler awaits
        /// ResendOTPCommmand_Execute.
        /// </summary>
        public Command ResendOTPCommand()
        {
            return new Command(async () => await ResendOTPCommmand_Execute());
        }

        /// <summary>
        /// Requests a new OTP with the same steps as the "Send OTP" branch of
        /// TryFetchInstanceUrlAndValidate, but without the connectivity check. For an
        /// already-active user it moves to the login page, where that branch moves to the launch
        /// page.
        /// </summary>
        public async Task ResendOTPCommmand_Execute()
        {
            if (!AreInputsValid())
            {
                UserDialogs.Instance.Toast("Please check all fields", TimeSpan.FromSeconds(3));
                return;
            }

            UserDialogs.Instance.ShowLoading("Generating OTP..", MaskType.Clear);
            // Starts the platform SMS retriever listener when an IListenToSmsRetriever
            // implementation is registered; the null-conditional call skips it when none is.
            DependencyService.Get<IListenToSmsRetriever>()?.ListenToSmsRetriever();
            await Task.Run(async () =>
            {
                // Written to shared settings right before SendOTPAsync, which takes no arguments
                // here.
                AppConstants.Settings.loginMode = "Activation";
                ServiceResponse serviceResponse = await App.servicesClient.SendOTPAsync();
                if (serviceResponse.StatusCode == HttpStatusCode.OK)
                {
                    // Keeps the referenceID from the OTP response in shared settings; Content is
                    // parsed as OTPResponse only on an OK status.
                    AppConstants.Settings.activateRefID = JsonConvert.DeserializeObject<OTPResponse>(serviceResponse.Content.ToString()).referenceID;

                    // Changing the caption makes the next validate tap run PerformValidationAsync
                    // instead of sending another code.
                    ValidateButtonText = "Activate Account";
                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.Toast("OTP sent succesfully!");
                    canResendOTP = true;
                    IsValidationInProgress = false;
                    // Sending a code is not validation, so IsValidationDone stays false and the
                    // page keeps its pre-validation title.
                    IsValidationDone = false;

                }
                else if (serviceResponse.StatusCode == HttpStatusCode.BadRequest)
                {
                    UserDialogs.Instance.HideLoading();
                    // Puts the caption back to "Send OTP" so the next tap tries to send again.
                    ValidateButtonText = "Send OTP";
                    var validateErrorResponse = JsonConvert.DeserializeObject<ValidateErrorResponse>(serviceResponse.Content);
                    // Only the first message of each ModelState list is compared; a list that is
                    // present but empty throws on index 0.
                    if (validateErrorResponse.ModelState.ParticipantActivationActivationInvalid != null)
                    {
                        if (validateErrorResponse.ModelState.ParticipantActivationActivationInvalid[0].Equals(AppConstants.ApiErrorReason.Validation_InvalidCredentials))
                        {
                            // This code runs inside Task.Run, so the flag change and the alert are
                            // posted to the main thread.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                IsValidationInProgress = false;
                                await CoreMethods.DisplayAlert(AppStrings.ActivateAccount.WrongCredentialsAlertTitle,
                               AppStrings.ActivateAccount.WrongCredentialsAlertText, AppStrings.ActivateAccount.WrongCredentialsAlertButtonText);
                            });
                        }
                        else
                        {
                            QuitValidationAndDisplayGeneralErrorMessage();
                        }
                    }
                    else if (validateErrorResponse.ModelState.ParticipantActivationActivationActive != null)
                    {
                        if (validateErrorResponse.ModelState.ParticipantActivationActivationActive[0].ToString().Equals(AppConstants.ApiErrorReason.Validation_UserAlreadyActive))
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                IsValidationInProgress = false;
                                await CoreMethods.DisplayAlert(AppStrings.ActivateAccount.UserActiveAlertTitle,
                               AppStrings.ActivateAccount.UserActiveAlertText, AppStrings.ActivateAccount.UserActiveAlertButtonText);
                                // Switches the app to the login page once the user dismisses the
                                // alert.
                                App.Current.LoginPage();

                            });

                        }
                        else
                        {
                            QuitValidationAndDisplayGeneralErrorMessage();
                        }
                    }
                    else
                    {
                        QuitValidationAndDisplayGeneralErrorMessage();
                    }
                    // These run on the worker thread without waiting for the alerts queued above.
                    IsValidationInProgress = false;
                    IsValidationDone = false;
                }
                else
                {
                    // Any other status, including server errors, only shows a toast and leaves the
                    // caption unchanged, so the user can try again.
                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.Toast("OTP Sending Operation failed!");
                    canResendOTP = true;
                    IsValidationInProgress = false;
                    IsValidationDone = false;
                }
            });

        }

        /// <summary>
        /// Entry point of the first stage, run on a thread-pool thread by ValidateCommand_Execute.
        /// Without connectivity it only shows an alert; with connectivity, the button caption
        /// chooses between sending an OTP and validating the entered code.
        /// </summary>
        private async Task TryFetchInstanceUrlAndValidate()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // Plain string comparison on the visible caption: the send branch runs only while
                // the caption is exactly "Send OTP".
                if (ValidateButtonText == "Send OTP")
                {

                    // Rechecks the identifier before sending; a failure shows a toast for three
                    // seconds and sends nothing.
                    if (!AreInputsValid())
                    {
                        UserDialogs.Instance.Toast("Please check all fields", TimeSpan.FromSeconds(3));
                        return;
                    }

                    UserDialogs.Instance.ShowLoading("Generating OTP..", MaskType.Clear);
                    DependencyService.Get<IListenToSmsRetriever>()?.ListenToSmsRetriever();
                    await Task.Run(async () =>
                    {
                        AppConstants.Settings.loginMode = "Activation";
                        ServiceResponse serviceResponse = await App.servicesClient.SendOTPAsync();
                        if (serviceResponse.StatusCode == HttpStatusCode.OK)
                        {
                            // Reference ID from a successful send, kept in shared settings for the
                            // later OTP calls.
                            AppConstants.Settings.activateRefID = JsonConvert.DeserializeObject<OTPResponse>(serviceResponse.Content.ToString()).referenceID;

                            ValidateButtonText = "Activate Account";
                            UserDialogs.Instance.HideLoading();
                            UserDialogs.Instance.Toast("OTP sent succesfully!");
                            canResendOTP = true;
                            IsValidationInProgress = false;
                            IsValidationDone = false;

                        }
                        else if (serviceResponse.StatusCode == HttpStatusCode.BadRequest)
                        {
                            UserDialogs.Instance.HideLoading();
                            ValidateButtonText = "Send OTP";
                            var validateErrorResponse = JsonConvert.DeserializeObject<ValidateErrorResponse>(serviceResponse.Content);
                            if (validateErrorResponse.ModelState.ParticipantActivationActivationInvalid != null)
                            {
                                if (validateErrorResponse.ModelState.ParticipantActivationActivationInvalid[0].Equals(AppConstants.ApiErrorReason.Validation_InvalidCredentials))
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        IsValidationInProgress = false;
                                        await CoreMethods.DisplayAlert(AppStrings.ActivateAccount.WrongCredentialsAlertTitle,
                                       AppStrings.ActivateAccount.WrongCredentialsAlertText, AppStrings.ActivateAccount.WrongCredentialsAlertButtonText);
                                    });
                                }
                                else
                                {
                                    QuitValidationAndDisplayGeneralErrorMessage();
                                }
                            }
                            else if (validateErrorResponse.ModelState.ParticipantActivationActivationActive != null)
                            {
                                if (validateErrorResponse.ModelState.ParticipantActivationActivationActive[0].ToString().Equals(AppConstants.ApiErrorReason.Validation_UserAlreadyActive))
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        IsValidationInProgress = false;
                                        await CoreMethods.DisplayAlert(AppStrings.ActivateAccount.UserActiveAlertTitle,
                                       AppStrings.ActivateAccount.UserActiveAlertText, AppStrings.ActivateAccount.UserActiveAlertButtonText);
                                        // Unlike ResendOTPCommmand_Execute, this branch returns to
                                        // the app launch page after the already-active alert.
                                        App.Current.AppLaunchPage();

                                    });

                                }
                                else
                                {
                                    QuitValidationAndDisplayGeneralErrorMessage();
                                }
                            }
                            else
                            {
                                QuitValidationAndDisplayGeneralErrorMessage();
                            }
                            IsValidationInProgress = false;
                            IsValidationDone = false;
                        }
                        else
                        {
                            UserDialogs.Instance.HideLoading();
                            UserDialogs.Instance.Toast("OTP Sending Operation failed!");
                            canResendOTP = true;
                            IsValidationInProgress = false;
                            IsValidationDone = false;
                        }
                    });
                }
                else
                {
                    // Any caption other than "Send OTP" validates the typed identifier and code.
                    await PerformValidationAsync(Username, Actcode);
                }
            }
            else
            {
                // Only IsActivationInProgress is cleared here; the validation flags keep their
                // values.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsActivationInProgress = false;
                    await CoreMethods.DisplayAlert(AppStrings.General.NotConnectedAlertTitle,
                    AppStrings.General.NotConnectedAlertText, AppStrings.General.NotConnectedAlertButtonText);
                });
            }
        }

        /// <summary>
        /// Validates the first-stage inputs with two calls. IaMechanicApprovedByRPM must return OK
        /// with RpmApproved true; then the shared isOTPActivate flag selects validateActivateOTP or
        /// ValidateAsync. On success both branches fill the profile properties, preselect languages
        /// from MyProfileExtentionAsync, save the user data and switch to the post-validation UI.
        /// BadRequest bodies map to specific alerts and other failures to the catch-all message.
        /// </summary>
        private async Task PerformValidationAsync(string username, string actcode)
        {
            // Sends the identifier together with ActivateType, so the same username is read as a
            // mobile number, an email or a user name according to the current setting.
            var ismechrespnse = await App.servicesClient.IaMechanicApprovedByRPM(username, AppConstants.Settings.ActivateType);
            if (ismechrespnse.StatusCode.Equals(HttpStatusCode.OK))
            {
                var result = JsonConvert.DeserializeObject<IsMechApproved>(ismechrespnse.Content.ToString());
                // A pending approval stops here with an alert; no flag is changed, so the page
                // stays in the first stage.
                if (!result.RpmApproved)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await CoreMethods.DisplayAlert("Alert", "Invalid request since RPM approval is pending", "OK");
                    });
                }
                else
                {
                    #region authenticate the City Service Agent or Field Agent
                    ServiceResponse serviceResponse;
                    #region OTP
                    // Read from shared settings, not from isOTPEnabled, so whichever code sets
                    // that shared flag decides the branch.
                    if (AppConstants.Settings.isOTPActivate)
                    {
                        // Sends the globally stored username and the Actcode property, not the
                        // username and actcode parameters of this method.
                        serviceResponse = await App.servicesClient.validateActivateOTP(Models.Global.userdata.username, Actcode);
                        if (serviceResponse != null)
                        {
                            if (serviceResponse.StatusCode.Equals(HttpStatusCode.OK))
                            {
                                // Kept in a field because its ActivationCode and user data are
                                // read again after the awaited profile call below.
                                fillActCode = JsonConvert.DeserializeObject<actOtpResponse>(serviceResponse.Content);

                                // Each profile value is copied only when the response has one, so
                                // a blank value keeps whatever the property held before; LastName
                                // alone is reset to an empty string.
                                if (!string.IsNullOrEmpty(fillActCode.user.FirstName))
                                {
                                    FirstName = fillActCode.user.FirstName;
                                }

                                if (!string.IsNullOrEmpty(fillActCode.user.LastName))
                                {
                                    LastName = fillActCode.user.LastName;
                                }
                                else
                                {
                                    LastName = "";
                                }

                                if (!string.IsNullOrEmpty(fillActCode.user.Organisation.Name))
                                {
                                    CompanyName = fillActCode.user.Organisation.Name;
                                }

                                if (!string.IsNullOrEmpty(fillActCode.user.Email))
                                {
                                    Email= fillActCode.user.Email;
                                }

                                if (!string.IsNullOrEmpty(fillActCode.user.MobileNumber))
                                {
                                    MobileNumber = fillActCode.user.MobileNumber;
                                }

                                // JobRole is an object; only its Description is shown on the page.
                                if (fillActCode.user.JobRole !=null)
                                {
                                    JobRole = fillActCode.user.JobRole.Description;
                                }

                                // The profile extension lookup is optional: a null response or a
                                // non-OK status skips language preselection, and validation still
                                // succeeds.
                                var myprofileresponse = await App.servicesClient.MyProfileExtentionAsync(username);
                                if(myprofileresponse!=null)
                                {
                                    if (myprofileresponse.StatusCode.Equals(HttpStatusCode.OK))
                                    {
                                        try
                                        {
                                        // Only the first UserDetail is used; an empty list throws
                                        // on index 0 and lands in the catch below, which skips the
                                        // rest of the preselection.
                                        List<UserDetail> userDetailList = JsonConvert.DeserializeObject<List<UserDetail>>(myprofileresponse.Content);
                                        participant = userDetailList[0];

                                        // The loops do not break, so when several platform
                                        // languages match, the last one in the list wins. The
                                        // default language matches on languageCulture.
                                        if (participant.DefaultLanguage != null)
                                        {
                                            foreach (Platformlanguage item in languageResponse.platformLanguages)
                                            {
                                                if (item.languageCulture == participant.DefaultLanguage)
                                                {
                                                    PrimaryLang = item;
                                                }
                                            }
                                        }

                                        // Preferredlanguage2 and Preferredlanguage3 are lists, and
                                        // only the languageName of index 0 is compared; an empty
                                        // list throws into the catch, keeping any match already
                                        // made.
                                        if (participant.Preferredlanguage2 != null)
                                        {
                                            foreach (Platformlanguage item in languageResponse.platformLanguages)
                                            {
                                                if (item.languageName == participant.Preferredlanguage2[0].languageName)
                                                {
                                                    PreferredLang2 = item;
                                                }
                                            }
                                        }

                                        if (participant.Preferredlanguage3 != null)
                                        {
                                            foreach (Platformlanguage item in languageResponse.platformLanguages)
                                            {
                                                if (item.languageName == participant.Preferredlanguage3[0].languageName)
                                                {
                                                    PreferredLang3 = item;
                                                }
                                            }
                                        }
                                        }
                                        catch (Exception ex)
                                        {

                                        }
                                    }
                                }

                                // Stores the raw response in Data and persists it. The awaited
                                // save uses ConfigureAwait(false), so the lines after it run on a
                                // thread-pool thread, which is why the UI updates below are posted
                                // to the main thread.
                                Data.SetUserInfo(serviceResponse.Content);
                                await Task.Run(() => App.settingsManager.SaveUserInfoAsync(serviceResponse.Content)).ConfigureAwait(false);
                                // Replaces the typed OTP with the server's activation code;
                                // ActivateAccountAsync later sends Actcode, so it submits this
                                // value.
                                Actcode = fillActCode.ActivationCode;
                                Models.Global.userdata.id = fillActCode.user.id;

                                // Written after SetUserInfo, so these fields hold the values from
                                // the parsed actOtpResponse user, replacing anything SetUserInfo
                                // put there.
                                Data.UserInfo.Email = fillActCode.user.Email;
                                Data.UserInfo.userName = fillActCode.user.userName;
                                Data.UserInfo.FirstName = fillActCode.user.FirstName;
                                Data.UserInfo.LastName = fillActCode.user.LastName;
                                Data.UserInfo.MobileNumber = fillActCode.user.MobileNumber;
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    canResendOTP = true;
                                    IsValidationInProgress = false;
                                    // Shows the username held in global data, which can differ
                                    // from the identifier that was typed.
                                    Username = Models.Global.userdata.username;
                                    // Moves to the second stage: sets IsValidationDone, which
                                    // changes the title, and resets the password and security
                                    // messages.
                                    SetPostValidationUi();
                                });
                            }
                            else if (serviceResponse.StatusCode.Equals(HttpStatusCode.BadRequest))
                            {
                                try
                                {
                                    var exceptionalResponse = JsonConvert.DeserializeObject<ValidateErrorResponse>(serviceResponse.Content);
                                    // ModelState members are checked in order and only the first
                                    // non-null one decides the alert: invalid OTP, expired OTP,
                                    // invalid credentials, already active, then the catch-all.
                                    if (exceptionalResponse.ModelState.AccountInvalidOTP!=null)
                                    {
                                        // These setters run on the worker thread; only the alert
                                        // is posted to the main thread.
                                        IsValidationInProgress = false;
                                        IsValidationDone = false;
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            UserDialogs.Instance.Alert("OTP is Invalid.", AppStrings.Login.OTPInvalidTitle,
                                            AppStrings.Login.AccountDisabledAlertButtonText);
                                        });
                                    }
                                    else if(exceptionalResponse.ModelState.otpExpired!=null)
                                    {
                                        IsValidationInProgress = false;
                                        IsValidationDone = false;
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            UserDialogs.Instance.Alert("OTP Expired.", AppStrings.Login.OTPInvalidTitle,
                                            AppStrings.Login.AccountDisabledAlertButtonText);
                                        });
                                    }
                                    else if (exceptionalResponse.ModelState.ParticipantActivationActivationInvalid != null)
                                    {
                                        if (exceptionalResponse.ModelState.ParticipantActivationActivationInvalid[0].Equals(AppConstants.ApiErrorReason.Validation_InvalidCredentials))
                                        {
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                IsValidationInProgress = false;
                                                await CoreMethods.DisplayAlert(AppStrings.ActivateAccount.WrongCredentialsAlertTitle,
                                               AppStrings.ActivateAccount.WrongCredentialsAlertText, AppStrings.ActivateAccount.WrongCredentialsAlertButtonText);
                                            });
                                        }
                                        else
                                        {
                                            QuitValidationAndDisplayGeneralErrorMessage();
                                        }
                                    }
                                    else if (exceptionalResponse.ModelState.ParticipantActivationActivationActive != null)
                                    {
                                        if (exceptionalResponse.ModelState.ParticipantActivationActivationActive[0].ToString().Equals(AppConstants.ApiErrorReason.Validation_UserAlreadyActive))
                                        {
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                IsValidationInProgress = false;
                                                await CoreMethods.DisplayAlert(AppStrings.ActivateAccount.UserActiveAlertTitle,
                                               AppStrings.ActivateAccount.UserActiveAlertText, AppStrings.ActivateAccount.UserActiveAlertButtonText);
                                                App.Current.LoginPage();

                                            });

                                        }
                                        else
                                        {
                                            QuitValidationAndDisplayGeneralErrorMessage();
                                        }
                                    }
                                    else
                                    {
                                        QuitValidationAndDisplayGeneralErrorMessage();
                                    }
                                }
                                catch (JsonException ex)
                                {
                                    // A body that is not valid JSON falls back to the catch-all
                                    // message; other exception types are not caught here.
                                    QuitValidationAndDisplayGeneralErrorMessage();
                                }
                            }
                            else
                            {
                                QuitValidationAndDisplayGeneralErrorMessage();
                            }
                        }
                        else
                        {
                            QuitValidationAndDisplayGeneralErrorMessage();
                        }
                    }
                #endregion OTP
                else
                {
                    // Non-OTP path: validates the parameters passed in, which ValidateCommand
                    // supplies from Username and Actcode.
                    serviceResponse = await App.servicesClient.ValidateAsync(username, actcode);
                    if (serviceResponse != null)
                    {
                        if (serviceResponse.StatusCode.Equals(HttpStatusCode.OK))
                        {
                            // Stored in the user field; the same copy rules as in the OTP branch
                            // apply below.
                            user = JsonConvert.DeserializeObject<User>(serviceResponse.Content);

                            if (!string.IsNullOrEmpty(user.FirstName))
                            {
                                FirstName = user.FirstName;
                            }

                            if (!string.IsNullOrEmpty(user.LastName))
                            {
                                LastName = user.LastName;
                            }
                            else
                            {
                                LastName = "";
                            }

                            if (!string.IsNullOrEmpty(user.Organisation.Name))
                            {
                                CompanyName = user.Organisation.Name;
                            }

                            if (!string.IsNullOrEmpty(user.Email))
                            {
                                Email = user.Email;
                            }

                            if (!string.IsNullOrEmpty(user.MobileNumber))
                            {
                                MobileNumber = user.MobileNumber;
                            }

                            if (user.JobRole != null)
                            {
                                JobRole = user.JobRole.Description;
                            }

                            var myprofileresponse = await App.servicesClient.MyProfileExtentionAsync(username);
                            if (myprofileresponse != null)
                            {
                                if (myprofileresponse.StatusCode.Equals(HttpStatusCode.OK))
                                {
                                    try
                                    {
                                        List<UserDetail> userDetailList = JsonConvert.DeserializeObject<List<UserDetail>>(myprofileresponse.Content);
                                        participant = userDetailList[0];

                                        if (participant.DefaultLanguage != null)
                                        {
                                            foreach (Models.Platformlanguage item in languageResponse.platformLanguages)
                                            {
                                                if (item.languageCulture == participant.DefaultLanguage)
                                                {
                                                    PrimaryLang = item;
                                                }
                                            }
                                        }

                                        if (participant.Preferredlanguage2 != null)
                                        {
                                            foreach (Models.Platformlanguage item in languageResponse.platformLanguages)
                                            {
                                                if (item.languageName == participant.Preferredlanguage2[0].languageName)
                                                {
                                                    PreferredLang2 = item;
                                                }
                                            }
                                        }

                                        if (participant.Preferredlanguage3 != null)
                                        {
                                            foreach (Models.Platformlanguage item in languageResponse.platformLanguages)
                                            {
                                                if (item.languageName == participant.Preferredlanguage3[0].languageName)
                                                {
                                                    PreferredLang3 = item;
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {

                                    }
                                }
                            }

                            Data.SetUserInfo(serviceResponse.Content);
                            // The id is read back from Data.UserInfo after SetUserInfo, whereas
                            // the OTP branch takes it from the response user.
                            Models.Global.userdata.id = Data.UserInfo.id;
                            // Saved after SetUserInfo; ConfigureAwait(false) leaves the rest of
                            // the method on a thread-pool thread.
                            await Task.Run(() => App.settingsManager.SaveUserInfoAsync(serviceResponse.Content)).ConfigureAwait(false);
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                IsValidationInProgress = false;
                                SetPostValidationUi();
                            });
                        }
                        else if (serviceResponse.StatusCode.Equals(HttpStatusCode.BadRequest))
                        {
                            try
                            {
                                var exceptionalResponse = JsonConvert.DeserializeObject<ValidateErrorResponse>(serviceResponse.Content);
                                // Compares the whole ModelState object with
                                // AppConstants.AuthError.OTPInvalid using Equals. This is a
                                // separate if, so the checks below still run afterwards.
                                if (exceptionalResponse.ModelState.Equals(AppConstants.AuthError.OTPInvalid))
                                {
                                    IsValidationInProgress = false;
                                    IsValidationDone = false;
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        UserDialogs.Instance.Alert("OTP is Invalid.", AppStrings.Login.OTPInvalidTitle,
                                        AppStrings.Login.AccountDisabledAlertButtonText);
                                    });
                                }
                                // From here the chain matches the OTP branch: invalid credentials,
                                // already active, otherwise the catch-all message.
                                if (exceptionalResponse.ModelState.ParticipantActivationActivationInvalid != null)
                                {
                                    if (exceptionalResponse.ModelState.ParticipantActivationActivationInvalid[0].Equals(AppConstants.ApiErrorReason.Validation_InvalidCredentials))
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            IsValidationInProgress = false;
                                            await CoreMethods.DisplayAlert(AppStrings.ActivateAccount.WrongCredentialsAlertTitle,
                                           AppStrings.ActivateAccount.WrongCredentialsAlertText, AppStrings.ActivateAccount.WrongCredentialsAlertButtonText);
                                        });
                                    }
                                    else
                                    {
                                        QuitValidationAndDisplayGeneralErrorMessage();
                                    }
                                }
                                else if (exceptionalResponse.ModelState.ParticipantActivationActivationActive != null)
                                {
                                    if (exceptionalResponse.ModelState.ParticipantActivationActivationActive[0].ToString().Equals(AppConstants.ApiErrorReason.Validation_UserAlreadyActive))
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            IsValidationInProgress = false;
                                            await CoreMethods.DisplayAlert(AppStrings.ActivateAccount.UserActiveAlertTitle,
                                           AppStrings.ActivateAccount.UserActiveAlertText, AppStrings.ActivateAccount.UserActiveAlertButtonText);
                                            App.Current.LoginPage();

                                        });

                                    }
                                    else
                                    {
                                        QuitValidationAndDisplayGeneralErrorMessage();
                                    }
                                }
                                else
                                {
                                    QuitValidationAndDisplayGeneralErrorMessage();
                                }
                            }
                            catch (JsonException ex)
                            {
                                QuitValidationAndDisplayGeneralErrorMessage();
                            }
                        }
                        else
                        {
                            QuitValidationAndDisplayGeneralErrorMessage();
                        }
                    }
                    else
                    {
                        QuitValidationAndDisplayGeneralErrorMessage();
                    }
                }
                #endregion
            }
        }
            else
            {
                // The approval lookup did not return OK; no flag is changed and only a generic
                // alert is shown.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await CoreMethods.DisplayAlert("Alert", 
                        "Something went wrong! Please try again later!", "Ok");
                });
            }
        }

        /// <summary>
        /// Shared failure exit: on the main thread it clears IsActivationInProgress and shows the
        /// catch-all alert. IsValidationInProgress and IsValidationDone keep their values.
        /// </summary>
        private void QuitValidationAndDisplayGeneralErrorMessage()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                IsActivationInProgress = false;
                await DisplayGeneralErrorMessageAsync();
            });
        }

        /// <summary>
        /// Second-stage setup, run on the main thread after validation: marks validation done,
        /// clears the password and security error text, and sets both password hints to the info
        /// colour.
        /// </summary>
        private void SetPostValidationUi()
        {
            IsValidationDone = true;
            Password1ValidityMessage = Password2ValidityMessage = string.Empty;
            ShowPasswordValidityInfoMessages();
            PasswordMismatchMessage = SecQuestionValidityMessage = SecAnswerValidityMessage = string.Empty;
        }

        private void ShowPasswordValidityInfoMessages()
        {
            Password1ValidityMessageColor = AppConstants.Colors.PasswordValidityInfoColor;
            Password2ValidityMessageColor = AppConstants.Colors.PasswordValidityInfoColor;
        }

        /// <summary>
        /// Sets each second-stage message by the same rules that AreSecurityInputsValid applies, so
        /// the visible errors match its result. Password rules come from
        /// StringUtil.IsValidPassword.
        /// </summary>
        private void ShowInputValidityMessages()
        {

            if (StringUtil.IsValidPassword(Password1))
            {
                Password1ValidityMessage = string.Empty;
                Password1ValidityMessageColor = AppConstants.Colors.PasswordValidityInfoColor;
            }
            else
            {
                Password1ValidityMessage = AppStrings.ActivateAccount.ValidPasswordDescription;
                Password1ValidityMessageColor = AppConstants.Colors.PasswordValidityErrorColor;
            }

            if (StringUtil.IsValidPassword(Password2))
            {
                Password2ValidityMessage = string.Empty;
                Password2ValidityMessageColor = AppConstants.Colors.PasswordValidityInfoColor;
            }
            else
            {
                Password2ValidityMessage = AppStrings.ActivateAccount.ValidPasswordDescription;
                Password2ValidityMessageColor = AppConstants.Colors.PasswordValidityErrorColor;
            }

            // The mismatch message appears only when both passwords are non-blank and differ:
            // "abc" and "abd" show it, while a blank second password clears it.
            if (!string.IsNullOrWhiteSpace(Password1) && !string.IsNullOrWhiteSpace(Password2))
            {
                if (Password1.Equals(Password2))
                {
                    PasswordMismatchMessage = string.Empty;
                }
                else
                {
                    PasswordMismatchMessage = AppStrings.ActivateAccount.PasswordMismatchMessage;
                }
            }
            else
            {
                PasswordMismatchMessage = string.Empty;
            }

            if (string.IsNullOrWhiteSpace(SelectedSecQuestion))
            {
                SecQuestionValidityMessage = AppStrings.ActivateAccount.SecQuestionValidityMessage;
            }
            else
            {
                SecQuestionValidityMessage = string.Empty;
            }

            if (string.IsNullOrWhiteSpace(SecAnswer))
            {
                SecAnswerValidityMessage = AppStrings.ActivateAccount.SecAnswerValidityMessage;
            }
            else
            {
                SecAnswerValidityMessage = string.Empty;
            }
        }

        /// <summary>
        /// True only when both passwords pass StringUtil.IsValidPassword, are equal under the
        /// ordinal, case-sensitive string.Equals, and a question and a non-blank answer are
        /// present. The &amp;&amp; chain short-circuits, so Equals is reached only after both
        /// password checks pass.
        /// </summary>
        private bool AreSecurityInputsValid()
        {
            bool areSecurityInputsValid = false;

            if (StringUtil.IsValidPassword(Password1) && StringUtil.IsValidPassword(Password2) &&
                Password1.Equals(Password2) && !string.IsNullOrWhiteSpace(SelectedSecQuestion) && !string.IsNullOrWhiteSpace(SecAnswer))
            {
                areSecurityInputsValid = true;
            }

            return areSecurityInputsValid;
        }

        /// <summary>
        /// Submits the second stage on a thread-pool thread. Username and Actcode come from the
        /// page, the email, names and mobile number from Data.UserInfo as set during validation,
        /// then the chosen question, the answer and both passwords. OK shows a success alert and
        /// returns to the launch page; any other status, or a null response, shows the catch-all
        /// alert.
        /// </summary>
        private async Task ActivateAccountAsync()
        {
            try
            {
                // The trailing arguments are fixed: true and two empty strings, passed the same
                // way on each activation.
                ServiceResponse serviceResponse = await App.servicesClient.ActivateAsync(Username, Actcode, Data.UserInfo.Email, 
                    Data.UserInfo.FirstName, Data.UserInfo.LastName, Data.UserInfo.MobileNumber, SelectedSecQuestion, 
                    SecAnswer, Password1, Password2,true, string.Empty, string.Empty);

                if (serviceResponse != null)
                {
                    // Only an OK status counts as success; any other code goes to the catch-all
                    // alert.
                    if (serviceResponse.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            IsActivationInProgress = false;
                            await CoreMethods.DisplayAlert(AppStrings.ActivateAccount.SuccessfullyActivatedAlertTitle, 
                                AppStrings.ActivateAccount.SuccessfullyActivatedAlertText, 
                                AppStrings.ActivateAccount.SuccessfullyActivatedAlertButtonText);
                            await ReturnToHomeScreenAsync();
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            IsActivationInProgress = false;
                            await DisplayGeneralErrorMessageAsync();
                        });
                    }
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        IsActivationInProgress = false;
                        await DisplayGeneralErrorMessageAsync();
                    });
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                // Runs on the worker thread as soon as the request ends, including after an
                // exception that the catch above ignores, so the flag is cleared even when no
                // alert was queued.
                IsActivationInProgress = false;
            }
        }

        /// <summary>
        /// Declared async but awaits nothing, so it completes synchronously after switching the app
        /// to its launch page.
        /// </summary>
        private async Task ReturnToHomeScreenAsync()
        {
            App.Current.AppLaunchPage();
        }

        /// <summary>
        /// Catch-all alert used by the generic failure paths; it awaits CoreMethods.DisplayAlert,
        /// and its callers post it to the main thread.
        /// </summary>
        private async Task DisplayGeneralErrorMessageAsync()
        {
            await CoreMethods.DisplayAlert(AppStrings.General.CatchAllAlertTitle,
                AppStrings.General.CatchAllAlertText, AppStrings.General.CatchAllAlertButtonText);
        }
        #endregion
        /// <summary>
        /// Most recent profile extension entry; replaced whenever MyProfileExtentionAsync returns
        /// OK and its list has a first element.
        /// </summary>
        FendaRex.Elnovia.Models.UserDetail participant = new Models.UserDetail();
        /// <summary>
        /// Most recent ValidateAsync user, filled only in the non-OTP branch of
        /// PerformValidationAsync.
        /// </summary>
        FendaRex.Elnovia.Models.User user = new Models.User();

        /// <summary>
        /// Response body of IaMechanicApprovedByRPM. JsonProperty maps the rpmApproved JSON field;
        /// when that field is absent, RpmApproved stays false, which PerformValidationAsync treats
        /// as pending approval.
        /// </summary>
        public class IsMechApproved
        {
            [JsonProperty("rpmApproved")]
            public bool RpmApproved { get; set; }
        }
    }
}
