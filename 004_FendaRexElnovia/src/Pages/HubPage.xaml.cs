/*
 * Hub screen page that takes its title from the menu item's translation for the user's culture,
 * binds to its own properties and starts loading data when it is constructed, but only if a
 * connection is available. Each bindable property setter raises a change notification so the XAML
 * refreshes. ShowNetworkOpIndicator toggles the busy indicator around network calls.
 * GetUserBearerTokenAsync stores an accepted bearer token both in the shared Data store and in
 * this page's fields. Paging state for the league, award and claim-form lists is kept in start,
 * end, page-size and current-page fields, and each list starts on page 1 with five records per
 * page.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Net;
using System.Threading.Tasks;
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.DataLayer;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.Networking;
using Microcharts;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Plugin.Multilingual;
using SkiaSharp;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Performance = FendaRex.Elnovia.Models.Performance;
using MenuItem = FendaRex.Elnovia.Models.MenuItem;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HubPage : ContentPage
    {
        private string objHubId;
        /// <summary>
        /// bearerToken stays empty and gotBearerToken stays false until GetUserBearerTokenAsync
        /// accepts a token.
        /// </summary>
        private string bearerToken = string.Empty;
        private bool gotBearerToken;
        ServicesClient servicesClient = new ServicesClient();
        /// <summary>
        /// The initial league window of start 0 and end 5 matches a first page of five records.
        /// </summary>
        private int LeagueRecordsPerPage = 5;
        private int LeagueStart;
        private int LeagueEnd = 5;
        LeagueDisplayModel model = new LeagueDisplayModel();
        private int LeagueTotalPageNumber;
        private string GoalQuestID = default;
        GoalQuestDisplayModel GoalQuestModel = new GoalQuestDisplayModel();
        private int MyAwardsEnd = 5;
        private int MyAwardsRecordsPerPage = 5;
        private int MyAwardsTotalPageNumber;
        private int MyAwardsStart;

        private int ClaimFormsEnd = 5;
        private int ClaimFormsRecordsPerPage = 5;
        private int ClaimFormsTotalPageNumber;
        private int ClaimFormsStart;

        /// <summary>
        /// Current page numbers count from 1, not 0.
        /// </summary>
        private int LeagueCurrentPageNumber = 1;
        private int MyAwardsCurrentPageNumber = 1;
        private int ClaimFormsCurrentPageNumber = 1;

        MenuItem menu;

        ClaimFormDisplayModel ClaimModel = new ClaimFormDisplayModel();
        MyAwardsListDisplayModel MyAwardsModel = new MyAwardsListDisplayModel();

        /// <summary>
        /// Chaining to this() runs the parameterless constructor before the menu, title and hub id
        /// are set here.
        /// </summary>
        public HubPage(string HubId, MenuItem _menu) : this()
        {
            menu = _menu;

            var current = Models.Global.userdata.culture;
            var title = string.Empty;

            try
            {
                // Any exception from the translation lookup is swallowed, so the page still opens
                // with whatever value title then holds.
                menu.Translations.TryGetValue(current, out title);
            }
            catch (Exception ex)
            {

            }
                      
            this.Title = title;

            // Binding to the page itself lets the XAML read properties such as HubItems and
            // IsDataReady directly.
            BindingContext = this;

            objHubId = HubId;
            // A constructor cannot await, so the fetch runs fire-and-forget and the constructor
            // returns before the data arrives.
            TryFetchData();
        }

        void ShowNetworkOpIndicator(bool show)
        {
            indicator.IsVisible = show;
            indicatorLayout.IsVisible = show;
            indicator.IsRunning = show;
        }

        private async void TryFetchData()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                await FetchData();
            }
            else
            {
                // The alert is posted to the main thread because DisplayAlert touches the UI.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await DisplayAlert(AppStrings.General.NotConnectedAlertTitle, AppStrings.General.NotConnectedAlertText, AppStrings.General.NotConnectedAlertButtonText);
                });
            }

        }

        public async Task GetUserBearerTokenAsync()
        {
            ShowNetworkOpIndicator(true);
            // The call goes through the app-wide App.servicesClient, not this page's
            // servicesClient field.
            var response = await App.servicesClient.GetUserBearerTokenAsync();
            if(response != null)
            {
                if (response.StatusCode.Equals(HttpStatusCode.OK))
                {
                    try
                    {
                        var tokenResponse = JsonConvert.DeserializeObject<BearerTokenResponse>(response.Content);
                        // Only a token whose type matches the bearer constant, ignoring case, is
                        // kept; any other type leaves gotBearerToken false.
                        if (tokenResponse.TokenType.Equals(AppConstants.ApiConstants.TokenTypeBearer, StringComparison.OrdinalIgnoreCase))
                        {
                            // The raw access token goes to the shared Data store and to the page
                            // field, and the full response is kept in Data.bearerToken.
                            Data.userBearerToken = tokenResponse.AccessToken;
                            bearerToken = Data.userBearerToken;
                            Data.bearerToken = tokenResponse;
                            gotBearerToken = true;
                        }                       
                    }
                    catch (JsonException jsonEx)
                    {
                    }
                }
            }           
            // The indicator is hidden after success, a non-OK status, a null response or a
            // swallowed JSON error alike.
            ShowNetworkOpIndicator(false);
        }

        bool _isDataNotReady;
        public bool IsDataNotReady
        {
            get
            {
                return _isDataNotReady;
            }
            set
            {
                _isDataNotReady = value;
                RaisePropertyChanged("IsDataNotReady");
            }
        }

        /// <summary>
        /// This private auto-property serves as the backing store for Pointsavlbl.
        /// </summary>
        private string _pointsAvlbl { get; set; }
        public string Pointsavlbl
        {
            get
            {
                return _pointsAvlbl;
            }
            set
            {
                _pointsAvlbl = value;
                RaisePropertyChanged("Pointsavlbl");
            }
        }   

        bool _isWebViewVisible;
        public bool IsWebViewVisible
        {
            get
            {
                return _isWebViewVisible;
            }
            set
            {
                _isWebViewVisible = value;
                RaisePropertyChanged("IsWebViewVisible");
            }
        }

        /// <summary>
        /// Replacing HubItems as a whole raises a notification, while changes inside the collection
        /// are reported by ObservableCollection itself.
        /// </summary>
        ObservableCollection<HubComponentDisplayModel> _hubItems;
        public ObservableCollection<HubComponentDisplayModel> HubItems
        {
            get
            {
                return _hubItems;
            }
            set
            {
                _hubItems = value;
                RaisePropertyChanged("HubItems");
            }
        }

        string _cmsContentBody;
        public string CMSContentBody
        {
            get
            {
                return _cmsContentBody;
            }
            set
            {
                _cmsContentBody = value;
                RaisePropertyChanged("CMSContentBody");
            }
        }

        private bool _showAvailablePoints { get; set; }
        public bool ShowAvailablePoints
        {
            get
            {
                return _showAvailablePoints;
            }
            set
            {
                _showAvailablePoints = value;
                RaisePropertyChanged(nameof(ShowAvailablePoints));
            }
        }

        private bool _showEarnedPoints { get; set; }
        public bool ShowEarnedPoints
        {
            get
            {
                return _showEarnedPoints;
            }
            set
            {
                _showEarnedPoints = value;
                RaisePropertyChanged(nameof(ShowEarnedPoints));
            }
        }

        private bool _showRedeemedPoints { get; set; }
        public bool ShowRedeemedPoints
        {
            get
            {
                return _showRedeemedPoints;
            }
            set
            {
                _showRedeemedPoints = value;
                RaisePropertyChanged(nameof(ShowRedeemedPoints));
            }
        }

        bool _isDataReady;
        public bool IsDataReady
        {
            get
            {
                return _isDataReady;
            }
            set
            {
                _isDataReady = value;
                RaisePropertyChanged("IsDataReady");
            }
        }      

        /// <summary>
        /// Starts empty, so bindings always see a collection rather than null.
        /// </summary>
        ObservableCollection<Performance> performance = new ObservableCollection<Performance>();

        protected override bool OnBackButtonPressed()
        {
            LeftDrawerPage.Current.LaunchHomePage();
            // Returning true consumes the back press, so the default pop does not happen after the
            // home page is launched.
            return true;
        }

        /// <summary>
        /// This declaration hides the event inherited from the base page, and RaisePropertyChanged
        /// raises both this one and the inherited one.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Every caller here passes the name explicitly, either as a literal or through nameof, and
        /// a literal that does not exactly match its property name would leave bindings stale.
        /// </summary>
        protected void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // With no subscribers the null check means this event is not raised; the inherited
            // one, which bindings listen to, is always raised.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            base.OnPropertyChanged(propertyName);
        }
    }
}
