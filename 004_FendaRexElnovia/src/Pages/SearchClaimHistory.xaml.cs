/*
 * Popup page that gathers claim-history search criteria into the shared static filter
 * AppConstants.Settings._searchFilter and then closes itself. The tap handler and the search
 * button run identical steps, so a change to one should also go into the other. A date criterion
 * is set only after the date entry has been focused, which swaps that entry for a date picker.
 */
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Animations;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchClaimHistory : PopupPage
    {
        public SearchClaimHistory()
        {
            InitializeComponent();
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Claimed date stays an empty string until Entry_Focused has shown the picker. Once
            // shown, the date is formatted with the current culture's short date pattern.
            FendaRex.Elnovia.Constants.AppConstants.Settings._searchFilter.claimedDate = dtPickerTo.IsVisible ? dtPickerTo.Date.ToShortDateString() : "";
            FendaRex.Elnovia.Constants.AppConstants.Settings._searchFilter.productId = txtProductID.Text;
            FendaRex.Elnovia.Constants.AppConstants.Settings._searchFilter.couponCode = txtCoupon.Text;
            FendaRex.Elnovia.Constants.AppConstants.Settings._searchFilter.status = StatusPicker.Text;

            // The filter is filled in before the popup closes.
            await PopupNavigation.Instance.PopAsync(true);
        }

        void Entry_Focused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            // The picker is never hidden again, so every later search on this page includes a
            // date.
            this.dtPickerTo.IsVisible = true;
            this.txtClaimedDate.IsVisible = false;
            this.dtPickerTo.Focus();
        }

        async void SearchCouponClaimHistory_Clicked(System.Object sender, System.EventArgs e)
        {
            FendaRex.Elnovia.Constants.AppConstants.Settings._searchFilter.claimedDate = dtPickerTo.IsVisible ? dtPickerTo.Date.ToShortDateString() : "";
            FendaRex.Elnovia.Constants.AppConstants.Settings._searchFilter.productId = txtProductID.Text;
            FendaRex.Elnovia.Constants.AppConstants.Settings._searchFilter.couponCode = txtCoupon.Text;
            FendaRex.Elnovia.Constants.AppConstants.Settings._searchFilter.status = StatusPicker.Text;
            await PopupNavigation.Instance.PopAsync(true);
        }

        void dtPickerTo_DateSelected(System.Object sender, Xamarin.Forms.DateChangedEventArgs e)
        {
        }

        void dtPickerTo_Unfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
        }
    }
}
