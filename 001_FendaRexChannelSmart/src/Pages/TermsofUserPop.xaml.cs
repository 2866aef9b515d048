/*
 * Shows a terms-of-use popup that the user can't dismiss until they accept, while the terms are
 * unaccepted. OnAppearing hides btnX in that case, and the back-button override reads btnX's
 * visibility to decide whether to block dismissal. Accepting sends the status to the server,
 * stores it in Settings and Global.userdata, and then closes the popup.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using System.Net;
using static FendaRex.Elnovia.Constants.AppConstants;
using FendaRex.Elnovia.Models;
using Rg.Plugins.Popup.Services;
using Acr.UserDialogs;
using System;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermsofUserPop : PopupPage
    {
        public TermsofUserPop()
        {
            InitializeComponent();
        }

        private async void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            // Removes the top popup from the Rg popup navigation stack.
            await PopupNavigation.PopAsync();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // If this check were removed, the close button and back button would both let the user
            // skip acceptance.
            if (Settings.isTnCAccepted == false)
            {
                btnX.IsVisible = false;
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so the popup stays open.
            if(btnX.IsVisible == false)
            {
                return true;
            }
            else
            {
                return base.OnBackButtonPressed();
            }
        }

        private async void btnAccept_Clicked(object sender, System.EventArgs e)
        {
            // A null response fails the OK check below and is handled like an error status.
            var responseTnC = await App.servicesClient.updateTncStatus();

            // Local acceptance is recorded, and the popup closed, only when the server answers OK.
            if(responseTnC?.StatusCode == HttpStatusCode.OK)
            {
                Settings.isTnCAccepted = true;
                Global.userdata.termsAccepted = true;
            }
            else
            {
                UserDialogs.Instance.Toast("Unable to accept the TnC, please try again");
                return;
            }
            // The toast and the pop both touch the UI, so they are queued to the main thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                UserDialogs.Instance.Toast("TnC accepted");
                await PopupNavigation.PopAsync();
                
            });
        }
    }
}
