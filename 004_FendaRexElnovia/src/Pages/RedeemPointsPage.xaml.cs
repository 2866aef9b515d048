/*
 * Shows a greeting and the user's point balance, both read from shared global state when the page
 * is built. GetUserPoints can refresh that balance through the services client using the stored
 * bearer token, and it writes the result back to Global.points. The back button sends the user to
 * the home page, and the redeem button shows a progress indicator.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.Constants;
using System.Threading.Tasks;
using FendaRex.Elnovia.DataLayer;
using FendaRex.Elnovia.Helpers;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RedeemPointsPage : ContentPage
    {
        public RedeemPointsPage()
        {
            InitializeComponent();
            // Any exception while filling the labels is swallowed, for example a
            // NullReferenceException when Global.userdata is null, and the labels keep their XAML
            // values.
            try
            {
                RedeemPointsNameLabel.Text = "Hi " + Global.userdata.firstName + Global.userdata.lastName + "!!!";
                // A missing cached balance is shown as zero instead of being dereferenced.
                if (Global.points != null)
                {

                    UserPoints.Text = "You have " + Global.points.points.ToString() + " points";
                }
                else
                {
                    UserPoints.Text = "You have 0 points";
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Awaits the balance request with the token held in Data and parses the response body into
        /// Points. It then stores the result in Global.points, which later constructions of this
        /// page read.
        /// </summary>
        async Task GetUserPoints()
        {
            ServiceResponse serviceResponse=await App.servicesClient.GetUserCurrentPoints(Data.userBearerToken);
            try
            {
                Points jsonresult = new Points();
                // A null response becomes a balance of zero rather than an exception.
                if (serviceResponse != null)
                {
                    jsonresult = JsonConvert.DeserializeObject<Points>(serviceResponse.Content);
                }
                else
                {
                    jsonresult.points = 0;
                }

                Global.points = jsonresult;
                if (Global.points != null)
                {
                    UserPoints.Text = Global.points.ToString();
                }
                else
                {
                    UserPoints.Text = "You have 0 points";
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Returning true marks the back press as handled, so the platform does not pop this page,
        /// and navigation goes home instead.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            App.Current.HomePage();
                return true;
           
        }

        void Redeempointsbtn_Clicked(object sender, EventArgs e)
        {
           try
            {

                ((ActivityIndicator)progress).IsVisible = true;

            }
           catch (Exception)
            {
               
                // DisplayAlert is queued on the main thread because it touches the UI.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await DisplayAlert(AppStrings.General.CatchAllAlertTitle, AppStrings.General.CatchAllAlertText, AppStrings.General.CatchAllAlertButtonText);

                });
            }
        }

    }
}
