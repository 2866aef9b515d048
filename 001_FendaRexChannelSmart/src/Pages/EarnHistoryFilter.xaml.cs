/*
 * Popup page where the user picks an earnings history filter: all, the last 7 days, the last 30
 * days, or a custom date range. The picker handler sets AppConstants.Settings.EarnRange and
 * isFrom. Focusing a date text field turns on the matching date picker. The search button checks
 * the two dates and writes them into the shared settings before closing the popup. The tap handler
 * clears the points dates and TransType and closes.
 */
using System;
using Acr.UserDialogs;
using FendaRex.Elnovia.Constants;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EarnHistoryFilter : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Becomes true only after the from-date text field gains focus.
        /// </summary>
        bool _fromDateEnabled;
        bool _toDateEnabled;

        public EarnHistoryFilter()
        {
            InitializeComponent();
            // The page is its own binding context, so the XAML can bind to FromDateEnabled,
            // ToDateEnabled and isFrom through their change notifications.
            BindingContext = this;
            isFrom = false;
            // Both pickers are capped at the current moment, so future dates cannot be chosen.
            dtPickerFrom.MaximumDate = DateTime.Now;
            dtPickerTo.MaximumDate = DateTime.Now;
            FromDateEnabled = false;
            ToDateEnabled = false;
        }

        void TxtToDate_Focused(object sender, FocusEventArgs e)
        {
            // Queues the picker focus and flag change on the main thread instead of running them
            // inside the focus event.
            Device.BeginInvokeOnMainThread(() =>
            {
                dtPickerTo.Focus();
                ToDateEnabled = true;
            });
        }
        public bool FromDateEnabled
        {
            get => _fromDateEnabled;

            set
            {
                _fromDateEnabled = value;
                OnPropertyChanged("FromDateEnabled");
            }
        }

        void TxtFromDate_Focused(object sender, FocusEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                dtPickerFrom.Focus();
                FromDateEnabled = true;
            });
        }

        public bool ToDateEnabled
        {
            get => _toDateEnabled;

            set
            {
                _toDateEnabled = value;
                OnPropertyChanged("ToDateEnabled");
            }
        }

        async void SearchDashboardButton_Clicked(object sender, EventArgs e)
        {
            // If the from date was never enabled, the stored from date is cleared. The to date is
            // cleared only when from is enabled and to is not, a case the check below rejects
            // anyway.
            if (!FromDateEnabled)
                AppConstants.Settings.EarnFromDate = string.Empty;
            else if (!ToDateEnabled)
                AppConstants.Settings.EarnToDate = string.Empty;

            // Exactly one enabled date, for example from focused but to untouched, shows a toast
            // and keeps the popup open.
            if (FromDateEnabled && !ToDateEnabled || ToDateEnabled && !FromDateEnabled)
            {
                UserDialogs.Instance.Toast("Please pick proper date range");

                return;
            }

            // The points dates are stored with the full DateTime.ToString format, whatever range
            // is selected.
            AppConstants.Settings.PointsFromDate = dtPickerFrom.Date.ToString();
            AppConstants.Settings.PointsToDate = dtPickerTo.Date.ToString();

            // Only a custom range, picker index 3, checks the date order and stores short date
            // strings.
            if (AppConstants.Settings.EarnRange == "Date Range")
            {
                if (dtPickerFrom.Date > dtPickerTo.Date)
                {
                    UserDialogs.Instance.Toast("Date range is invalid, please refine", TimeSpan.FromSeconds(2));
                    return;
                }
                else

                if (dtPickerTo.Date == DateTime.Now)
                    dtPickerTo.Date.AddHours(12);

                AppConstants.Settings.EarnFromDate = dtPickerFrom.Date.ToShortDateString();
                AppConstants.Settings.EarnToDate = dtPickerTo.Date.ToShortDateString();
            }
            else
            {
                // For the other ranges, EarnFromDate and EarnToDate keep whatever was set above.
                AppConstants.Settings.TransType = string.Empty;
            }

            await PopupNavigation.PopAsync();
        }

        void clearDateRanges()
        {
            AppConstants.Settings.EarnFromDate = string.Empty;
            AppConstants.Settings.EarnToDate = string.Empty;
        }

        /// <summary>
        /// Closes the popup without changing EarnRange.
        /// </summary>
        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            AppConstants.Settings.PointsFromDate = string.Empty;
            AppConstants.Settings.PointsToDate = string.Empty;
            AppConstants.Settings.TransType = string.Empty;
            await PopupNavigation.PopAsync();

        }

        /// <summary>
        /// Maps picker indexes to labels: 0 is All, 1 is Last 7 days, 2 is Last 30 days and 3 is
        /// Date Range. Any other index leaves EarnRange unchanged but still sets isFrom to false.
        /// </summary>
        void PckrType_SelectedIndexChanged(object sender, EventArgs e)
        {
            isFrom = false;
            if ((sender as Picker).SelectedIndex == 3)
            {
                isFrom = true;
                AppConstants.Settings.EarnRange = "Date Range";
            }
            else if ((sender as Picker).SelectedIndex == 0)
            {
                AppConstants.Settings.EarnRange = "All";
            }
            else if ((sender as Picker).SelectedIndex == 1)
            {
                AppConstants.Settings.EarnRange = "Last 7 days";
            }
            else if ((sender as Picker).SelectedIndex == 2)
            {
                AppConstants.Settings.EarnRange = "Last 30 days";
            }
        }

        bool _isFrom { get; set; }

        /// <summary>
        /// True only while Date Range is selected; the change notification lets bound XAML react.
        /// </summary>
        public bool isFrom
        {
            get => _isFrom;
            set
            {
                _isFrom = value;
                OnPropertyChanged(nameof(isFrom));
            }
        }
    }
}
