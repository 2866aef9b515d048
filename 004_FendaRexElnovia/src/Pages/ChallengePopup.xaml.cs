using FendaRex.Elnovia.Helpers;
using FendaRex.Elnovia.Models;
using System;
using System.Net;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChallengePopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        InvoiceListItem lineItem;
        public ChallengePopup(FendaRex.Elnovia.Models.InvoiceListItem _lineItem)
        {
            InitializeComponent();
            // The line item supplies the invoice and line ids sent with the challenge.
            lineItem = _lineItem;
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true stops the platform's default back handling, so only this popup
            // closes.
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
            return true;
        }

        /// <summary>
        /// Only an OK status closes the popup and shows the toast. Any other status leaves it open
        /// with the reason still typed, so the user can retry.
        /// </summary>
        async void Button_Clicked(System.Object sender, System.EventArgs e)
        {
            var res = await App.servicesClient.ApproveInvoiceClaim(lineItem.invoiceId, lineItem.lineItemId, "Challenged", txtChallengeReason.Text);

            if (res.StatusCode == HttpStatusCode.OK)
            {
                Acr.UserDialogs.UserDialogs.Instance.Toast("Invoice Challenged", TimeSpan.FromSeconds(2));

                // PopAllAsync closes every open popup, not just this one.
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync(true);

            }
        }

        async void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
        }
    }
}
