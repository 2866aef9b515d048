/*
 * Collects a rejection reason for an invoice line item and sends it to the services client as a
 * "Rejected" decision. Submitting empty text turns the box red and sends nothing, and typing
 * restores white. Only an OK status shows a toast and closes every open popup; any other status
 * leaves this one open silently.
 */
using FendaRex.Elnovia.Models;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RejectAction : PopupPage
    {
        /// <summary>
        /// Supplies the invoice and line item ids sent on submit.
        /// </summary>
        private InvoiceListItem lineItem;
        public RejectAction(InvoiceListItem _lineItem)
        {
            InitializeComponent();
            lineItem = _lineItem;
            txtRejectReason.TextChanged += TxtRejectReason_TextChanged;
        }

        private void TxtRejectReason_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtRejectReason.BackgroundColor = Color.White;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press handled, so only this popup closes.
            PopupNavigation.Instance.PopAsync(true);
            return true;
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtRejectReason.Text))
            {
                txtRejectReason.BackgroundColor = Color.Red;
                return;
            }

            var response = await App.servicesClient.ApproveInvoiceClaim(lineItem.invoiceId, lineItem.lineItemId, "Rejected", txtRejectReason.Text);
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                Acr.UserDialogs.UserDialogs.Instance.Toast("Invoice Rejected", TimeSpan.FromSeconds(2));
                // PopAll also closes any popups beneath this one.
                await PopupNavigation.Instance.PopAllAsync(true);
            }
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Closes only this popup without submitting.
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
