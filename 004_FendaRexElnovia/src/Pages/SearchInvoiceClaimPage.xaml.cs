/*
 * A popup page that gathers search filters for invoice claims (invoice number, SKU, status,
 * organisation, selling user, and claim and selling date ranges) and hands them over through the
 * shared AppConstants.InvoiceClaimFilter object. Each date text box, when focused, hides itself
 * and shows and focuses its date picker. When that picker loses focus, its date is written back
 * into the box as formatted text. Search copies every box into the shared filter and closes the
 * popup, the tap handler only flags the filter as cancelled and closes, and Clear resets both the
 * controls and the shared filter while leaving the popup open.
 */
using System;
using System.Collections.Generic;

using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.Helpers;

using FreshMvvm;

using Plugin.Connectivity;
using Plugin.Media;
using Plugin.Media.Abstractions;

using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Extensions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchInvoiceClaimPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        private List<string> _pickerCollection;
        /// <summary>
        /// The setter raises a change notification named pickerCollection; the constructor assigns
        /// the backing field directly, so the initial status list raises none.
        /// </summary>
        private List<string> pickerCollection { get { return _pickerCollection; } set { _pickerCollection = value; OnPropertyChanged("pickerCollection"); } }
        /// <summary>
        /// Copied from the constructor flag; read only by btnClear_Clicked to decide whether Clear
        /// sets a default status.
        /// </summary>
        private bool isClaimApproval { get; set; }


        /// <summary>
        /// Lower-bound format: the date as yyyy-MM-dd followed by the literal text T00:00:00Z. The
        /// Z is quoted text, so no UTC conversion is done on the date being formatted.
        /// </summary>
        string isoTimezone = "yyyy-MM-dd'T'00:00:00'Z'";
        /// <summary>
        /// Upper-bound format: the same date layout, but with the fixed literal time 12:00:00 and
        /// Z.
        /// </summary>
        string isoToTimezone = "yyyy-MM-dd'T'12:00:00'Z'";
        public SearchInvoiceClaimPage(bool _showOrg)
        {
            InitializeComponent();
            // The organisation and selling-user boxes are shown only when the flag is true.
            txtOrganisation.IsVisible = _showOrg;
            txtSellingUser.IsVisible = _showOrg;
            this.BindingContext = this;
            this.isClaimApproval = _showOrg;
            _pickerCollection = new List<string> { "Submitted" , "Rejected", "Approved" };
        }
        private void Entry_Focused(object sender, FocusEventArgs e)
        {
            // The swap is posted to the main thread so it runs after the current focus event
            // finishes. The box is stamped with today's date at the lower-bound time before it is
            // hidden, so it holds a value until the picker's unfocus handler writes the chosen
            // date.
            Device.BeginInvokeOnMainThread(() =>
            {
                dtPickerTo.IsVisible = true;
                txtFromClaimedDate.Text = DateTime.Now.ToString(this.isoTimezone);
                this.txtFromClaimedDate.IsVisible = false;
                dtPickerTo.Focus();
            });
        }

        private void txtToClaimedDate_Focused(object sender, FocusEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                dtPickerToClaimDate.IsVisible = true;
                txtToClaimedDate.IsVisible = false;
                // Stamped with the upper-bound format, unlike the two from-date boxes.
                txtToClaimedDate.Text = DateTime.Now.ToString(this.isoToTimezone);
                dtPickerToClaimDate.Focus();
            });
        }


        private void dtPickerTo_Unfocused(object sender, FocusEventArgs e)
        {
        }

        private void dtPickerTo_DateSelected(object sender, DateChangedEventArgs e)
        {
            
        }

        private void txtToSellingDate_Focused(object sender, FocusEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                dtPickerToSellingDate.IsVisible = true;
                txtToSellingDate.Text = DateTime.Now.ToString(this.isoToTimezone);
                this.txtToSellingDate.IsVisible = false;
                dtPickerToSellingDate.Focus();
            });
        }

        private void txtFromSellingDate_Focused(object sender, FocusEventArgs e)
        {


            Device.BeginInvokeOnMainThread(() =>
            {
                dtPickerFromSellingDate.IsVisible = true;
                txtFromSellingDate.Text = DateTime.Now.ToString(this.isoTimezone);
                this.txtFromSellingDate.IsVisible = false;
                dtPickerFromSellingDate.Focus();
            });
        }
        private void dtPickerFromSellingDate_Unfocused(object sender, FocusEventArgs e)
        {
            // Uses the lower-bound format; the matching to-date handlers use the upper-bound one.
            txtFromSellingDate.Text = dtPickerFromSellingDate.Date.ToString(this.isoTimezone);


        }
        private void dtPickerToSellingDate_Unfocused(object sender, FocusEventArgs e)
        {
            txtToSellingDate.Text = dtPickerToSellingDate.Date.ToString(this.isoToTimezone);
        }

        private void dtPickerTo_Unfocused_1(object sender, FocusEventArgs e)
        {
            txtFromClaimedDate.Text = dtPickerTo.Date.ToString(this.isoTimezone);
        }

        private void dtPickerToClaimDate_Unfocused(object sender, FocusEventArgs e)
        {
            txtToClaimedDate.Text = dtPickerToClaimDate.Date.ToString(this.isoToTimezone);

        }
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Only the cancel flag is changed; the other filter fields keep whatever they held
            // before.
            AppConstants.InvoiceClaimFilter.isCancelledFilter = true;
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
        }

        protected override bool OnBackButtonPressed()
        {

            // Returning true consumes the hardware back press; the pop is started but not awaited.
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
            return true;
        }

        private async void btnSearch_Clicked(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(this.txtToClaimedDate.Text))
            {
                // If the to-claim-date falls on today, one day is added and the text is
                // reformatted at the upper-bound time, so the stored bound moves to the following
                // day. DateTime.Parse throws if the text is not a parsable date.
                if (DateTime.Parse(this.txtToClaimedDate.Text).Date == DateTime.Today)
                    this.txtToClaimedDate.Text = DateTime.Parse(this.txtToClaimedDate.Text).AddDays(1).ToString(this.isoToTimezone);
            }

            if (!string.IsNullOrEmpty(this.txtToSellingDate.Text))
            {
                if (DateTime.Parse(this.txtToSellingDate.Text).Date == DateTime.Today)
                    this.txtToSellingDate.Text = DateTime.Parse(this.txtToSellingDate.Text).AddDays(1).ToString(this.isoToTimezone);
            }

            AppConstants.InvoiceClaimFilter.FromClaimDate = this.txtFromClaimedDate.Text;
            AppConstants.InvoiceClaimFilter.ToClaimDate = this.txtToClaimedDate.Text;
            AppConstants.InvoiceClaimFilter.FromSellingDate = this.txtFromSellingDate.Text;
            AppConstants.InvoiceClaimFilter.ToSellingDate = this.txtToSellingDate.Text;
            AppConstants.InvoiceClaimFilter.InvoiceNumber = txtInvoiceNo.Text;
            AppConstants.InvoiceClaimFilter.isCancelledFilter = false;
            AppConstants.InvoiceClaimFilter.Organisation = txtOrganisation.Text;
            AppConstants.InvoiceClaimFilter.SellingUser = txtSellingUser.Text;
            AppConstants.InvoiceClaimFilter.SKU = txtSku.Text;
            // A SelectedIndex of -1, which Clear sets, gives an empty status string.
            AppConstants.InvoiceClaimFilter.Status = pckStatus.SelectedIndex >= 0 ? pckStatus.SelectedItem.ToString() : "";
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
        }

        /// <summary>
        /// Restores each date box and hides each picker. It empties the text fields and the shared
        /// filter fields, but does not touch isCancelledFilter and does not close the popup.
        /// </summary>
        private async void btnClear_Clicked(object sender, EventArgs e)
        {
         
            this.dtPickerFromSellingDate.IsVisible = false;
            this.dtPickerToSellingDate.IsVisible = false;

            dtPickerTo.IsVisible = false;
            dtPickerToClaimDate.IsVisible = false;

            this.txtFromClaimedDate.IsVisible = true;
            this.txtFromClaimedDate.Text = string.Empty;
            txtToClaimedDate.Text = string.Empty;
            txtFromSellingDate.Text = string.Empty;
            txtToSellingDate.Text = string.Empty;
            txtFromClaimedDate.IsVisible = true;
            txtToClaimedDate.IsVisible = true;
            txtFromSellingDate.IsVisible = true;
            txtToSellingDate.IsVisible = true;
            this.pckStatus.SelectedIndex = -1;
            this.txtSellingUser.Text = "";
            this.txtOrganisation.Text = "";
            this.txtInvoiceNo.Text = "";
            this.txtSku.Text = "";

            AppConstants.InvoiceClaimFilter.FromClaimDate = string.Empty;
            AppConstants.InvoiceClaimFilter.ToClaimDate = string.Empty;
            AppConstants.InvoiceClaimFilter.FromSellingDate = string.Empty;
            AppConstants.InvoiceClaimFilter.ToSellingDate = string.Empty;
            AppConstants.InvoiceClaimFilter.InvoiceNumber = string.Empty;
            AppConstants.InvoiceClaimFilter.Organisation = string.Empty;
            AppConstants.InvoiceClaimFilter.SellingUser = string.Empty;
            AppConstants.InvoiceClaimFilter.SKU = string.Empty;
            
            // Status is reset only in claim-approval mode, where it becomes the two statuses
            // joined by a comma. Otherwise the shared Status keeps its previous value, even though
            // the picker has been cleared.
            if (this.isClaimApproval)
            {
                AppConstants.InvoiceClaimFilter.Status = "Submitted,Challenged";
            }
            // The toast is posted to the main thread; it shows for two seconds.
            Device.BeginInvokeOnMainThread(() =>
            {
                Acr.UserDialogs.UserDialogs.Instance.Toast("Filters cleared", TimeSpan.FromSeconds(2));
            });
        }
    }
}
