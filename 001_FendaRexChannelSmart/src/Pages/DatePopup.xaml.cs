/*
 * Collects an optional from/to date range and a transaction type in a popup, stores them in the
 * shared AppConstants.Settings fields, and closes the popup. Focusing either text entry opens its
 * date picker and marks that end of the range as chosen. The search button accepts both ends or
 * neither, maps the type label to a code and pops the page. The tap handler clears all three
 * settings instead.
 */
using FendaRex.Elnovia.Constants;
using FreshMvvm;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DatePopup : PopupPage
    {
        private bool _fromDateEnabled;
        private bool _toDateEnabled;

        public DatePopup()
        {
            InitializeComponent();
            // The page is its own binding context, so markup bindings resolve against
            // FromDateEnabled and ToDateEnabled, whose setters raise change notifications.
            this.BindingContext = this;
            // Both pickers are capped at the time the popup is built, so future dates cannot be
            // chosen.
            dtPickerFrom.MaximumDate = DateTime.Now;
            dtPickerTo.MaximumDate = DateTime.Now;
        }
        private void TxtToDate_Focused(object sender, FocusEventArgs e)
        {
            // Picker focus and the flag update are queued on the main thread rather than run
            // inside the focus event.
            Device.BeginInvokeOnMainThread(() =>
            {                
                dtPickerTo.Focus();
                ToDateEnabled = true;
            });
        }
        public bool FromDateEnabled
        {
            get { return _fromDateEnabled; }
            set
            {
                _fromDateEnabled = value;
                OnPropertyChanged(nameof(FromDateEnabled));
            }
        }

        private void TxtFromDate_Focused(object sender, FocusEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                dtPickerFrom.Focus();
                FromDateEnabled = true;
            });
        }
        public bool ToDateEnabled
        {
            get { return _toDateEnabled; }
            set
            {
                _toDateEnabled = value;
                OnPropertyChanged(nameof(ToDateEnabled));
            }
        }
        async void SearchDashboardButton_Clicked(System.Object sender, System.EventArgs e)
        {
           // Reset first so a type from an earlier search does not survive when nothing is
           // selected now.
           AppConstants.Settings.TransType = string.Empty;

            if (!FromDateEnabled)
            {
                AppConstants.Settings.PointsFromDate = string.Empty;
            }
            else
            {
                if (!ToDateEnabled)
                {
                    AppConstants.Settings.PointsToDate = string.Empty;
                }
            }


            // Exactly one end chosen is rejected and the popup stays open, but the clearing above
            // has already run. For example, with only From chosen, PointsToDate is now empty.
            if ((FromDateEnabled && !ToDateEnabled) || (ToDateEnabled && !FromDateEnabled))
            {
                UserDialogs.Instance.Toast("Please pick proper date range");
                return;
            }
            
            if (pckrType.SelectedIndex >=0)
            {
                AppConstants.Settings.TransType = pckrType.SelectedItem.ToString();
            }
            if (FromDateEnabled && ToDateEnabled)
            {
                // DateTime.ToString formats with the current culture.
                AppConstants.Settings.PointsFromDate = dtPickerFrom.Date.ToString();
                AppConstants.Settings.PointsToDate = dtPickerTo.Date.ToString();

            }

            // Maps the label to a code: "Redeemed" becomes "W", "Earned" becomes "D", and anything
            // else, "--Select--" included, becomes empty.
            if (AppConstants.Settings.TransType == "--Select--")
            {
                AppConstants.Settings.TransType = string.Empty;
            }
            else if (AppConstants.Settings.TransType == "Redeemed")
            {
                AppConstants.Settings.TransType = "W";
            }
            else if (AppConstants.Settings.TransType == "Earned")
            {
                AppConstants.Settings.TransType = "D";
            }
            else
            {
                AppConstants.Settings.TransType = string.Empty;
            }
          
            await Rg.Plugins.Popup.Services.PopupNavigation.PopAsync(true);
        }

        async void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            // Clears every filter before closing.
            AppConstants.Settings.PointsFromDate = string.Empty;
            AppConstants.Settings.PointsToDate = string.Empty;
            AppConstants.Settings.TransType = string.Empty;
            await Rg.Plugins.Popup.Services.PopupNavigation.PopAsync(true);
        }
    }
}
