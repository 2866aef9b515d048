/*
 * Sets up the app's start-up screen and keeps the user on a current build. The constructor fills
 * the button captions from shared string resources. Each time the page shows and the device is
 * online, the installed version is checked against the store listing, and an alert offers to open
 * the store page. Tap handlers open the legal and contact links in an external viewer.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;
using FendaRex.Elnovia.Helpers;
using Acr.UserDialogs;
using FendaRex.Elnovia.Constants;
using Plugin.LatestVersion;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StartUpPage : ContentPage
    {
        public StartUpPage()
        {
            InitializeComponent();
            // The named buttons exist only after InitializeComponent has run, so captions must be
            // set after it.
            SignInButton.Text = AppStrings.StartUpScreen.LoginButtonText;
            ActivateAccountButton.Text = AppStrings.StartUpScreen.ActivateAccountButtonText;
            ContactUsButton.Text = AppStrings.StartUpScreen.ContactUsButtonText;
            PrivacyPolicyButton.Text = AppStrings.StartUpScreen.PrivacyPolicyButtonText;
            TermsandConditionsButton.Text = AppStrings.StartUpScreen.TermsandConditionsButtonText;
        }
        /// <summary>
        /// Runs each time the page appears, not just once, so the update check and prompt can
        /// repeat when the user navigates back here. A failed version check counts as the latest
        /// version.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // When offline there is no version check and no prompt at all.
            if (CrossConnectivity.Current.IsConnected)
            {
                bool isUsingLatestVersion = true;
                try
                {
                    isUsingLatestVersion = await CrossLatestVersion.Current.IsUsingLatestVersion();
                }
                catch (System.Exception)
                {
                }
                if (!isUsingLatestVersion)
                {
                    AlertConfig alertConfig = new AlertConfig();
                    alertConfig.Message = "Updated Version of Top Elnovia 2.0 App is available in the Play Store";
                    alertConfig.OkText = "Update App";
                    // This runs only when the user taps the "Update App" button, and it opens the
                    // app's store listing.
                    alertConfig.OnAction = (async () =>
                    {
                        await CrossLatestVersion.Current.OpenAppInStore();
                    });
                    // The alert is not awaited, so OnAppearing finishes without waiting for the
                    // user to dismiss it.
                    UserDialogs.Instance.Alert(alertConfig);
                }
            }
        }

        /// <summary>
        /// Any exception from building the Uri or opening it is swallowed, so a bad link makes the
        /// tap do nothing.
        /// </summary>
        private void TermsAndConditions_Tapped(object sender, EventArgs e)
        {
            try
            {
                Device.OpenUri(new Uri(AppConstants.Urls.TermsAndConditionsUrl));
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// The same pattern as the terms link, but using the privacy policy URL.
        /// </summary>
        private void PrivacyPolicy_Tapped(object sender, EventArgs e)
        {
            try
            {
                Device.OpenUri(new Uri(AppConstants.Urls.PrivacyPolicyUrl));
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// The same pattern again, with the contact URL.
        /// </summary>
        private void ContactUs_Tapped(object sender, EventArgs e)
        {
            try
            {
                Device.OpenUri(new Uri(AppConstants.Urls.ContactUsUrl));
            }
            catch (System.Exception)
            {
            }
        }
    }
}
