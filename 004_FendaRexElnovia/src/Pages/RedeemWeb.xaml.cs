/*
 * Hosts a web view for redeeming rewards. The constructor stores the given URL in the shared
 * AppConstants.Urls.urlRedeem as a fallback. When the page appears, it tries to replace that URL
 * with an SSO redirect fetched with the user's bearer token, then loads whichever URL is set.
 * Navigation handlers show the activity indicator while a page loads and reveal the web view when
 * loading ends.
 */
using System;
using System.Threading.Tasks;
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.DataLayer;
using FendaRex.Elnovia.Models;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RedeemWeb : ContentPage
    {
         string urlSource = string.Empty;
        public RedeemWeb(string redirectUrl)
        {
            InitializeComponent();
            
            // The URL is written to a shared static, so it outlives this page and is visible to
            // any other code reading urlRedeem.
            AppConstants.Urls.urlRedeem = redirectUrl;
        }
        async Task getUrlOnLoad()
        {
            ServiceResponse serviceResponse = null;
            // Without a token no request is made, and the constructor's URL stays in place.
            if (!string.IsNullOrEmpty(Data.userBearerToken))
            {

                serviceResponse = await App.servicesClient.SSOCatalogueRedirect(Data.userBearerToken);
                // Only a 200 OK response replaces the URL; any other status keeps the fallback.
                if (serviceResponse.StatusCode.Equals(System.Net.HttpStatusCode.OK))
                {
                    RewardsSSO jsonResult = JsonConvert.DeserializeObject<RewardsSSO>(serviceResponse.Content);
                    AppConstants.Urls.urlRedeem = jsonResult.RedirectURL;
                }

            }
        }

      

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            ((ActivityIndicator)progress).IsVisible = true;
                try
                {
                    await getUrlOnLoad();
                }
                catch (Exception)
                {
                    // The fallback link in urlRedeem is used when no SSO link can be fetched.
                }
            // Handlers are attached before Source is set, so events from the first load already
            // toggle the indicator.
            redeemWeb.Navigated += RedeemWeb_Navigated;
            redeemWeb.Navigating += RedeemWeb_Navigating;
            try
            {
                // An empty URL hides the spinner and shows an alert instead of loading anything.
                if (!string.IsNullOrEmpty(AppConstants.Urls.urlRedeem))
                {
                    redeemWeb.Source =AppConstants.Urls.urlRedeem;

                }
                else
                {
                    ((ActivityIndicator)progress).IsVisible = false;
                    await DisplayAlert("Something went wrong", "Alert", "Ok");
                }
            }
            catch (Exception)
            {
                ((ActivityIndicator)progress).IsVisible = false;
                await DisplayAlert("Something went wrong", "Alert", "Ok");

            }
        }

        /// <summary>
        /// Each navigation start shows the spinner, and RedeemWeb_Navigated hides it again.
        /// </summary>
        void RedeemWeb_Navigating(object sender, WebNavigatingEventArgs e)
        {
           ((ActivityIndicator)progress).IsVisible = true;
        }

        /// <summary>
        /// Returning true consumes the back press, and the drawer page launches home.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            LeftDrawerPage.Current.LaunchHomePage();
            return true;
        }
        /// <summary>
        /// The web view is revealed on every completed navigation, because the handler does not
        /// check the navigation result.
        /// </summary>
        void RedeemWeb_Navigated(object sender, WebNavigatedEventArgs e)
        {
            ((ActivityIndicator)progress).IsVisible = false;
            ((WebView)redeemWeb).IsVisible = true;

        }
    }
}
