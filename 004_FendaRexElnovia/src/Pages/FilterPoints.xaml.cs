/*
 * Lets the user narrow a points statement by start date, end date, promotion, point range and a
 * text value, then passes those filters to LeftDrawerPage.Current.LaunchPointstatement. Each time
 * the page appears it loads the promotion list from the services client into items. Date text
 * fields are swapped for date pickers on focus or tap, and StartEnabled records that the user has
 * chosen a start date. While StartEnabled is false, the start date is left out of the search. Red
 * picker backgrounds flag an end date earlier than the start date, and Button_Clicked refuses to
 * search while the start date is later than the end date.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using FendaRex.Elnovia.Models;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterPoints : ContentPage
    {
        List<PromotionsList> _items;
        bool _endEnabled;
        bool _startEnabled;
        /// <summary>
        /// Passed unchanged as an argument to every filtered LaunchPointstatement call.
        /// </summary>
        public string _fetchType = string.Empty;

        public FilterPoints(string fetchType)
        {
            InitializeComponent();
            // The page is its own binding context, so XAML bindings to items, StartEnabled and
            // EndEnabled resolve to the properties below and refresh when they raise
            // OnPropertyChanged.
            BindingContext = this;
            _fetchType = fetchType;
            // Capping both pickers at the current date keeps future dates out of the filter.
            startDatePicker.MaximumDate = DateTime.Now;
            startDatePicker.DateSelected += StartDatePicker_DateSelected;
            endDatePicker.MaximumDate = DateTime.Now;
            endDatePicker.DateSelected += EndDatePicker_DateSelected;
            txtStartDate.Unfocused += TxtStartDate_Unfocused;
            txtEndDate.Unfocused += TxtEndDate_Unfocused;
            // The start picker shows today by default, but StartEnabled stays false, so this
            // default is not sent until the user picks a start date.
            startDatePicker.Date = DateTime.Now;
        }
        private void TxtEndDate_Unfocused(object sender, FocusEventArgs e)
        {
            // The picker focus and the flag change are queued on the main thread, so they run
            // after the unfocus event has been handled.
            Device.BeginInvokeOnMainThread(() =>
            {
                endDatePicker.Focus();
                EndEnabled = true;
            });
        }

        private void EndDatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            // The range check applies only once a start date is enabled, because until then the
            // start picker's default date is not part of the filter.
            if (StartEnabled)
            {
                // For example, a start of 10 March and an end of 5 March turns the end picker red.
                if (endDatePicker.Date < startDatePicker.Date)
                {
                    endDatePicker.BackgroundColor = Color.Red;
                }
                else
                {
                    startDatePicker.BackgroundColor = Color.White;
                    endDatePicker.BackgroundColor = Color.White;
                }
            }
        }

        private void TxtStartDate_Unfocused(object sender, FocusEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                startDatePicker.Focus();
                StartEnabled = true;
            });
        }

        private void StartDatePicker_Unfocused(object sender, FocusEventArgs e)
        {
        }
        private void StartDatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            // Unlike the end-date handler, this check runs whether or not StartEnabled is set.
            if (endDatePicker.Date < startDatePicker.Date)
            {
                endDatePicker.BackgroundColor = Color.Red;
            }
            else
            {
                endDatePicker.BackgroundColor = Color.White;
                startDatePicker.BackgroundColor = Color.White;
            }
        }


        /// <summary>
        /// Holds the promotions loaded in OnAppearing; Button_Clicked casts
        /// claimStatusPicker.SelectedItem to this element type.
        /// </summary>
        public List<PromotionsList> items
        {
            get { return _items; }
            set
            {
                _items = value;
                OnPropertyChanged("items");
            }
        }


        public bool EndEnabled
        {
            get { return _endEnabled; }
            set
            {
                _endEnabled = value;
                OnPropertyChanged("EndEnabled");
            }
        }


        public bool StartEnabled
        {
            get { return _startEnabled; }
            set
            {
                _startEnabled = value;
                OnPropertyChanged("StartEnabled");
            }
        }
        /// <summary>
        /// If the response status is anything other than OK, items keeps its previous value.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            var response = await App.servicesClient.GetPromotionsList();

            if (response.StatusCode == HttpStatusCode.OK)
            {
                var list = JsonConvert.DeserializeObject<List<PromotionsList>>(response.Content);
                items = list;
            }
        }

        async void Button_Clicked(object sender, EventArgs e)
        {
            // Starting from an empty PromotionsList lets pl.id be read when no promotion is
            // selected, so promoId stays empty.
            PromotionsList pl = new PromotionsList();
            string promoId = string.Empty;
            // The red start background is cleared before the check, so a corrected range no longer
            // shows as an error.
            startDatePicker.BackgroundColor = Color.White;
            if (StartEnabled && startDatePicker.Date > endDatePicker.Date)
            {
                startDatePicker.BackgroundColor = Color.Red;
                return;
            }
            if (claimStatusPicker.SelectedItem != null)
            {
                pl = (PromotionsList)claimStatusPicker.SelectedItem;
            }

            // Null texts become empty strings, so they are passed as empty values and TrimEnd on
            // ClaimFilterByValue has a non-null string to work on.
            if (pointFrom.Text == null)
                pointFrom.Text = string.Empty;
            if (pointTo.Text == null)
                pointTo.Text = string.Empty;
            if (ClaimFilterByValue.Text == null)
                ClaimFilterByValue.Text = string.Empty;

            if (pl.id != null)
                promoId = pl.id.ToString();

            if (!this.StartEnabled)
            {
                // Adding 23 hours stretches the end date into its own day, so a 5 March pick at
                // midnight is sent as 5 March 23:00.
                await LeftDrawerPage.Current.LaunchPointstatement(string.Empty, endDatePicker.Date.AddHours(23).ToString(), promoId, pointFrom.Text, pointTo.Text, ClaimFilterByValue.Text.ToString().TrimEnd(), this._fetchType, 10);
            }
            else
            {
                // This is the same call as above, except that the start date is sent as a string
                // instead of an empty one.
                await LeftDrawerPage.Current.LaunchPointstatement(startDatePicker.Date.ToString(), endDatePicker.Date.AddHours(23).ToString(), promoId, pointFrom.Text, pointTo.Text, ClaimFilterByValue.Text.ToString().TrimEnd(), this._fetchType, 10);
            }
        }


        /// <summary>
        /// Returning true consumes the back press, and the page calls LaunchPointstatement with no
        /// arguments in place of the default back navigation.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            LeftDrawerPage.Current.LaunchPointstatement();
            return true;
        }
        /// <summary>
        /// Hides the end-date text field and shows the end picker. Focus is requested once at once
        /// and once again from the queued main-thread action.
        /// </summary>
        private void EndDate_Focused(object sender, FocusEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                txtEndDate.IsVisible = false;
                endDatePicker.IsVisible = false;
                endDatePicker.IsVisible = true;
                endDatePicker.Focus();
                EndEnabled = true;
            });
            endDatePicker.Focus();
        }

        private void TxtFromDate_Focused(object sender, FocusEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                txtStartDate.IsVisible = false;
                startDatePicker.IsVisible = false;
                startDatePicker.IsVisible = true;
                startDatePicker.Focus();
                StartEnabled = true;
            });
        }
        private void TxtStartDate_Clicked(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                startDatePicker.IsVisible = false;
                startDatePicker.IsVisible = true;
                startDatePicker.Focus();
                Task.Delay(1000);
                startDatePicker.Focus();
                StartEnabled = true;
            });
        }
        /// <summary>
        /// Writing the new date into startDatePicker raises its DateSelected handler when the value
        /// changes, which reruns the range colouring.
        /// </summary>
        private void _Date_DateSelected(object sender, DateChangedEventArgs e)
        {
            startDatePicker.Date = e.NewDate;
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            startDatePicker.IsVisible = false;
            startDatePicker.IsVisible = true;
            startDatePicker.Focus();
        }

        /// <summary>
        /// Restores the text placeholders, hides both pickers and empties every filter. Clearing
        /// StartEnabled means the next search again omits the start date.
        /// </summary>
        void Cancel_Clicked(object sender, EventArgs e)
        {
            txtStartDate.IsVisible = true;
            txtEndDate.IsVisible = true;
            startDatePicker.IsVisible = false;
            endDatePicker.IsVisible = false;
            pointFrom.Text = string.Empty;
            pointTo.Text = string.Empty;
            ClaimFilterByValue.Text = string.Empty;
            claimStatusPicker.SelectedItem = null;
            StartEnabled = false;
        }
    }
}
