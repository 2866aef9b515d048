/*
 * Drives the account activation page: it fills the prompt labels from AppStrings. Three checkboxes
 * that clear each other pick one id type (username, mobile or email). When the OTP box is checked,
 * the page looks the account up through App.servicesClient and switches into OTP mode. State is
 * shared through the static AppConstants.Settings and Global.userdata. pageModel must be set
 * before any handler runs, because the handlers that use it do not check it for null.
 */
using System;
using System.Net;
using Acr.UserDialogs;
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.PageModels;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivateAccountPage : ContentPage
    {
        /// <summary>
        /// Set by ActivateAccountPageModel.Init.
        /// </summary>
        public ActivateAccountPageModel pageModel;

        public ActivateAccountPage()
        {
            InitializeComponent();
            UsernamePromptLabel.Text = AppStrings.ActivateAccount.UsernamePrompt;
            ActcodePromptLabel.Text = AppStrings.ActivateAccount.ActcodePrompt;
            Terms1Label.Text = AppStrings.ActivateAccount.Terms1Text;
            Terms2Label.Text = AppStrings.ActivateAccount.Terms2Text;
            OldUserPromptLabel.Text = AppStrings.ActivateAccount.OldUserPromptText;
            FirstNamePromptLabel.Text = AppStrings.ActivateAccount.FirstName;
            LastNamePromptLabel.Text = AppStrings.ActivateAccount.LastName;
            EmailPromptLabel.Text = AppStrings.ActivateAccount.EmailID;
            PhoneNumberPromptLabel.Text = AppStrings.ActivateAccount.PhoneNumber;
            JobRolePromptLabel.Text = AppStrings.ActivateAccount.JobRole;
            PasswordSubSectionTitleLabel.Text = AppStrings.SecuritySettingsCreation.PasswordSectionTitle;
            Password1PromptLabel.Text = AppStrings.SecuritySettingsCreation.PasswordPrompt;
            Password2PromptLabel.Text = AppStrings.SecuritySettingsCreation.ConfirmPasswordPrompt;
            SecQuestionSubSectionTitleLabel.Text = AppStrings.SecuritySettingsCreation.SecQuestionSectionTitle;
            SecAnswerPromptLabel.Text = AppStrings.SecuritySettingsCreation.SecAnswerPrompt;
            // Resets the static id type and OTP flag, so each new page starts with no type chosen
            // and OTP mode off. The OTP handler refuses to go on while ActivateType is empty.
            AppConstants.Settings.ActivateType = string.Empty;
            AppConstants.Settings.isOTPActivate = false;
        }

        /// <summary>
        /// As on LoginPage: the drawer's Logout leaves Global.userdata null, and the OTP lookup and
        /// the validation write the account's id into it.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Only a missing object is replaced, so an id already stored survives the page
            // appearing again.
            if (Global.userdata == null)
            {
                Global.userdata = new UserData();
            }
        }

        private void usernameCheckbox_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // Only the checking event acts. Unchecking the other two boxes raises their
            // CheckedChanged with a false value, which they skip, so the three boxes act as one
            // radio group.
            if (e.Value)
            {
                // This string is the lookup type that the OTP handler sends to
                // GetUserAccountDetails.
                AppConstants.Settings.ActivateType = "username";
                UsernamePromptLabel.Text = "Username";
                EmailCheck.IsChecked = false;
                mobilecheck.IsChecked = false;
            }
        }

        private void mobilecheck_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (e.Value)
            {
                AppConstants.Settings.ActivateType = "mobile";
                UsernamePromptLabel.Text = "Mobile Number";
                EmailCheck.IsChecked = false;
                usernameCheckbox.IsChecked = false;
            }
        }

        private void EmailCheck_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (e.Value)
            {
                AppConstants.Settings.ActivateType = "email";
                UsernamePromptLabel.Text = "Email ID";
                usernameCheckbox.IsChecked = false;
                mobilecheck.IsChecked = false;
            }
        }

        /// <summary>
        /// OTP activation: looks the account up by the chosen id type, keeps its id and user name
        /// for SendOTPAsync / validateActivateOTP, and turns the validate button into "Send OTP".
        /// </summary>
        private async void OTPCheck_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // sender is the OTP box. Each failure below unchecks it again, which re-enters this
            // handler through the false branch.
            var checkbox = sender as CheckBox;
            if (!e.Value)
            {
                // Unchecking undoes all three marks of OTP mode: the shared flag, the button text
                // and the prompt label.
                AppConstants.Settings.isOTPActivate = false;
                pageModel.ValidateButtonText = AppStrings.ActivateAccount.ValidateButtonText;
                ActcodePromptLabel.Text = AppStrings.ActivateAccount.ActcodePrompt;
                return;
            }

            // Needs both a chosen id type and a non-blank value. For example, mobile chosen with a
            // value of three spaces is refused before any service call.
            if (string.IsNullOrEmpty(AppConstants.Settings.ActivateType) || string.IsNullOrWhiteSpace(pageModel.Username))
            {
                checkbox.IsChecked = false;
                UserDialogs.Instance.Toast("Please check all fields");
                return;
            }

            UserDialogs.Instance.ShowLoading("Validating entered data..", MaskType.Gradient);
            try
            {
                // loginMode stays "Activation" whether or not the lookup succeeds.
                AppConstants.Settings.loginMode = "Activation";
                // The value is trimmed first, so " abc " is looked up as "abc".
                var response = await App.servicesClient.GetUserAccountDetails(pageModel.Username.Trim(), AppConstants.Settings.ActivateType);
                UserDialogs.Instance.HideLoading();
                // Only 200 OK enables OTP mode. Any other status unchecks the box with a toast,
                // and an exception from the call or from parsing goes to the catch.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    // A body that parses to null throws on UserdObj.id and ends in the catch.
                    // Otherwise the id is kept as text in Global.userdata, which OnAppearing made
                    // sure exists.
                    var UserdObj = JsonConvert.DeserializeObject<AcctDetails>(response.Content);
                    Global.userdata.id = UserdObj.id.ToString();
                    Global.userdata.username = UserdObj.username;
                    AppConstants.Settings.isOTPActivate = true;
                    pageModel.ValidateButtonText = "Send OTP";
                    ActcodePromptLabel.Text = "Enter OTP";
                }
                else
                {
                    checkbox.IsChecked = false;
                    UserDialogs.Instance.Toast("Please check all fields", TimeSpan.FromSeconds(3));
                }
            }
            catch (Exception)
            {
                // An exception from the await skips the HideLoading above, so it is called here;
                // when parsing fails, it runs a second time.
                UserDialogs.Instance.HideLoading();
                checkbox.IsChecked = false;
                UserDialogs.Instance.Toast("Something went wrong, please check all fields and try again..", TimeSpan.FromSeconds(3));
            }
        }

        private void ResendOTPButton_Clicked(object sender, EventArgs e)
        {
            // ResendOTPCommand is a method that returns a command, run at once with a null
            // parameter.
            pageModel.ResendOTPCommand().Execute(null);
        }

        private void TermsAndConditions_Tapped(object sender, EventArgs e)
        {
            pageModel.TermsAndConditionsTapped();
        }

        private void PrivacyPolicy_Tapped(object sender, EventArgs e)
        {
            pageModel.PrivacyPolicyTapped();
        }
    }
}
