/*
 * Lets the user choose sale and claim date ranges and a value filter for awards, starting from the
 * stored filter settings or from defaults one month wide. The page is its own binding context, and
 * its properties raise PropertyChanged when set. The toggle handlers show or hide each group of
 * date controls, and the update handler reads that visibility as the "no sale filter" and "no
 * claim filter" flags. It then stores a fresh settings object, saves it as JSON on a background
 * task, broadcasts an update message and closes the page.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.DataLayer;
using FendaRex.Elnovia.Models;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyAwardsFilterPage : ContentPage, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Either the stored settings object itself or new defaults; when stored settings exist,
        /// the flag writes in the update handler change that shared object before it is replaced.
        /// </summary>
        MyAwardsFilterSettings prefs;

        public MyAwardsFilterPage()
        {
            InitializeComponent();
            BindingContext = this;

            Title = AppStrings.MyAwards.FiltersPageTitle;

            // All four pickers are capped at today and start one year back, before the stored or
            // default values are copied into the bound properties below.
            var now = DateTime.Today;
            var yearBack = now.AddYears(-1);

            saleStartDatePicker.MaximumDate = now;
            saleEndDatePicker.MaximumDate = now;
            claimStartDatePicker.MaximumDate = now;
            claimEndDatePicker.MaximumDate = now;

            saleStartDatePicker.Date = yearBack;
            saleEndDatePicker.Date = DateTime.Today;
            claimStartDatePicker.Date = yearBack;
            claimEndDatePicker.Date = DateTime.Now;


            //loading prefences 
            if (Data.MyAwardsFilterPrefs != null)
            {
                prefs = Data.MyAwardsFilterPrefs;
            }
            else
            {
                prefs = new MyAwardsFilterSettings();

                prefs.SaleEndDate = DateTime.Now;
                if (!prefs.SaleEndDate.Equals(DateTime.MinValue))
                {
                    // Default range is one calendar month back from now, e.g. an end of 15 March
                    // gives a start of 15 February.
                    prefs.SaleStartDate = prefs.SaleEndDate.AddMonths(-1);
                }
                else
                {
                    prefs.SaleStartDate = prefs.SaleEndDate;
                }

                prefs.ClaimEndDate = DateTime.Now;
                if (!prefs.ClaimEndDate.Equals(DateTime.MinValue))
                {
                    prefs.ClaimStartDate = prefs.ClaimEndDate.AddMonths(-1);
                }
                else
                {
                    prefs.ClaimStartDate = prefs.ClaimEndDate;
                }

                prefs.ValueFilter = string.Empty;
            }

            // Each assignment goes through a property setter, so bound controls are notified of
            // the loaded values.
            SaleStartDate = prefs.SaleStartDate;
            SaleEndDate = prefs.SaleEndDate;

            ClaimStartDate = prefs.ClaimStartDate;
            ClaimEndDate = prefs.ClaimEndDate;

            ValueFilter = prefs.ValueFilter;
        }

        private void SaleStartDatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            // Keeps the end date from falling before the chosen start, using the date part only;
            // e.g. a start of 10 May makes 10 May the earliest end.
            saleEndDatePicker.MinimumDate = e.NewDate.Date;
        }

        private void ClaimStartDatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            claimEndDatePicker.MinimumDate = e.NewDate.Date;
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// CallerMemberName supplies the calling property's name, so setters call this with no
		/// argument.
		/// </summary>
		void RaisePropertyChanged([CallerMemberName]string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Each setter raises PropertyChanged even when the new value equals the old one.
        /// </summary>
        private DateTime _saleStartDate;
		public DateTime SaleStartDate
        {
            get => _saleStartDate;

            set
            {
                _saleStartDate = value;
                RaisePropertyChanged();
            }
        }

        private DateTime _saleEndDate;
		public DateTime SaleEndDate
        {
            get => _saleEndDate;

            set
            {
                _saleEndDate = value;
                RaisePropertyChanged();
            }
        }

        private DateTime _claimStartDate;
		public DateTime ClaimStartDate
        {
            get => _claimStartDate;

            set
            {
                _claimStartDate = value;
                RaisePropertyChanged();
            }
        }

        private DateTime _claimEndDate;
		public DateTime ClaimEndDate
        {
            get => _claimEndDate;

            set
            {
                _claimEndDate = value;
                RaisePropertyChanged();
            }
        }

        private string _valueFilter;
		public string ValueFilter
        {
            get => _valueFilter;

            set
            {
                _valueFilter = value;
                RaisePropertyChanged();
            }
        }

		void UpdateButtonClicked(object sender, EventArgs e)
        {
            // A hidden claim start picker, set by the claim toggle handler, is taken to mean the
            // claim range should not be applied.
            if (!claimStartDatePicker.IsVisible)
            {
                prefs.noClaimFilter = true;
            }
            else
            {
                prefs.noClaimFilter = false;
            }



            if (!saleStartDatePicker.IsVisible)
            {
                prefs.noSaleFilter = true;
            }
            else
            {
                prefs.noSaleFilter = false;
            }

            // A new object replaces the shared settings, built from the current bound values plus
            // the two flags just computed.
            Data.MyAwardsFilterPrefs = new MyAwardsFilterSettings 
            {
                SaleStartDate = SaleStartDate,
                SaleEndDate = SaleEndDate,
                ClaimStartDate = ClaimStartDate,
                ClaimEndDate = ClaimEndDate,
                ValueFilter = ValueFilter,
                noSaleFilter = prefs.noSaleFilter,
                noClaimFilter = prefs.noClaimFilter
            };

            // The JSON is produced here on the calling thread, so the background save works from
            // this snapshot.
            var prefsJson = JsonConvert.SerializeObject(Data.MyAwardsFilterPrefs);

            // The save is not awaited, so the page closes at once. The message is sent only after
            // the save finishes, from the background thread, and is not sent if the save throws.
            Task.Run(async () =>
            {
                await App.settingsManager.SaveMyAwardsFiltersAsync(prefsJson);
                MessagingCenter.Send(this, AppConstants.MessageType.MyAwardsFiltersUpdated);
            });

            Navigation.PopAsync();
        }

        /// <summary>
        /// Resets only the controls; visibility and stored settings stay as they are until the
        /// update handler runs.
        /// </summary>
        void Reset_Clicked(object sender, EventArgs e)
        {
            FilterByValueEntry.Text = "";

            saleStartDatePicker.Date = DateTime.Today.AddYears(-1);
            saleEndDatePicker.Date = DateTime.Today;
            claimStartDatePicker.Date = DateTime.Today.AddYears(-1);
            claimEndDatePicker.Date = DateTime.Now;
        }

        /// <summary>
        /// The claim "from" label's visibility is the toggle state, and all four claim controls
        /// switch together, so the update handler's check on the claim start picker matches it.
        /// </summary>
        async void dtClaimNotNeeded_Clicked(System.Object sender, System.EventArgs e)
        {
            if (dtFromdate.IsVisible)
            {
                dtFromdate.IsVisible = false;
                dtTodate.IsVisible = false;
                claimStartDatePicker.IsVisible = false;
                claimEndDatePicker.IsVisible = false;
                dtClaimNotNeeded.Text = "Add Filter";
            }
            else
            {
                dtFromdate.IsVisible = true;
                dtTodate.IsVisible = true;
                claimStartDatePicker.IsVisible = true;
                claimEndDatePicker.IsVisible = true;
                dtClaimNotNeeded.Text = "Remove";
            }
                   
        }

        /// <summary>
        /// The sale end picker's visibility is the toggle state here, while the update handler
        /// reads the sale start picker; the two are always switched together.
        /// </summary>
        void dtSaleNotNeeded_Clicked(System.Object sender, System.EventArgs e)
        {
            if (saleEndDatePicker.IsVisible)
            {
                saleEndDatePicker.IsVisible = false;
                saleStartDatePicker.IsVisible = false;
                lblSalesToDate.IsVisible = false;
                lblSalesFromDate.IsVisible = false;
                dtSaleNotNeeded.Text = "Add Filter";
            }
            else
            {
                saleEndDatePicker.IsVisible = true;
                saleStartDatePicker.IsVisible = true;
                lblSalesToDate.IsVisible = true;
                lblSalesFromDate.IsVisible = true;
                dtSaleNotNeeded.Text = "Remove";
            }

        }
    }
}
