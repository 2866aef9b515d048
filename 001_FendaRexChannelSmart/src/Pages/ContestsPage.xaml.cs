/*
 * Loads and shows the signed-in user's contests. The constructor binds the page to itself, sets
 * the profile image from a Base64 data string on the global user, and starts the contest request
 * without awaiting it. When that request returns, the JSON is deserialized into the promotion
 * list. Each entry gets a decoded picture and a formatted end date, and the list is then bound to
 * the list view. While the request runs, a loading overlay is shown, and the call time or failure
 * stack trace is sent to App Center Analytics.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using FendaRex.Elnovia.DataLayer;
using FendaRex.Elnovia.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Acr.UserDialogs;
using System.Diagnostics;
using Microsoft.AppCenter.Analytics;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContestsPage : ContentPage
    {
        PromotionLists objPromotionList;
        public ContestsPage()
        {
            // Any exception thrown during setup is swallowed, so the page still opens even if it
            // could not be fully set up.
            try
            {
                InitializeComponent();
                Title = "Contests";
                this.BindingContext = this;
                // The profile image is set synchronously before the contest call starts;
                // ServiceCallForPromotionList is async void, so the constructor returns before the
                // list arrives.
                ProfileImageFetch();
                ServiceCallForPromotionList();
            }
            catch (Exception ex)
            {
            }
        }

        private void ProfileImageFetch()
        {
            try
            {
                if (!string.IsNullOrEmpty(Global.userdata.ProfilePicture)) // For image
                {

                    // The data-URI header runs up to and including the first comma; for
                    // "data:image/png;base64,AAAA" the comma is at index 21, so the first 22
                    // characters are removed and "AAAA" is left to decode.
                    int len = Global.userdata.ProfilePicture.IndexOf(",");
                    string base64k = Global.userdata.ProfilePicture.Substring(0, len + 1);
                    string eppr = Global.userdata.ProfilePicture.Replace(base64k, "");
                    circlProfile.Source = ImageFromBase64(eppr);

                    // The same notification is sent whether the picture or the fallback logo was
                    // used.
                    MessagingCenter.Send<string>("ProfilePictureUpdate", "Profile update");
                }
                else
                {
                    circlProfile.Source = ImageSource.FromFile("Logo_home.png");

                    MessagingCenter.Send<string>("ProfilePictureUpdate", "Profile update");
                }
            }
            catch (Exception ex) { }
        }

        public ObservableCollection<PromotionList> _PromotionList { get; set; }
        /// <summary>
        /// Setting this property raises PropertyChanged; assigning _PromotionList directly does
        /// not.
        /// </summary>
        public ObservableCollection<PromotionList> PromotionList
        {
            get { return _PromotionList; }
            set
            {

                _PromotionList = value;
                OnPropertyChanged("PromotionList");
            }
        }

        public async Task GetBearerTokenAsync()
        {
            // A token is requested only when none is cached, and the result is stored only if the
            // response is OK and its token type matches the bearer constant, ignoring case.
            // Otherwise the cached value stays empty.
            if (string.IsNullOrEmpty(Data.userBearerToken))
            {
                var oResponse = await App.servicesClient.GetUserBearerTokenAsync();
                if (oResponse != null)
                {
                    if (oResponse.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        try
                        {
                            BearerTokenResponse deserializedBearerToken = JsonConvert.DeserializeObject<BearerTokenResponse>(oResponse.Content);
                            if (deserializedBearerToken.TokenType.Equals(Constants.AppConstants.ApiConstants.TokenTypeBearer, StringComparison.OrdinalIgnoreCase))
                            {
                                Data.userBearerToken = deserializedBearerToken.AccessToken;
                                Data.bearerToken = deserializedBearerToken;
                            }
                        }
                        catch (JsonException jsonEx)
                        {

                        }
                    }
                }
            }
        }

        protected override bool OnBackButtonPressed()
        {
            LeftDrawerPage.Current.LaunchHomePage();
            // Returning true handles the back press here, so the platform does not pop the page;
            // the drawer opens the home page instead.
            return true;
        }

        private async void ServiceCallForPromotionList()
        {
            try
            {
                Stopwatch _contestListWatch = new Stopwatch();
                UserDialogs.Instance.ShowLoading(AppResources.PleaseWait__, MaskType.Black);

                // Only the network call is timed; deserialization and image decoding are not
                // included in the logged milliseconds.
                _contestListWatch.Start();

                var oResponse = await App.servicesClient.GetAllPromotionByPromotionType();

                _contestListWatch.Stop();

                Analytics.TrackEvent("Get all contests for user- " + Global.userdata.username + " took :" + _contestListWatch.ElapsedMilliseconds);

                objPromotionList = JsonConvert.DeserializeObject<PromotionLists>(oResponse.Content);
                // A null result from deserialization leaves the list unbound, but the loading
                // overlay is still hidden below.
                if (objPromotionList != null)
                {
                    PromotionList = objPromotionList.PromotionList;

                    foreach (PromotionList ObjPromList in PromotionList)
                    {
                        ObjPromList.PromotionPictureSource = ImageFromBase64(ObjPromList.PromotionPicturePath);
                        // "MMMM dd, yyyy" produces the full month name, a two-digit day and a
                        // four-digit year, using the current culture.
                        ObjPromList.FormattedEndDate = ObjPromList.EndDate.ToString("MMMM dd, yyyy");
                    }
                    lstPromotion.ItemsSource = PromotionList;
                }

                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                // The overlay must be hidden on this path as well, or it would stay over the page
                // after a failure.
                UserDialogs.Instance.HideLoading();

                Analytics.TrackEvent("Exception at contest list load for user " + Global.userdata.username + " exception stacktrace is :" + ex.StackTrace);
            }

        }

        public static ImageSource ImageFromBase64(string base64picture)
        {
            try
            {
                // After the fixed PNG prefix is removed, anything up to the last comma is also
                // dropped; with no comma, LastIndexOf returns -1, so the substring starts at 0 and
                // the whole string is kept.
                base64picture = base64picture.Replace("data:image/PNG; base64,", string.Empty);
                base64picture = base64picture.Substring(base64picture.LastIndexOf(",") + 1);
                byte[] imageBytes = Convert.FromBase64String(base64picture);
                return ImageSource.FromStream(() => new MemoryStream(imageBytes));
            }
            catch (Exception ex)
            {
                return ImageSource.FromStream(() => new MemoryStream(null));
            }
        }

        void ProfileTap_Tapped()
        {
           
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
        }

        async void ProfileTap_Tapped(System.Object sender, System.EventArgs e)
        {

        }

        async void lstClaimsSummary_ItemTapped(System.Object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            var selectedItem = e.Item as PromotionList;
            // A tapped item that is not a PromotionList reaches the submission page as null.
            await LeftDrawerPage.Current.LaunchContestSubmissionPage(selectedItem, false);
        }

        async void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            NewEditProfilePage myProfilePage = new NewEditProfilePage(false);
            await LeftDrawerPage.Current.LaunchMyProfile();
        }
    }
}
