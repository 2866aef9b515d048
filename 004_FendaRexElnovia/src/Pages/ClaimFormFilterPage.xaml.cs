/*
 * Lets the user pick a claim date range, a claim status and a value filter, then keeps them as the
 * in-memory claim form filter and saves them as JSON. The constructor fills the controls from
 * cached statuses and any earlier filter held in Data. When no statuses are cached, it fetches the
 * status lookup from the service. Update checks the range, writes a new ClaimFormFilterSettings to
 * Data, starts the save without waiting and closes the page, while Reset restores the defaults in
 * memory only.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using FendaRex.Elnovia.DataLayer;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.Constants;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClaimFormFilterPage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Filter values shown when the page opens: the shared Data prefs if set, otherwise
        /// defaults built in the constructor.
        /// </summary>
        private ClaimFormFilterSettings prefs;
        bool _endEnabled;
        bool _startEnabled;
        /// <summary>
        /// Last status lookup reply; it is only read inside GetClaimStatuses.
        /// </summary>
        private ServiceResponse response;
        /// <summary>
        /// EndEnabled and StartEnabled notify through the base page's OnPropertyChanged, unlike the
        /// date and value properties below, which use RaisePropertyChanged.
        /// </summary>
        public bool EndEnabled
        {
            get => _endEnabled;
            set
            {
                _endEnabled = value;
                OnPropertyChanged("EndEnabled");
            }
        }

        public bool StartEnabled
        {
            get => _startEnabled;
            set
            {
                _startEnabled = value;
                OnPropertyChanged("StartEnabled");
            }
        }

        /// <summary>
        /// The work is queued on the main thread, so the picker takes focus after the current focus
        /// change has finished.
        /// </summary>
        void TxtEndDate_Unfocused(object sender, FocusEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() => {
                endDatePicker.Focus();
                EndEnabled = true;
            });
        }

        void TxtStartDate_Unfocused(object sender, FocusEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() => {
                startDatePicker.Focus();
                StartEnabled = true;
            });
        }

        public ClaimFormFilterPage()
        {
            InitializeComponent();
            
            BindingContext = this;

            Title = AppStrings.ClaimForm.FiltersPageTitle;
            DateTime todayDate = DateTime.Today;
            DateTime defaultStartDate = todayDate.AddYears(-1);

            // Capping both pickers at today keeps future dates out of the range.
            startDatePicker.MaximumDate = todayDate;
            endDatePicker.MaximumDate = todayDate;
            startDatePicker.Date = defaultStartDate;
            endDatePicker.Date = DateTime.Today;

            //set picker claim status

            if (Data.ClaimStatuses == null || Data.ClaimStatuses.Count == 0)
            {
                // This is an async void call, so the constructor does not wait. The picker stays
                // empty until the reply arrives, and an exception thrown there never reaches this
                // code.
                GetClaimStatuses();
            }
            else
            {
                claimStatusPicker.ItemsSource = Data.ClaimStatuses;
            }


            if (Data.ClaimFormFilterPrefs != null)
            {
                prefs = Data.ClaimFormFilterPrefs;
            }
            else
            {
                prefs = new ClaimFormFilterSettings();
                prefs.EndDate = DateTime.Today;
                // EndDate was just set to today, so this branch runs. The start lands twelve
                // months back, and AddMonths clamps the day when the earlier month is shorter.
                if (!prefs.EndDate.Equals(DateTime.MinValue))
                {
                    prefs.StartDate = prefs.EndDate.AddMonths(-12);
                }
                else
                {
                    prefs.StartDate = prefs.EndDate;
                }
                prefs.ClaimStatus = string.Empty;
                prefs.ValueFilter = string.Empty;
            }
            StartDate = prefs.StartDate;
            EndDate = prefs.EndDate;
            ValueFilter = prefs.ValueFilter;

            // Selects the saved status by comparing display strings. A match is only possible when
            // ItemsSource was set from the cache above, because fetched statuses arrive after this
            // loop has already run over an empty list.
            for (int i = 0; i < claimStatusPicker.Items.Count; i++)
            {
                if (claimStatusPicker.Items[i].Equals(prefs.ClaimStatus))
                {
                    claimStatusPicker.SelectedIndex = i;
                    break;
                }
            }
        }

        private async void GetClaimStatuses()
        {
            response = await App.servicesClient.GetClaimStatusLookup();

            if (response != null)
            {
                // Content must be a JSON array of ClaimStatus. A null response or a null result
                // leaves both the cache and the picker untouched.
                List<ClaimStatus> lookupResponse = JsonConvert.DeserializeObject<List<ClaimStatus>>(response.Content);

                if (lookupResponse != null)
                {
                    Data.ClaimStatuses = lookupResponse;

                    claimStatusPicker.ItemsSource = Data.ClaimStatuses;
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the PropertyChanged event declared in this class, which hides the one inherited
        /// from the page.
        /// </summary>
        private void RaisePropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        DateTime _startDate;
        public DateTime StartDate {
            get => _startDate;
            set
            {
                _startDate = value;
                RaisePropertyChanged("StartDate");
            }
        }

        DateTime _endDate;
        public DateTime EndDate {
            get => _endDate;
            set
            {
                _endDate = value;
                RaisePropertyChanged("EndDate");
            }
        }

        string _claimStatus;
        /// <summary>
        /// Raises no change notification; it is filled from the picker only when Update runs.
        /// </summary>
        public string ClaimStatus {
            get => _claimStatus;
            set
            {
                _claimStatus = value;
            }
        }

        string _valueFilter;
        public string ValueFilter {
            get => _valueFilter;
            set
            {
                _valueFilter = value;
                RaisePropertyChanged("ValueFilter");
            }
        }

        void UpdateButtonClicked(object sender, EventArgs e)
        {
            // A start later than the end, even by one day, shows an alert and returns before
            // anything is stored or the page closes. Equal dates pass.
            if (StartDate > EndDate)
            {
                Device.BeginInvokeOnMainThread(async () => {
                    await DisplayAlert(AppStrings.ClaimForm.StartDateAlertTitle, AppStrings.ClaimForm.StartDateAlertText, AppStrings.ClaimForm.StartDateAlertButtonText);
                });
                return;
            }

            // No selection becomes an empty string, the same value Reset stores; otherwise the
            // selected status's Name is kept.
            ClaimStatus = claimStatusPicker.SelectedItem == null ? string.Empty : ((ClaimStatus)claimStatusPicker.SelectedItem).Name.ToString();

            // Data is updated before the save starts, so readers of ClaimFormFilterPrefs see the
            // new filter while the save is still running.
            Data.ClaimFormFilterPrefs = new ClaimFormFilterSettings
            {
                StartDate = StartDate,
                EndDate = EndDate,
                ClaimStatus = ClaimStatus,
                ValueFilter = ValueFilter
            };

            var prefsJson = JsonConvert.SerializeObject(Data.ClaimFormFilterPrefs);

            // The save is not awaited. The page pops at once, and any error from the save is not
            // observed here.
            Task.Run(async () => {
                await App.settingsManager.SaveClaimFormFiltersAsync(prefsJson);
            });

            Navigation.PopAsync(true);
        }

        void Reset_Clicked(Object sender, EventArgs e)
        {
            ResetFilter();
        }
        void ResetFilter()
        {
            // Unlike Update, this changes the controls rather than the StartDate, EndDate and
            // ValueFilter properties, and it leaves the page open.
            startDatePicker.Date = DateTime.Today.AddYears(-1);
            endDatePicker.Date = DateTime.Today;
            claimStatusPicker.SelectedIndex = -1;
            ClaimFilterByValue.Text = "";
            txtEndDate.IsVisible = true;
            txtStartDate.IsVisible = true;
            startDatePicker.IsVisible = false;
            endDatePicker.IsVisible = false;
            // These reset prefs are kept in memory only and are not passed to the settings
            // manager. ClaimStatus is empty, as Update saves it when nothing is selected.
            Data.ClaimFormFilterPrefs = new ClaimFormFilterSettings
            {
                StartDate = DateTime.Today.AddYears(-1),
                EndDate = DateTime.Today,
                ClaimStatus = string.Empty,
                ValueFilter = ""
            };

        }

        void StartDatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            // Raising the end picker's minimum to the new start keeps it from offering an earlier
            // end; Update still checks the order.
            endDatePicker.MinimumDate = e.NewDate.Date;
        }
        void EndDate_Focused(object sender, FocusEventArgs e)
        {
            // Swaps the text placeholder for the real picker so the focused control is the visible
            // one.
            Device.BeginInvokeOnMainThread(() => {
                endDatePicker.Focus();
                EndEnabled = true;
                txtEndDate.IsVisible = false;
                endDatePicker.IsVisible = true;
            });
        }

        void TxtFromDate_Focused(object sender, FocusEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() => {
                // The picker is hidden and shown again before Focus is called, and only then is
                // the placeholder hidden.
                startDatePicker.IsVisible = false;
                startDatePicker.IsVisible = true;
                startDatePicker.Focus();
                StartEnabled = true;
                txtStartDate.IsVisible = false;

            });
        }
    }
}
