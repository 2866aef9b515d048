/*
 * Drawer menu page that, on construction, reuses a bearer token cached in Data or requests a new
 * one. With that token it loads the user's profile, sets the app culture from it and shows the
 * first name, then fetches menus, the account summary and the earn history. Token state is kept
 * both in this page's fields and in the shared Data and Global holders, so other code can read the
 * same token and user data. Selecting a menu entry maps its position in the fixed list to a
 * navigation call on LeftDrawerPage.Current, and the selection is then cleared.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Threading.Tasks;

using FendaRex.Elnovia.DataLayer;
using FendaRex.Elnovia.Models;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.Effect;
using FendaRex.Elnovia.Helpers;

namespace FendaRex.Elnovia.Pages
{
	

    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HomeMasterPage : ContentPage
	{
        /// <summary>
        /// Becomes true only once bearerToken holds an accepted token, and it gates the profile and
        /// data requests.
        /// </summary>
        private bool gotBearerToken = false;
        private string bearerToken = string.Empty;
        public HomeMasterPage()
		{
			InitializeComponent();
            if (string.IsNullOrEmpty(Data.userBearerToken))
            {
                // Called without await, so the constructor binds the menu list and returns while
                // the token request and profile loading continue.
                GetUserBearerTokenAsync();
            }
            else
            {
                bearerToken = Data.userBearerToken;
                gotBearerToken = true;
            }

			// The order of these entries matters because the selection handler dispatches on their
			// index, so inserting or reordering an entry changes which page each one opens.
			HomeMasterOptions.ItemsSource = new List<string>
			{
				"Home",
				"My Profile",
				"Register Account",
				"Security Settings",
				"Logout",
			};
		}

		public async Task GetUserBearerTokenAsync()
        {
            ShowNetworkOpIndicator(true);
            ServiceResponse response = await App.servicesClient.GetUserBearerTokenAsync();
            if (response != null)
            {
                if (response.StatusCode.Equals(HttpStatusCode.OK))
                {
                    try
                    {
                        var tokenResponse = JsonConvert.DeserializeObject<BearerTokenResponse>(response.Content);
                        // A token is accepted only when its type matches the bearer constant,
                        // ignoring case. Any other type, a non-OK status or a JSON error leaves
                        // gotBearerToken false and skips every later request.
                        if (tokenResponse.TokenType.Equals(AppConstants.ApiConstants.TokenTypeBearer, StringComparison.OrdinalIgnoreCase))
                        {
                            Data.userBearerToken = tokenResponse.AccessToken;
                            bearerToken = Data.userBearerToken;
                            Data.bearerToken = tokenResponse;
                            gotBearerToken = true;
                        }
                    }
                    catch (JsonException)
                    {
                    }

                }
            }
            if (gotBearerToken)
            {
                ServiceResponse fetchProfileResponse = await App.servicesClient.FetchProfileInfoAsync(bearerToken);
                // A missing or non-OK profile response ends the load here, leaving Global.userdata
                // as it was and skipping the menu, summary and history requests.
                if (fetchProfileResponse == null || !fetchProfileResponse.StatusCode.Equals(HttpStatusCode.OK))
                {
                    ShowNetworkOpIndicator(false);
                    return;
                }
                Global.userdata = JsonConvert.DeserializeObject<UserData>(fetchProfileResponse.Content);
                // The profile's culture string, for example "fr-FR", becomes the current culture
                // for both the multilingual plugin and AppResources, so localized strings follow
                // the user's profile.
                Plugin.Multilingual.CrossMultilingual.Current.CurrentCultureInfo = new System.Globalization.CultureInfo(Global.userdata.culture);
                AppResources.Culture = Plugin.Multilingual.CrossMultilingual.Current.CurrentCultureInfo;
                UserNameLabel.Text = Global.userdata.firstName;


                await App.servicesClient.GetMenus(bearerToken); 
                AccountSummaryFilterSettings obj = new AccountSummaryFilterSettings();
                // The account summary is filtered by the profile id and the earn history by the
                // profile mobile number, so both requests depend on the profile loaded above.
                obj.userId = Global.userdata.id;
                var accountSummaryresponse = await App.servicesClient.GetAccountSummaryAsync(bearerToken, obj);

                if(accountSummaryresponse != null)
                {
                    var accountSummary = accountSummaryresponse.StatusCode.Equals(HttpStatusCode.OK);
                }

                EarnHistoryFilterSettings obj2 = new EarnHistoryFilterSettings();
                obj2.MobileNo = Global.userdata.mobileNumber;
                var earnhistoryresponse = await App.servicesClient.GetEarnHistoryAsync(bearerToken, obj2);

                if (earnhistoryresponse != null)
                {
                    var earnhistory = earnhistoryresponse.StatusCode.Equals(HttpStatusCode.OK);
                }
            }
            // Reached on every path that does not throw or return early, so the indicator is hidden
            // even when no token was obtained.
            ShowNetworkOpIndicator(false);
        }

        private void ShowNetworkOpIndicator(bool show)
        {
            // Visibility and spinning are switched together so the indicator is never shown
            // without animating.
            indicator.IsVisible = show;
            indicator.IsRunning = show;
        }
        private async Task HomeMasterOptions_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Sets a black status bar background each time the page appears and attaches the
			// effect to this page.
			StatusBarEffect.SetBackgroundColor(Color.FromHex("#000000"));
			Effects.Add(new StatusBarEffect());
		}

		private async void HomeMasterOptions_ItemSelected_1(object sender, SelectedItemChangedEventArgs e)
		{
			// The index comes from looking up the selected string in the bound list. A null
			// selection, as when the selection is cleared below, gives -1 and matches no branch.
			int selectedIndex = (HomeMasterOptions.ItemsSource as List<string>).IndexOf(e.SelectedItem as string);
			if (selectedIndex == 0)
			{
				await LeftDrawerPage.Current.LaunchHomePage();
			}
			else if (selectedIndex == 1)
			{
				await LeftDrawerPage.Current.LaunchMyProfile();
			}
			else if (selectedIndex == 2)
			{
				await LeftDrawerPage.Current.LaunchRegistrationPage();
			}
			else if (selectedIndex == 3)
			{
				await LeftDrawerPage.Current.LaunchSecuritySettings();
			}
			else if (selectedIndex == 4)
			{
				HomeMasterOptions.SelectedItem = null; // De-Select the item.

				Application.Current.Properties["IsLoggedIn"] = "True";
				// The properties are written to storage before the startup page is launched.
				await Application.Current.SavePropertiesAsync();
				await LeftDrawerPage.Current.LaunchStartUpPage();
			}
			// Clearing the selection lets the same entry be picked again and fire this handler
			// once more.
			HomeMasterOptions.SelectedItem = null; // De-Select the item.
		}
	}
}
