/*
 * Drives a home screen that decides on each appearance whether to fetch data or show a login page.
 * Init sets the starting flags and subscribes to the "UserLoggedIn" message from
 * LoginPageModel_old. ViewIsAppearing reads Data.isUserLoggedIn and either starts TryFetchData on
 * a background task or pushes the login page. IsPresentingLoginScreen keeps later appearances from
 * pushing the login page again until the login message resets it. RefreshCommand reruns the fetch
 * and flips the data-ready flags.
 */
using System;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using FreshMvvm;
using Xamarin.Forms;
using Plugin.Connectivity;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.DataLayer;
using FendaRex.Elnovia.Networking;

namespace FendaRex.Elnovia.PageModels
{
    public class HomePage_oldModel : FreshBasePageModel
    {
        bool isFirstVisitToScreenAfterLaunch = true;
        ServicesClient servicesClient = new ServicesClient();

        public override void Init(object initData)
        {
            PageTitle = "Home";

            IsPresentingLoginScreen = false;

            IsDataReady = false;
            IsDataNotReady = true;

            // HandleUserLoggedIn copies the logged-in state and clears the login-screen guard, so
            // the login page can be presented again on a later appearance if needed.
            MessagingCenter.Subscribe<LoginPageModel_old>(this, "UserLoggedIn", (LoginPageModel_old sender) => { HandleUserLoggedIn(); });
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            IsUserLoggedIn = Data.isUserLoggedIn;

            if (IsUserLoggedIn)
            {
                // Task.Run moves the connectivity check off the UI thread, which is why the
                // offline alert is sent back through Device.BeginInvokeOnMainThread.
                Task.Run(() => TryFetchData());
            }
            else
            {
                TryPresentLoginScreen();
            }
        }

        void TryPresentLoginScreen()
        {
            // The flag is set right after the push is started. PresentLoginScreen is async void,
            // so the flag does not wait for the page to be shown, yet it still stops repeated
            // appearances from stacking login pages.
            if (!IsPresentingLoginScreen)
            {
                PresentLoginScreen();
                IsPresentingLoginScreen = true;
            }
        }

        private async void PresentLoginScreen()
        {
            await CoreMethods.PushPageModel<LoginPageModel_old>();
        }

        /// <summary>
        /// async void, so callers cannot await it and exceptions from FetchData do not reach them.
        /// With no connection only an alert is shown.
        /// </summary>
        private async void TryFetchData()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                await FetchData();
            }
            else
            {
                Device.BeginInvokeOnMainThread(async () => await CoreMethods.DisplayAlert(AppStrings.General.NotConnectedAlertTitle, AppStrings.General.NotConnectedAlertText, AppStrings.General.NotConnectedAlertButtonText));
            }
        }

        HubPageData hubPageData = null;
        private async Task FetchData()
        {
            hubPageData = null;
        }

        void HandleUserLoggedIn()
        {
            IsUserLoggedIn = Data.isUserLoggedIn;
            IsPresentingLoginScreen = false;
        }

        private string _pageTitle;
        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                _pageTitle = value;
                RaisePropertyChanged("PageTitle");
            }
        }
        
        private bool _isUserLoggedIn = false;
        public bool IsUserLoggedIn
        {
            get { return _isUserLoggedIn; }
            set
            {
                _isUserLoggedIn = value;
                RaisePropertyChanged("IsUserLoggedIn");
            }
        }

        /// <summary>
        /// Raises no PropertyChanged, so a binding to it would not refresh; it serves as the guard
        /// for TryPresentLoginScreen.
        /// </summary>
        public bool IsPresentingLoginScreen { get; set; }

        private bool _isDataReady = false;
        public bool IsDataReady
        {
            get { return _isDataReady; }
            set
            {
                _isDataReady = value;
                RaisePropertyChanged("IsDataReady");
            }
        }

        private bool _isDataNotReady = false;
        /// <summary>
        /// Init and RefreshCommand_Execute always set this as the inverse of IsDataReady.
        /// </summary>
        public bool IsDataNotReady
        {
            get { return _isDataNotReady; }
            set
            {
                _isDataNotReady = value;
                RaisePropertyChanged("IsDataNotReady");
            }
        }


        private ObservableCollection<Component> _hubDataComponents;
        public ObservableCollection<Component> HubDataComponents
        {
            get { return _hubDataComponents; }
            set
            {
                _hubDataComponents = value;
                RaisePropertyChanged("HubDataComponents");
            }
        }

        public Command RefreshCommand
        {
            get
            {
                return new Command(() => RefreshCommand_Execute());
            }
        }

        void RefreshCommand_Execute()
        {
            // TryFetchData is not awaited, so the flags below switch to ready as soon as the fetch
            // has started, not when it finishes.
            TryFetchData();

            IsDataReady = true;
            IsDataNotReady = false;
        }
    }
}
