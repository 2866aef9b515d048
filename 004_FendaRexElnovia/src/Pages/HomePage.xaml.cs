/*
 * Runs the home screen. The constructor wires up the hub list templates and the localised labels.
 * Each time the page appears while online, it checks the app version, gets a bearer token, loads
 * the user profile, sets section visibility by job role, scores profile completeness out of 20 and
 * starts the hub data fetch. The token and the user profile are kept in shared static state
 * (DataLayer.Data and Models.Global.userdata), so they are requested only when missing and later
 * appearances reuse them. The token has to exist before the profile request, because that request
 * sends it. The rest of the class handles taps that navigate to other pages, the Android
 * back-button logout prompt and change notifications for the page, which is its own binding
 * context.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.IO;
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using Plugin.Multilingual;

using FreshMvvm;
using FendaRex.Elnovia.Helpers;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.Networking;
using FendaRex.Elnovia.PageModels;
using System.Globalization;
using Plugin.Connectivity;
using Com.OneSignal;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Acr.UserDialogs;
using Plugin.LatestVersion;

namespace FendaRex.Elnovia.Pages
{
    public partial class HomePage : ContentPage, INotifyPropertyChanged
    {
        #region Home Page
        public HomePage_oldModel PageModel;
        #endregion Home Page

        #region Local Properties
        LanguageResponse languageResponse = new LanguageResponse();
        LeagueDisplayModel model = new LeagueDisplayModel();
        ClaimFormDisplayModel ClaimModel = new ClaimFormDisplayModel();
        MyAwardsListDisplayModel MyAwardsModel = new MyAwardsListDisplayModel();
        private bool gotBearerToken = false;
        private string bearerToken = string.Empty;
        ServicesClient servicesClient = new ServicesClient();
        GoalQuestDisplayModel GoalQuestModel = new GoalQuestDisplayModel();
        /// <summary>
        /// Paging state for the league, awards and claim-form lists: five records per page, with
        /// each list starting on page 1.
        /// </summary>
        int LeagueStart, MyAwardsStart, ClaimFormsStart;
        int LeagueRecordsPerPage = 5, MyAwardsRecordsPerPage = 5, ClaimFormsRecordsPerPage = 5;
        int  LeagueEnd = 5, MyAwardsEnd = 5, ClaimFormsEnd = 5;
        int  LeagueCurrentPageNumber = 1, MyAwardsCurrentPageNumber = 1, ClaimFormsCurrentPageNumber = 1;
        private ObservableCollection<Performance> performance = new ObservableCollection<Performance>();
        int LeagueTotalPageNumber = 0, MyAwardsTotalPageNumber = 0, ClaimFormsTotalPageNumber = 0;
        string GoalQuestID = "";
        bool HasClaims = false;
        /// <summary>
        /// Running count of filled-in profile items, from 0 to 20: six account fields, thirteen
        /// participant fields and one profile picture. OnAppearing divides it by 20 to get the
        /// percentage label and the progress bar value.
        /// </summary>
        private float profilecompleteness = 0.0f;
        #endregion Local Properties

        #region Local Bindable Properties

        private string _pageTitle;

        private string _isUserLoggedIn;

        private bool _isDataReady;

        private string hubPageId = "b2dab8ac-6cf7-4978-86c1-9159b73287a3";

        private ObservableCollection<HubComponentDisplayModel> _hubItems;

        private string _cmsContentBody;

        private bool _isDataNotReady;

        private bool _isWebViewVisible;

        #endregion Local Bindable Properties

        #region Constructors
        public HomePage()
		{
            try
            {
                // InitializeComponent must run first, because the selector below reads templates
                // such as ManagerViewTemplate, GoalQuestTemplate and LinksTemplate from resources
                // that only exist once the XAML is loaded.
                InitializeComponent();
                // The hub tiles use the templates built in the numbered pieces and in HomePage.xaml.
                Resources["GoalQuestRowTemplate"] = CreateTargetLevelTemplate();
                Resources["ManagerSelectionRowTemplate"] = CreateUserRowTemplate();
                Resources["ManagerSelectionMQRowTemplate"] = CreateTargetRowTemplate();
                Resources["ManagerAchievementRowTemplate"] = CreateTargetAchievementTemplate();
                Resources["ManagerAchievementMQRowTemplate"] = new DataTemplate(new TemplateLoaders.QualifierRowTemplate().LoadDataTemplate);
                // The selector chooses one of these templates for each item in ComponentListView.
                // The claim-form loader gets this page as its root.
                ComponentListView.ItemTemplate = new DataTemplateSelectors.HubComponentTemplateSelector
                {
                    PointsSummaryTemplate = new DataTemplate(CreatePointsSummaryCell),
                    ManagerViewTemplate = (DataTemplate)Resources["ManagerViewTemplate"],
                    CmsPageTemplate = CreateCmsContentTemplate(),
                    MessagePageTemplate = CreateMessageContentTemplate(),
                    LeagueTemplate = new DataTemplate(CreateLeagueCell),
                    MyPerformanceInfographicTemplate = CreatePerformanceChartTemplate(),
                    MyPerformancePieChartTemplate = (DataTemplate)Resources["LoadDataTemplate"],
                    GoalQuestTemplate = (DataTemplate)Resources["GoalQuestTemplate"],
                    MyAwardsInfographicTemplate = (DataTemplate)Resources["MyAwardsInfographicTemplate"],
                    MyAwardsListTemplate = CreateMyAwardsTemplate(CreateSaleItemTemplate()),
                    ClaimFormTemplate = new DataTemplate(new ClaimFormsCellTemplate { root = this }.LoadDataTemplate),
                    LinksTemplate = (DataTemplate)Resources["LinksTemplate"]
                };
                // Init sets the label texts. The page then becomes its own binding context, so
                // bindings resolve against the properties declared in this class.
                Init();
                this.BindingContext = this;

                // The invariant culture's name is empty, so the multilingual plugin's culture is
                // only changed when a named culture has been set.
                if (!string.IsNullOrEmpty(AppResources.Culture.ToString()))
                {
                    CrossMultilingual.Current.CurrentCultureInfo = AppResources.Culture;
                }
            }
			catch (Exception ex)
			{
			}
		}
        #endregion Constructors

        #region Overriden Methods
        protected override void OnDisappearing()
        {

        }

        /// <summary>
        /// Runs on every appearance and keeps a fixed order: version check, banner, token, profile,
        /// terms popup, name and role layout, completeness score, profile picture, then the hub
        /// fetch. The token comes before the profile request because that request sends it.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // After an OTP login, the stored IsLoggedIn property is marked true before
                // anything is loaded.
                if (Constants.AppConstants.Settings.isOTPLogin)
                {
                    App.Current.Properties["IsLoggedIn"] = "True";
                }

                if (CrossConnectivity.Current.IsConnected)
                {
                    // If an update exists, the page stops here. Token, profile and points are not
                    // loaded until the user is on the latest version. A failed version check counts as
                    // the latest version.
                    bool isUsingLatestVersion = true;
                    try
                    {
                        isUsingLatestVersion = await CrossLatestVersion.Current.IsUsingLatestVersion();
                    }
                    catch (Exception)
                    {
                    }
                    if (!isUsingLatestVersion)
                    {
                        AlertConfig alertConfig = new AlertConfig
                        {
                            Message = "Updated Version of Top Elnovia 2.0 App is available in the Play Store",
                            OkText = "Update App",
                            OnAction = async () => { await CrossLatestVersion.Current.OpenAppInStore(); }
                        };

                        UserDialogs.Instance.Alert(alertConfig);
                        return;
                    }

                    List<Image> urls = new List<Image>();
                    Image item1 = new Image();
                    item1.Source = ImageSource.FromFile("home_page_banner_1.jpg");
                    urls.Add(item1);

                    carousel.ItemsSource = null;
                    carousel.ItemsSource = urls;

                    // A token already held in DataLayer.Data is reused, and only an empty or null
                    // one triggers a new token request. If that request fails, bearerToken stays
                    // empty and the profile request below is still made with it.
                    if (DataLayer.Data.userBearerToken == null || DataLayer.Data.userBearerToken == string.Empty)
                    {
                        await GetUserBearerTokenAsync();
                    }
                    else
                    {
                        gotBearerToken = true;
                        bearerToken = DataLayer.Data.userBearerToken;
                    }

                    // The profile is fetched only when no user id is known yet, such as on first
                    // launch or after the back-button logout replaces userdata with a fresh
                    // UserData.
                    if (Models.Global.userdata.id == null)
                    {
                        ServiceResponse response = await App.servicesClient.FetchProfileInfoAsync(bearerToken);

                        if (response.StatusCode.Equals(HttpStatusCode.OK))
                        {
                            Models.Global.userdata = Newtonsoft.Json.JsonConvert.DeserializeObject<Models.UserData>(response.Content);

                            // The user's culture from the profile becomes both the plugin culture
                            // and the resource culture. A culture name that CultureInfo rejects
                            // throws into the outer catch, and the rest of this method is skipped.
                            CrossMultilingual.Current.CurrentCultureInfo = new CultureInfo(Models.Global.userdata.culture);
                            AppResources.Culture = CrossMultilingual.Current.CurrentCultureInfo;

                        }
                    }

                    // The terms popup is pushed each time the page appears while termsAccepted is
                    // false.
                    if (!Models.Global.userdata.termsAccepted)
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new TermsofUserPop());

                    FullNameLabel.Text = Models.Global.userdata.firstName + " " + Models.Global.userdata.lastName;

                    // Retailers and mechanics see the points, claim-coupon and progress sections.
                    // All other roles also get the earned, redeemed and balance layouts.
                    if (Models.Global.userdata.primaryJobRoleDescription == Constants.AppConstants.UserRole.Retailer
                        || Models.Global.userdata.primaryJobRoleDescription == Constants.AppConstants.UserRole.Mechanic)
                    {
                        PointsSectionHeader.IsVisible = true;
                        PointsSection.IsVisible = true;
                        ClaimCouponHeader.IsVisible = true;
                        ClaimCouponSection.IsVisible = true;
                        ScanCouponHeader.IsVisible = false;
                        ScanCouponSection.IsVisible = false;
                    }
                    else // Other Roles
                    {
                        //Profile Items Visibility True, Earned Points, Balanced Points
                        EarnedPointsLayout.IsVisible = true;
                        RedeemedPointsLayout.IsVisible = true;
                        PointsSectionHeader.IsVisible = true;
                        PointsSection.IsVisible = true;
                        BalancePointsLayout.IsVisible = true;
                        ClaimCouponHeader.IsVisible = true;
                        ClaimCouponSection.IsVisible = true;
                        ScanCouponHeader.IsVisible = false;
                        ScanCouponSection.IsVisible = false;
                        // Setting the first column of the profile grid to zero width collapses it,
                        // and the star-sized second column then takes the full width.
                        ProfileDetailsGrid.ColumnDefinitions[0].Width = 0;
                        ProfileDetailsGrid.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                    }

                    // The score starts again from zero on each appearance and gains one point for
                    // each of the six non-empty account fields, so this part ranges from 0 to 6.
                    profilecompleteness = 0;
                    if (!string.IsNullOrEmpty(Models.Global.userdata.firstName))
                        profilecompleteness += 1;

                    if (!string.IsNullOrEmpty(Models.Global.userdata.lastName))
                        profilecompleteness += 1;

                    if (!string.IsNullOrEmpty(Models.Global.userdata.primaryJobRoleDescription))
                        profilecompleteness += 1;

                    if (Models.Global.userdata.primaryOrganisation != null)
                        profilecompleteness += 1;

                    if (!string.IsNullOrEmpty(Models.Global.userdata.mobileNumber))
                        profilecompleteness += 1;

                    if (!string.IsNullOrEmpty(Models.Global.userdata.email))
                        profilecompleteness += 1;

                    // The participant record adds up to thirteen more points. If the call returns
                    // nothing or a non-OK status, the score keeps only the account-field points.
                    ServiceResponse userResponse = await servicesClient.GetUserDetailsByIDAsync();
                    if (userResponse != null)
                    {
                        if (userResponse.StatusCode.Equals(HttpStatusCode.OK))
                        {
                            // A successful participant fetch resets the score before recounting.
                            // The six profile-field points added above are kept aside and added
                            // back after the participant fields are counted.
                            float profileFieldsScore = profilecompleteness;
                            profilecompleteness = 0;
                            CalculateProfileCompleteness(userResponse);                            
                            profilecompleteness += profileFieldsScore;
                        }
                    }

                    // Only retailers and mechanics get the profile-picture point and the picture
                    // itself. Other roles can reach at most 19 of the 20 points.
                    if (Models.Global.userdata.primaryJobRoleDescription == Constants.AppConstants.UserRole.Retailer
                        || Models.Global.userdata.primaryJobRoleDescription == Constants.AppConstants.UserRole.Mechanic)
                    {
                        stkProgresss.IsVisible = true;
                        ProfileCompletenessProgress.IsVisible = true;

                        ServiceResponse profilepicResponse = await servicesClient.GetProfilePictureAsync();
                        if (profilepicResponse != null && profilepicResponse.StatusCode == HttpStatusCode.OK)
                        {
                            try
                            {                              
                                ProfilePictureApiResponse picAPIResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<ProfilePictureApiResponse>(profilepicResponse.Content);
                                if (picAPIResponse != null)
                                {
                                    // The picture point is counted as soon as the response parses,
                                    // even when the picture path is empty and the default image is
                                    // shown.
                                    profilecompleteness += 1;
                                    string ProfilePicBase64= picAPIResponse.ProfilePicturePath;
                                    if (!string.IsNullOrEmpty(picAPIResponse.ProfilePicturePath))
                                    {
                                        // The path is a data URI. Everything up to and including
                                        // the seven-character "base64," marker is removed, so
                                        // "data:image/png;base64,AAAA" leaves "AAAA" for decoding.
                                        int Base64startindex = ProfilePicBase64.IndexOf("base64,");
                                        ProfilePicBase64 = ProfilePicBase64.Substring(Base64startindex + 7);
                                        if (!string.IsNullOrEmpty(ProfilePicBase64))
                                        {
                                            byte[] Base64Stream = Convert.FromBase64String(ProfilePicBase64);
                                            // The decoded bytes are captured once, and the factory
                                            // wraps them in a new MemoryStream each time the image
                                            // source asks for a stream.
                                            ProfilePicImage.Source = ImageSource.FromStream(() => { return new MemoryStream(Base64Stream); });
                                        }
                                        else
                                        {
                                            ProfilePicImage.Source = ImageSource.FromFile("default_profile.png");
                                        }
                                    }
                                    else
                                    {
                                        ProfilePicImage.Source = ImageSource.FromFile("default_profile.png");
                                    }
                                }
                            }
                            catch (Exception ex)
                            {

                            }
                        }
                    }

                    // Example: 6 account fields, 8 participant fields and the picture make 15, so
                    // 15 / 20 * 100 gives the label "75%" and the progress bar 0.75. The cast to
                    // int truncates any fraction.
                    ProfileCompletenessValueLabel.Text = ((int)(profilecompleteness / 20 * 100)).ToString() + "%";
                    ProfileCompletenessProgress.Progress = profilecompleteness / 20;

                    // TryFetchData is async void, so it is not awaited. The score is stored in the
                    // settings straight away, while the hub data may still be loading.
                    TryFetchData();

                    Constants.AppConstants.Settings.ProfileProgress = profilecompleteness;
                }
                else
                {                   
                    // When offline, nothing is loaded. The not-connected alert is queued onto the
                    // main thread.
                    Device.BeginInvokeOnMainThread(async () =>
                    {                        
                        await DisplayAlert(Constants.AppStrings.General.NotConnectedAlertTitle, Constants.AppStrings.General.NotConnectedAlertText, Constants.AppStrings.General.NotConnectedAlertButtonText);
                    });
                }
            }
            catch(Exception ex)
            {

            }
        }

        /// <summary>
        /// Adds one point for each of thirteen non-empty participant fields and never resets the
        /// score, so the caller must zero it first. If parsing fails partway, the points already
        /// added stay.
        /// </summary>
        private void CalculateProfileCompleteness(ServiceResponse response)
        {
            try
            {
                if (response != null)
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        ParticipantApiResponse responseJSON = Newtonsoft.Json.JsonConvert.DeserializeObject<ParticipantApiResponse>(response.Content);
                        {
                            Participant respnseParticipantdetails = responseJSON.ParticipantDetail;

                            if (!string.IsNullOrEmpty(respnseParticipantdetails.DateofBirth))
                                profilecompleteness += 1;

                            if (!string.IsNullOrEmpty(respnseParticipantdetails.ResidentialCountry))
                                profilecompleteness += 1;

                            if (!string.IsNullOrEmpty(respnseParticipantdetails.ResidentialState))
                                profilecompleteness += 1;

                            if (!string.IsNullOrEmpty(respnseParticipantdetails.ResidentialDistrict))
                                profilecompleteness += 1;

                            if (!string.IsNullOrEmpty(respnseParticipantdetails.ResidentialPostalCode))
                                profilecompleteness += 1;

                            if (!string.IsNullOrEmpty(respnseParticipantdetails.ResidentialCity))
                                profilecompleteness += 1;

                            if (!string.IsNullOrEmpty(respnseParticipantdetails.ResidentialAddress1))
                                profilecompleteness += 1;

                            if (!string.IsNullOrEmpty(respnseParticipantdetails.ResidentialAddress2))
                                profilecompleteness += 1;

                            if (!string.IsNullOrEmpty(respnseParticipantdetails.ResidentialAddress3))
                                profilecompleteness += 1;

                            if (!string.IsNullOrEmpty(respnseParticipantdetails.Gender))
                                profilecompleteness += 1;

                            if (!string.IsNullOrEmpty(respnseParticipantdetails.MaritalStatus))
                                profilecompleteness += 1;

                            if (!string.IsNullOrEmpty(respnseParticipantdetails.DateofAnniversary))
                                profilecompleteness += 1;

                            if (!string.IsNullOrEmpty(respnseParticipantdetails.PanNo))
                                profilecompleteness += 1;

                        }                       
                    }
                }
            }
            catch (Exception exJSON)
            {

            }
        }

        private void Notification()
        {
            // Registers a OneSignal callback that runs once the device's push ids are known.
            OneSignal.Current.IdsAvailable(IdsAvailable);
        }

        private async void IdsAvailable(string userID, string pushToken)
        {
            // Sends the OneSignal user id together with the logged-in user's id. The response is
            // not used.
            var response = await App.servicesClient.SendDeviceID(Models.Global.userdata.id, userID);
        }

        #endregion Overriden Methods

        #region Private Methods

        /// <summary>
        /// Runs from the constructor, before the binding context is set, and fills the static label
        /// texts from the app string constants.
        /// </summary>
        private void Init()
        {
            try
            {
                // Clearing both flags here means the login screen can be shown and the page starts
                // as not ready.
                IsPresentingLoginScreen = false;
                IsDataReady = false;

                Title = Constants.AppStrings.Home.PageTitle;

                ProfileCompletenessLabel.Text = Constants.AppStrings.Home.ProfileCompleteness;
                StockPriceLabel.Text = Constants.AppStrings.Home.StockPrice;

                EarnedPointsLabel.Text = Constants.AppStrings.Home.EarnedPoints;
                BurnedPointsLabel.Text = Constants.AppStrings.Home.BurnedPoints;
                BalancePointsLabel.Text = Constants.AppStrings.Home.BalancedPoints;

                ClaimCouponLabel.Text = Constants.AppStrings.Home.ClaimCoupon;
                ClaimCouponDescLabel.Text = Constants.AppStrings.Home.ClaimCoupon;
                ClaimButton.Text = Constants.AppStrings.Home.Claim;

                ScanCouponLabel.Text = Constants.AppStrings.Home.ScanCoupon;

            }
            catch(Exception ex)
            {

            }
        }

        /// <summary>
        /// Shows the network indicator, requests a token and stores it only when the token type
        /// matches the bearer type, ignoring case. On success, DataLayer.Data keeps both the raw
        /// access token and the full response for later appearances, and this page's field and flag
        /// are set.
        /// </summary>
        public async Task GetUserBearerTokenAsync()
        {
            ShowNetworkOpIndicator(true);

            ServiceResponse response = await App.servicesClient.GetUserBearerTokenAsync();

            if (response != null)
            {
                if (response.StatusCode.Equals(HttpStatusCode.OK))
                {
                    try
                    {
                        BearerTokenResponse bearerToken = Newtonsoft.Json.JsonConvert.DeserializeObject<BearerTokenResponse>(response.Content);

                        // A response with any other token type leaves gotBearerToken false and
                        // bearerToken unchanged.
                        if (bearerToken.TokenType.Equals(Constants.AppConstants.ApiConstants.TokenTypeBearer, StringComparison.OrdinalIgnoreCase))
                        {
                            DataLayer.Data.userBearerToken = bearerToken.AccessToken;
                            this.bearerToken = DataLayer.Data.userBearerToken;

                            DataLayer.Data.bearerToken = bearerToken;

                            gotBearerToken = true;
                        }
                    }
                    catch (Newtonsoft.Json.JsonException ex)
                    {
                    }
                }
            }

            // A JSON parse failure is caught above, so the indicator is still hidden afterwards.
            ShowNetworkOpIndicator(false);
        }

        /// <summary>
        /// The indicator and its surrounding layout are shown or hidden together, and the spinner
        /// only runs while they are visible.
        /// </summary>
        private void ShowNetworkOpIndicator(bool show)
        {
            indicator.IsVisible = show;
            indicatorLayout.IsVisible = show;
            indicator.IsRunning = show;
        }

        /// <summary>
        /// The IsPresentingLoginScreen flag makes repeated calls present the login screen only
        /// once, until Init or HandleUserLoggedIn clears the flag.
        /// </summary>
        private void TryPresentLoginScreen()
        {
            if (!IsPresentingLoginScreen)
            {
                PresentLoginScreen();
                IsPresentingLoginScreen = true;
            }
        }

        private void PresentLoginScreen()
        {
            App.Current.LoginPage();
        }

        /// <summary>
        /// Copies the stored IsLoggedIn property into the bindable IsUserLoggedIn and allows the
        /// login screen to be presented again.
        /// </summary>
        private void HandleUserLoggedIn()
        {
            IsUserLoggedIn = App.Current.Properties["IsLoggedIn"].ToString();
            IsPresentingLoginScreen = false;
        }

        /// <summary>
        /// Returning true consumes the hardware back press, so this page is never popped by it.
        /// BackButton then runs on its own without being awaited.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            BackButton();
            return true;
        }

        private async void BackButton()
        {
            // Only Android asks for confirmation. On iOS a back press does nothing.
            if (Device.RuntimePlatform.Equals("Android"))
            {
                if (await DisplayAlert("", "Do You Wish To Logout?", "Yes", "No"))
                {
                    App.Current.Properties["IsLoggedIn"] = "True";
                    await Xamarin.Forms.Application.Current.SavePropertiesAsync();
                    // Replacing the shared user data with a fresh UserData leaves its id null, so
                    // the next OnAppearing requests the profile again.
                    Models.Global.userdata = new Models.UserData();
                    App.Current.AppLaunchPage();
                }
            }
            else if (Device.RuntimePlatform.Equals("iOS"))
            {

            }
        }

        #endregion Private Methods

        #region INotifyPropertyChanged implementation

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name. The setters below pass their names
        /// explicitly, and nothing is raised when there are no subscribers.
        /// </summary>
        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion INotifyPropertyChanged implementation

        #region Bindable Properties
        public string PageTitle
        {
            get
            {
                return _pageTitle;
            }

            set
            {
                _pageTitle = value;
                RaisePropertyChanged("PageTitle");
            }
        }

        public string IsUserLoggedIn
        {
            get
            {
                return _isUserLoggedIn;
            }

            set
            {
                _isUserLoggedIn = value;
                RaisePropertyChanged("IsUserLoggedIn");
            }
        }

        /// <summary>
        /// Plain auto-property with no change notification, used only as the guard for
        /// TryPresentLoginScreen.
        /// </summary>
        public bool IsPresentingLoginScreen
        {
            get;
            set;
        }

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

        /// <summary>
        /// Each read of this property builds a new Command that runs RefreshCommand_Execute.
        /// </summary>
        public Command RefreshCommand
        {
            get
            {
                return new Command(() =>
                {
                    RefreshCommand_Execute();
                });
            }
        }

        /// <summary>
        /// IsDataReady is set to true as soon as the fetch has started, without waiting for it to
        /// finish, because TryFetchData is not awaited.
        /// </summary>
        private void RefreshCommand_Execute()
        {
            TryFetchData();
            IsDataReady = true;
        }

        /// <summary>
        /// Starts FetchData only when a connection exists. Otherwise it shows the same
        /// not-connected alert as OnAppearing.
        /// </summary>
        private async void TryFetchData()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                await FetchData();
            }
            else
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await DisplayAlert(Constants.AppStrings.General.NotConnectedAlertTitle, Constants.AppStrings.General.NotConnectedAlertText, Constants.AppStrings.General.NotConnectedAlertButtonText);
                });
            }
        }
        #endregion Bindable Properties

        private void LinksList_LinkTapped(object sender, ItemTappedEventArgs e)
        {
            if ((e.Item != null) && (e.Item is LinkItem))
            {
                string url = (e.Item as LinkItem).Link;

                // Only non-blank, well-formed absolute URLs are opened. Relative or malformed
                // links are ignored without any message.
                if (!string.IsNullOrWhiteSpace(url) && Uri.IsWellFormedUriString(url, UriKind.Absolute))
                {
                    Task.Run(() => Device.OpenUri(new Uri(url)));
                }
            }
        }

        #region Page Events
        private void Points_Tapped(object sender, EventArgs e)
        {
            // The history page is always created with the earned-points label text, but it is
            // pushed only when the tap parameter is "Earned", with PointType 1. Any other
            // parameter does nothing.
            PointsHistoryPage points_page = new PointsHistoryPage(EarnedPointsValueLabel.Text);

            string points = ((TappedEventArgs)e).Parameter.ToString();
            if (points == "Earned")
            {
                points_page.PointType = 1;
                Navigation.PushAsync(points_page); 
            }
        }

        /// <summary>
        /// The claim button opens ClaimPage with ClaimType 2, while the scan-coupon tap below uses
        /// ClaimType 1.
        /// </summary>
        private void ClaimButton_Clicked(object sender, EventArgs e)
        {
            ClaimPage scan = new ClaimPage();
            scan.ClaimType = 2 ;
            Navigation.PushAsync(scan);
        }

        private void ScanCouponTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            ClaimPage scan = new ClaimPage();
            scan.ClaimType = 1;
            Navigation.PushAsync(scan);
        }

        /// <summary>
        /// Maps the tap parameter to a DetailsPage type: News 1, Parts 2, Career 3, Shop 4,
        /// Training 5, Technology 6.
        /// </summary>
        private void ViewAllTapGestureRecognizer_Clicked(object sender, EventArgs e)
        {
            DetailsPage details = new DetailsPage();

            string page = ((TappedEventArgs)e).Parameter.ToString();
            if (page == "News")
            {
                details.PageType = 1;
            }
            else if (page == "Parts")
            {
                details.PageType = 2;
            }
            else if (page == "Career")
            {
                details.PageType = 3;
            }
            else if (page == "Shop")
            {
                details.PageType = 4;
            }
            else if (page == "Training")
            {
                details.PageType = 5;
            }
            else if (page == "Technology")
            {
                details.PageType = 6;
            }
            // An unrecognised parameter leaves PageType at its default, and the page is still
            // pushed.
            Navigation.PushAsync(details);
        }
        #endregion Page Events

    }
}
