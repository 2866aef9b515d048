/*
 * Shows one photo contest: the promotion banner, the member's avatar, up to four photo slots and
 * up to four pickers, all set up from the promotion's AttributesJson and filled with the member's
 * earlier entry as read from the server. The constructor either takes a ready promotion or, for a
 * deep link, loads every promotion and keeps the one whose Id matches; both paths then run
 * ProfileImageFetch and GetImageContestPromotionDetails. Each slot's Image.ClassId is the state
 * the handlers share: "1" marks the upload placeholder, a local file path marks a newly picked
 * photo, and a server image id marks a saved one. Button_Clicked sends the picked values and files
 * one call at a time, bounded by TotalTimeForImageUpload, and then reloads the details.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using static FendaRex.Elnovia.Constants.AppConstants;
using FendaRex.Elnovia.DataLayer;
using FendaRex.Elnovia.DependencyServices;
using FendaRex.Elnovia.Helpers;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.PageModels;
using Microsoft.AppCenter.Analytics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Media;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PhotoContestPage : ContentPage, IShare
    {
        /// <summary>
        /// The promotion on show. The deep-link path replaces it with the fetched match. Its Id,
        /// Code, Name and AttributesJson feed both loading and submitting.
        /// </summary>
        PromotionList objPromotionList = new PromotionList();
        /// <summary>
        /// The last server reply for the member's entry in this contest. It holds IsSubmitted, the
        /// saved picker values (UserItemList) and the saved photos (UserImageList). The share
        /// handler looks saved photos up here by image id.
        /// </summary>
        PromotionImageList objPromotionImageList = new PromotionImageList();
        private string _contestName { get; set; }
        private string _promotionId;
        private string currentImagecode = string.Empty;
        /// <summary>
        /// Uploads still allowed: numberOfImages minus the photos already saved. For example, 3
        /// allowed with 1 saved gives 2. It stays 0 when the attribute is missing, and then
        /// Button_Clicked rejects every submit.
        /// </summary>
        private int TotalTimeForImageUpload;
        private List<string> drp1Source;

        private string drp1SelectedItem { get; set; }

        /// <summary>
        /// Raising OnPropertyChanged lets a XAML binding follow the value. Button_Clicked reads
        /// these four selected values when it sends the picker entries.
        /// </summary>
        public string Drp1SelectedItem
        {
            get { return drp1SelectedItem; }
            set
            {
                drp1SelectedItem = value;
                OnPropertyChanged(nameof(Drp1SelectedItem));
            }
        }

        private string drp2SelectedItem { get; set; }

        public string
         Drp2SelectedItem
        {
            get { return drp2SelectedItem; }
            set
            {
                drp2SelectedItem = value;
                OnPropertyChanged(nameof(Drp2SelectedItem));
            }
        }

        private string drp3SelectedItem { get; set; }

        public string Drp3SelectedItem
        {
            get { return drp3SelectedItem; }
            set
            {
                drp3SelectedItem = value;
                OnPropertyChanged(nameof(Drp3SelectedItem));
            }
        }

        private string drp4SelectedItem { get; set; }

        public string Drp4SelectedItem
        {
            get { return drp4SelectedItem; }
            set
            {
                drp4SelectedItem = value;
                OnPropertyChanged(nameof(Drp4SelectedItem));
            }
        }

        /// <summary>
        /// Holds the options of the first picker only. The other three lists go straight to their
        /// pickers' ItemsSource.
        /// </summary>
        public List<string> Drp1Source
        {
            get { return drp1Source; }
            set
            {
                drp1Source = value;
                OnPropertyChanged(nameof(Drp1Source));
            }
        }

        public string ContestName
        {
            get { return _contestName; }
            set
            {
                _contestName = value;
                OnPropertyChanged(nameof(ContestName));
            }
        }
        private bool _btnVisibility { get; set; }

        /// <summary>
        /// True while the server reports the entry as not yet submitted. Besides showing the submit
        /// button, it gates slot taps in PhotoSlotTapped and decides whether loading locks the
        /// pickers.
        /// </summary>
        public bool btnVisibility
        {
            get { return _btnVisibility; }
            set
            {
                _btnVisibility = value;
                OnPropertyChanged(nameof(btnVisibility));
            }
        }

        /// <summary>
        /// With IsDeeplink set, only the Id of the passed promotion is used and the full record is
        /// fetched. Otherwise the passed object is used as it is.
        /// </summary>
        public PhotoContestPage(PromotionList _PromotionList, bool IsDeeplink)
        {
            this.InitializeComponent();
            this.BindingContext = this;
            if (IsDeeplink)
            {
                _promotionId = _PromotionList.Id;
                // The constructor does not await this call, so it returns at once; the loading
                // dialog covers the wait.
                FetchDependentValuesfromAPI();
            }
            else
            {
                objPromotionList = _PromotionList;
                ProfileImageFetch();
                // The banner is decoded from the base64 text held in PromotionPicturePath.
                imgContestImage.Source = ImageFromBase64(_PromotionList.PromotionPicturePath);
                GetImageContestPromotionDetails(_PromotionList);
            }
            Task.Run(async () =>
            {
            });
        }

        #region FetchDependentValuesfromAPI

        /// <summary>
        /// Loads the full promotion list, times the call, and picks the promotion matching
        /// _promotionId. It then runs the same three steps as the non-deep-link constructor path.
        /// When no promotion matches, or the reply is null, it hides the loading dialog and shows
        /// an alert instead.
        /// </summary>
        async Task FetchDependentValuesfromAPI()
        {
            Stopwatch _getPromotionListfetchTime = new Stopwatch();
            _getPromotionListfetchTime.Start();
            Acr.UserDialogs.UserDialogs.Instance.ShowLoading(AppResources.PleaseWait__);
            var _getPromotionList = await App.servicesClient.GetAllPromotionByPromotionType();
            _getPromotionListfetchTime.Stop();
            if (_getPromotionList != null)
            {
                // The elapsed milliseconds go to App Center Analytics along with the username.
                Analytics.TrackEvent("Contest detail fetch time for user -" + Models.Global.userdata.username + " took :" + _getPromotionListfetchTime.ElapsedMilliseconds.ToString());
                var _able = JsonConvert.DeserializeObject<PromotionLists>(_getPromotionList.Content);
                // FirstOrDefault gives null when the Id is not in the list. The null check below
                // handles that case.
                objPromotionList = _able.PromotionList.Where(m => m.Id == _promotionId).FirstOrDefault();
                if (objPromotionList == null)
                {
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                    Acr.UserDialogs.UserDialogs.Instance.Alert("Something went wrong!", "Alert", "Ok");
                    return;
                }
                ProfileImageFetch();
                imgContestImage.Source = ImageFromBase64(objPromotionList.PromotionPicturePath);
                GetImageContestPromotionDetails(objPromotionList);
            }
            else
            {
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                // The server-busy alert is posted to the UI thread.
                Device.BeginInvokeOnMainThread(async () =>
               {
                   await DisplayAlert(FendaRex.Elnovia.Constants.AppStrings.General.ServerBusyAlertTitle,
                   FendaRex.Elnovia.Constants.AppStrings.General.ServerBusyAlertText,
                   FendaRex.Elnovia.Constants.AppStrings.General.ServerBusyAlertButtonText);
               });
            }
        }
        #endregion
        /// <summary>
        /// Runs on every layout pass, for example after a rotation, so the banner always spans the
        /// page's current width.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height); //must be called
            imgContestImage.WidthRequest = width;
        }
        /// <summary>
        /// Requests a token only while Data.userBearerToken is null or empty. The token is stored
        /// only for a 200 reply whose TokenType matches the bearer type, ignoring case. Malformed
        /// JSON is swallowed, which leaves the token empty so a later call tries again.
        /// </summary>
        public async Task GetBearrerTokenAsync()
        {
            if (string.IsNullOrEmpty(Data.userBearerToken))
            {
                var response = await App.servicesClient.GetUserBearerTokenAsync();
                if (response != null)
                {
                    if (response.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        try
                        {
                            BearerTokenResponse btoken = JsonConvert.DeserializeObject<BearerTokenResponse>(response.Content);
                            if (btoken.TokenType.Equals(ApiConstants.TokenTypeBearer, StringComparison.OrdinalIgnoreCase))
                            {
                                Data.userBearerToken = btoken.AccessToken;
                                Data.bearerToken = btoken;
                            }
                        }
                        catch (JsonException)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This is async void, so callers cannot await it. Every exception inside is caught here
        /// and reported with an alert.
        /// </summary>
        private async void GetImageContestPromotionDetails(PromotionList _PromotionList)
        {
            try
            {
                
                    // Every exit hides this dialog: the success path, the null-reply path and the
                    // catch.
                    Acr.UserDialogs.UserDialogs.Instance.ShowLoading(AppResources.PleaseWait__);

                Stopwatch _imagePromotionDetail = new Stopwatch();
                _imagePromotionDetail.Start();
                var response = await App.servicesClient.GetImageContestPromotionDetails(_PromotionList);
                _imagePromotionDetail.Stop();
                Analytics.TrackEvent("Detail contst api GetImageContestPromotionDetails - " + Models.Global.userdata.username + " took:" + _imagePromotionDetail.ElapsedMilliseconds.ToString());
                if (response != null)
                {
                    // A null result falls through to the "Something went wrong!" alert below.
                    objPromotionImageList = JsonConvert.DeserializeObject<PromotionImageList>(response.Content);
                    if (objPromotionImageList != null)
                    {
                        // The submit button shows only while the server says the entry is not
                        // submitted. The same flag later locks the pickers and the slots.
                        btnVisibility = !objPromotionImageList.Promotion.IsSubmitted;
                        ContestName = objPromotionList.Name;

                        
                            // The attributes are parsed on every call and each key is looked up
                            // ignoring case. A missing key keeps its default (0, empty or false).
                            // A non-numeric count makes int.Parse throw, which ends in the catch
                            // alert.
                            JObject attributes = JObject.Parse(objPromotionList.AttributesJson);
                            JToken temp;
                            string dropDownLabel1 = string.Empty;
                            string dropDownLabel2 = string.Empty;
                            string dropDownLabel3 = string.Empty;
                            string dropDownLabel4 = string.Empty;
                            int numberOfImage = 0;
                            int numberOfDropDowns = 0;
                            bool isDropdownEnabled = false;
                            if (attributes.TryGetValue("numberOfImages", StringComparison.OrdinalIgnoreCase, out temp))
                            {
                                numberOfImage = int.Parse(temp.ToString());
                                lblNoOfImage.Text = "You can upload " + numberOfImage.ToString() + " image(s) to this contest.";
                                // With numberOfImages 4 and one saved photo, this gives 3, and the
                                // label reads "3 more image(s) to upload".
                                TotalTimeForImageUpload = numberOfImage - objPromotionImageList.Promotion.UserImageList.Count();
                                string uploadText = string.Empty;
                                if (TotalTimeForImageUpload == 0)
                                {
                                    uploadText = "No more image(s) left to upload";
                                }
                                else
                                {
                                    uploadText = string.Format("{0} more image(s) to upload", TotalTimeForImageUpload.ToString());
                                }
                                lblUserInformation.Text = uploadText;
                            }
                            if (attributes.TryGetValue("numberOfDropDowns", StringComparison.OrdinalIgnoreCase, out temp))
                            {
                                numberOfDropDowns = int.Parse(temp.ToString());
                            }
                            // Each dropDownLabelN text serves as both the label above row N and
                            // the Title of picker N.
                            if (attributes.TryGetValue("dropDownLabel1", StringComparison.OrdinalIgnoreCase, out temp))
                            {
                                lblpic1Text.Text = temp.ToString();
                                drp1.Title = temp.ToString();
                            }
                            if (attributes.TryGetValue("dropDownLabel2", StringComparison.OrdinalIgnoreCase, out temp))
                            {
                                lblpic2Text.Text = temp.ToString();
                                drp2.Title = temp.ToString();
                            }
                            if (attributes.TryGetValue("dropDownLabel3", StringComparison.OrdinalIgnoreCase, out temp))
                            {
                                lblpic3Text.Text = temp.ToString();
                                drp3.Title = temp.ToString();
                            }
                            if (attributes.TryGetValue("dropDownLabel4", StringComparison.OrdinalIgnoreCase, out temp))
                            {
                                lblpic4Text.Text = temp.ToString();
                                drp4.Title = temp.ToString();
                            }
                            // dropDownOptionN is expected to be a JSON array; the ToString of each
                            // element becomes one option. For example, ["Red","Blue"] gives two
                            // options. Only this first list is also kept in Drp1Source.
                            if (attributes.TryGetValue("dropDownOption1", StringComparison.OrdinalIgnoreCase, out temp))
                            {
                                List<JToken> categoryList = temp.ToList().ToList();
                                Drp1Source = new List<string>();
                                foreach (JToken item in categoryList)
                                {
                                    Drp1Source.Add(item.ToString());
                                }

                                drp1.ItemsSource = Drp1Source;
                            }
                            if (attributes.TryGetValue("dropDownOption2", StringComparison.OrdinalIgnoreCase, out temp))
                            {
                                List<JToken> categoryList = temp.ToList().ToList();
                                List<string> SecoundDrpSource = new List<string>();
                                foreach (JToken item in categoryList)
                                {
                                    SecoundDrpSource.Add(item.ToString());
                                }

                                drp2.ItemsSource = SecoundDrpSource;
                            }
                            if (attributes.TryGetValue("dropDownOption3", StringComparison.OrdinalIgnoreCase, out temp))
                            {
                                List<JToken> categoryList = temp.ToList().ToList();
                                List<string> thirdDrpSource = new List<string>();
                                foreach (JToken item in categoryList)
                                {
                                    thirdDrpSource.Add(item.ToString());
                                }

                              drp3.ItemsSource = thirdDrpSource;
                            }
                            if (attributes.TryGetValue("dropDownOption4", StringComparison.OrdinalIgnoreCase, out temp))
                            {
                                List<JToken> categoryList = temp.ToList().ToList();
                                List<string> FourthDrpSource = new List<string>();
                                foreach (JToken item in categoryList)
                                {
                                    FourthDrpSource.Add(item.ToString());
                                }

                            drp4.ItemsSource = FourthDrpSource;
                            }
                            // Each imageBoxN text becomes the caption of photo slot N.
                            if (attributes.TryGetValue("imageBox1", StringComparison.OrdinalIgnoreCase, out temp))
                            {
                                lblImg1Text.Text = temp.ToString();
                            }
                            if (attributes.TryGetValue("imageBox2", StringComparison.OrdinalIgnoreCase, out temp))
                            {
                                lblImg2Text.Text = temp.ToString();
                            }
                            if (attributes.TryGetValue("imageBox3", StringComparison.OrdinalIgnoreCase, out temp))
                            {
                                lblImg3Text.Text = temp.ToString();
                            }
                            if (attributes.TryGetValue("imageBox4", StringComparison.OrdinalIgnoreCase, out temp))
                            {
                                lblImg4Text.Text = temp.ToString();
                            }
                            if (attributes.TryGetValue("isDropdownEnabled", StringComparison.OrdinalIgnoreCase, out temp))
                            {
                                // An explicit JToken cast to bool throws on a non-boolean value,
                                // which ends in the catch.
                                isDropdownEnabled = (bool)temp;
                            }
                            // Every picker is hidden first, so a reload starts clean. Pickers show
                            // only when dropdowns are enabled and the count is 1 to 4. For
                            // example, a count of 2 shows drp1 and drp2, while 0 or 5 leaves all
                            // four hidden.
                            drp1.IsVisible = false;
                            drp2.IsVisible = false;
                            drp3.IsVisible = false;
                            drp4.IsVisible = false;
                            if (isDropdownEnabled)
                            {
                                if (numberOfDropDowns == 1)
                                {
                                    drp1.IsVisible = true;
                                    drp2.IsVisible = false;
                                    drp3.IsVisible = false;
                                    drp4.IsVisible = false;
                                }
                                if (numberOfDropDowns == 2)
                                {
                                    drp1.IsVisible = true;
                                    drp2.IsVisible = true;
                                    drp3.IsVisible = false;
                                    drp4.IsVisible = false;
                                }
                                if (numberOfDropDowns == 3)
                                {
                                    drp1.IsVisible = true;
                                    drp2.IsVisible = true;
                                    drp3.IsVisible = true;
                                    drp4.IsVisible = false;
                                }
                                if (numberOfDropDowns == 4)
                                {
                                    drp1.IsVisible = true;
                                    drp2.IsVisible = true;
                                    drp3.IsVisible = true;
                                    drp4.IsVisible = true;
                                }
                            }
                            // Slots become visible up to numberOfImages. A value outside 0 to 4
                            // matches no branch and leaves the slots' visibility as it was.
                            if (numberOfImage == 0)
                            {
                                imgFirstImage.IsVisible = false;
                                imgSecondImage.IsVisible = false;
                                imgThirdImage.IsVisible = false;
                                imgForthImage.IsVisible = false;
                            }
                            else if (numberOfImage == 1)
                            {
                                imgFirstImage.IsVisible = true;
                                imgSecondImage.IsVisible = false;
                                imgThirdImage.IsVisible = false;
                                imgForthImage.IsVisible = false;
                            }
                            else if (numberOfImage == 2)
                            {
                                imgFirstImage.IsVisible = true;
                                imgSecondImage.IsVisible = true;
                                imgThirdImage.IsVisible = false;
                                imgForthImage.IsVisible = false;
                            }
                            else if (numberOfImage == 3)
                            {
                                imgFirstImage.IsVisible = true;
                                imgSecondImage.IsVisible = true;
                                imgThirdImage.IsVisible = true;
                                imgForthImage.IsVisible = false;
                            }
                            else if (numberOfImage == 4)
                            {
                                imgFirstImage.IsVisible = true;
                                imgSecondImage.IsVisible = true;
                                imgThirdImage.IsVisible = true;
                                imgForthImage.IsVisible = true;
                            }
                            // A row's container shows when its picker or its photo slot is
                            // visible, so a row with neither takes no space.
                            box1.IsVisible = false;
                            box2.IsVisible = false;
                            box3.IsVisible = false;
                            box4.IsVisible = false;
                            if (drp1.IsVisible || imgFirstImage.IsVisible)
                            {
                                box1.IsVisible = true;
                            }
                            if (drp2.IsVisible || imgSecondImage.IsVisible)
                            {
                                box2.IsVisible = true;
                            }
                            if (drp3.IsVisible || imgThirdImage.IsVisible)
                            {
                                box3.IsVisible = true;
                            }
                            if (drp4.IsVisible || imgForthImage.IsVisible)
                            {
                                box4.IsVisible = true;
                            }

                            // Earlier picks are restored by Order, 1 to 4. Other orders are
                            // ignored, and a later item with the same order overwrites an earlier
                            // one.
                            foreach (var item in objPromotionImageList.Promotion.UserItemList)
                            {
                                if (item.Order == 1)
                                {
                                    Drp1SelectedItem = item.ItemValue;
                                }
                                if (item.Order == 2)
                                {
                                    Drp2SelectedItem = item.ItemValue;
                                }
                                if (item.Order == 3)
                                {
                                    Drp3SelectedItem = item.ItemValue;
                                }
                                if (item.Order == 4)
                                {
                                    Drp4SelectedItem = item.ItemValue;
                                }
                            }
                            // Share icons start hidden, and only slots that receive a saved photo
                            // below show theirs again.
                            imgFirstImageShare.IsVisible = false;
                            imgSecondImageShare.IsVisible = false;
                            imgThirdImageShare.IsVisible = false;
                            imgForthImageShare.IsVisible = false;
                            // Each saved photo is decoded into its slot, and ClassId takes the
                            // server image id. A tap therefore no longer sees the placeholder "1",
                            // and the share handler can find the photo by that id. The 250 size
                            // replaces the placeholder's 70.
                            foreach (var item in objPromotionImageList.Promotion.UserImageList)
                            {

                                if (item.Order == 1)
                                {
                                    imgFirstImage.Source = ImageFromBase64(item.PromotionImagePath);
                                    imgFirstImage.HeightRequest = 250;
                                    imgFirstImage.WidthRequest = 250;
                                    imgFirstImage.ClassId = item.PromotionImageId;
                                    imgFirstImageShare.IsVisible = true;
                                }
                                if (item.Order == 2)
                                {
                                    imgSecondImage.Source = ImageFromBase64(item.PromotionImagePath);
                                    imgSecondImage.ClassId = item.PromotionImageId;
                                    imgSecondImage.HeightRequest = 250;
                                    imgSecondImage.WidthRequest = 250;
                                    imgSecondImageShare.IsVisible = true;
                                }
                                if (item.Order == 3)
                                {
                                    imgThirdImage.Source = ImageFromBase64(item.PromotionImagePath);
                                    imgThirdImage.ClassId = item.PromotionImageId;
                                    imgThirdImage.HeightRequest = 250;
                                    imgThirdImage.WidthRequest = 250;
                                    imgThirdImageShare.IsVisible = true;
                                }
                                if (item.Order == 4)
                                {
                                    imgForthImage.Source = ImageFromBase64(item.PromotionImagePath);
                                    imgForthImage.ClassId = item.PromotionImageId;
                                    imgForthImage.HeightRequest = 250;
                                    imgForthImage.WidthRequest = 250;
                                    imgForthImageShare.IsVisible = true;
                                }
                            }
                            // For a submitted entry, the pickers are disabled. Because this is an
                            // else-if chain, only the first slot in order that still holds the
                            // placeholder ClassId "1" is hidden, together with its caption.
                            if (!btnVisibility)
                            {
                                drp1.IsEnabled = false;
                                drp2.IsEnabled = false;
                                drp3.IsEnabled = false;
                                drp4.IsEnabled = false;
                                if (imgFirstImage.ClassId == "1")
                                {
                                    imgFirstImage.IsVisible = false;
                                    lblImg1Text.IsVisible = false;                                   
                                }
                                else if (imgSecondImage.ClassId == "1")
                                {
                                    imgSecondImage.IsVisible = false;
                                    lblImg2Text.IsVisible = false;
                                }
                                else if (imgThirdImage.ClassId == "1")
                                {
                                    imgThirdImage.IsVisible = false;
                                    lblImg3Text.IsVisible = false;
                                }
                                else if (imgForthImage.ClassId == "1")
                                {
                                    imgForthImage.IsVisible = false;
                                    lblImg4Text.IsVisible = false;
                                }
                            }
                    }
                    else
                    {

                        Acr.UserDialogs.UserDialogs.Instance.Alert("Something went wrong!", "Alert", "Ok");
                    }
                    // Reached after either the filled page or the null-list alert.
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                }
                else
                {
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                    // A null reply is treated as a busy server, just as in
                    // FetchDependentValuesfromAPI.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DisplayAlert(FendaRex.Elnovia.Constants.AppStrings.General.ServerBusyAlertTitle,
                           FendaRex.Elnovia.Constants.AppStrings.General.ServerBusyAlertText,
                            FendaRex.Elnovia.Constants.AppStrings.General.ServerBusyAlertButtonText);
                    });
                }
            }
            catch (Exception)
            {
                // Any failure in the steps above ends here, whether in parsing, a cast or a UI
                // update.
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                Acr.UserDialogs.UserDialogs.Instance.Alert("Something went wrong!", "Alert", "Ok");
            }
        }

        /// <summary>
        /// The title bar's avatar shows the member's profile picture when the server has one.
        /// </summary>
        private async void ProfileImageFetch()
        {
            try
            {
                // Any failure here is swallowed by the empty catch, and the avatar simply keeps
                // its current image.
                var response = await App.servicesClient.GetProfilePictureAsync();
                if (response != null && response.StatusCode == HttpStatusCode.OK)
                {
                    var picture = JsonConvert.DeserializeObject<ProfilePictureApiResponse>(response.Content);
                    // The null-conditional check keeps the current avatar when the reply
                    // deserializes to null or carries no path.
                    if (!string.IsNullOrEmpty(picture?.ProfilePicturePath))
                        circlProfile.Source = ImageFromBase64(picture.ProfilePicturePath);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Each of the four tap handlers passes its slot's image together with that slot's share
        /// icon.
        /// </summary>
        void FirstImageTap_Tapped(object sender, EventArgs e) => PhotoSlotTapped(imgFirstImage, imgFirstImageShare);

        void SecondImageTap_Tapped(object sender, EventArgs e) => PhotoSlotTapped(imgSecondImage, imgSecondImageShare);

        void ThirdImageTap_Tapped(object sender, EventArgs e) => PhotoSlotTapped(imgThirdImage, imgThirdImageShare);

        void ForthImageTap_Tapped(object sender, EventArgs e) => PhotoSlotTapped(imgForthImage, imgForthImageShare);

        /// <summary>
        /// Upload or delete: a slot still showing the upload placeholder (ClassId "1") takes a
        /// photo from the library; a slot with a photo drops it after a confirm, as the page's hint
        /// says. A submitted contest is locked, like its pickers. The photos reach the server only
        /// with "Submit Photos" (Button_Clicked).
        /// </summary>
        async void PhotoSlotTapped(Image image, Image share)
        {
            // Taps do nothing once the entry is submitted.
            if (!btnVisibility)
                return;
            if (image.ClassId == "1")
            {
                // PickPhotoAsync gives null when the user cancels, which leaves the slot
                // unchanged.
                var file = await CrossMedia.Current.PickPhotoAsync();
                if (file == null)
                    return;
                image.Source = ImageSource.FromFile(file.Path);
                // ClassId now holds the local file path. Button_Clicked counts the slot through
                // File.Exists, and the share handler shares the file directly.
                image.ClassId = file.Path;
                image.HeightRequest = 250;
                image.WidthRequest = 250;
                share.IsVisible = true;
            }
            else if (await DisplayAlert(ContestName, "Delete this photo?", "Yes", "No"))
            {
                // Puts back the placeholder state that the other handlers test for: "1", 70 by 70,
                // and the share icon hidden.
                image.Source = "upload.png";
                image.ClassId = "1";
                image.HeightRequest = 70;
                image.WidthRequest = 70;
                share.IsVisible = false;
            }
        }

        /// <summary>
        /// "as string" gives null when nothing is selected, and Button_Clicked skips a null value.
        /// </summary>
        void drp1_SelectedIndexChanged(object sender, EventArgs e) => Drp1SelectedItem = drp1.SelectedItem as string;

        void drp2_SelectedIndexChanged(object sender, EventArgs e) => Drp2SelectedItem = drp2.SelectedItem as string;

        void drp3_SelectedIndexChanged(object sender, EventArgs e) => Drp3SelectedItem = drp3.SelectedItem as string;

        void drp4_SelectedIndexChanged(object sender, EventArgs e) => Drp4SelectedItem = drp4.SelectedItem as string;

        /// <summary>
        /// Shares the tapped icon's slot photo through the phone's share sheet: a picked photo is
        /// its file (ClassId holds the path); a submitted one is written from the server's base64
        /// to the cache first.
        /// </summary>
        async void ShareTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Finds which share icon raised the event; its index is also the slot number.
            int slot = Array.IndexOf(new[] { imgFirstImageShare, imgSecondImageShare, imgThirdImageShare, imgForthImageShare }, sender);
            string path = new[] { imgFirstImage, imgSecondImage, imgThirdImage, imgForthImage }[slot].ClassId;
            // A picked photo's path matches no server image id, so saved stays null and the path
            // is shared as it is.
            var saved = objPromotionImageList.Promotion.UserImageList.FirstOrDefault(m => m.PromotionImageId == path);
            if (saved != null)
            {
                path = Path.Combine(FileSystem.CacheDirectory, saved.PromotionImageId + ".jpg");
                // Anything up to the last comma, such as a data-URI prefix, is dropped. The bytes
                // are written to the cache as <imageId>.jpg, replacing an earlier copy with the
                // same name.
                File.WriteAllBytes(path, Convert.FromBase64String(saved.PromotionImagePath.Substring(saved.PromotionImagePath.LastIndexOf(",") + 1)));
            }
            // The Xamarin.Essentials share sheet gets the file, with the contest name as its
            // title.
            await Share.RequestAsync(new ShareFileRequest { Title = ContestName, File = new ShareFile(path) });
        }

        /// <summary>
        /// Sends the entry: each slot's picked value and picked photo (a file; ClassId holds its
        /// path), one call each, once the photo count fits the page's "N more image(s) to upload".
        /// Then the contest is read again, which shows it submitted and locked.
        /// </summary>
        async void Button_Clicked(object sender, EventArgs e)
        {
            var images = new[] { imgFirstImage, imgSecondImage, imgThirdImage, imgForthImage };
            var pickers = new[] { drp1, drp2, drp3, drp4 };
            var values = new[] { Drp1SelectedItem, Drp2SelectedItem, Drp3SelectedItem, Drp4SelectedItem };
            // Only slots whose ClassId names an existing file count. A ClassId naming no file,
            // such as the placeholder "1", is not counted. For example, with 2 uploads left and 3
            // photos picked, the submit is refused and the alert repeats the remaining-count text.
            int photos = images.Count(m => File.Exists(m.ClassId));
            if (photos == 0 || photos > TotalTimeForImageUpload)
            {
                Acr.UserDialogs.UserDialogs.Instance.Alert(lblUserInformation.Text, "Alert", "Ok");
                return;
            }
            Acr.UserDialogs.UserDialogs.Instance.ShowLoading(AppResources.PleaseWait__);
            bool sent = true;
            // For each slot, the picker value goes first and then the photo. The loop stops at the
            // first failed call, so later slots are not sent.
            for (int i = 0; i < 4 && sent; i++)
            {
                // Only a visible picker with a chosen value is sent. itemOrder is i + 1, which
                // matches the Order used when restoring picks.
                if (pickers[i].IsVisible && !string.IsNullOrEmpty(values[i]))
                {
                    var response = await App.servicesClient.SaveImageContestPromotionData(new ImageContestPromotionDataModel { promotionId = objPromotionList.Id, promotionCode = objPromotionList.Code, itemType = "DropDown", itemOrder = i + 1, itemValue = values[i] });
                    sent = response != null && response.StatusCode == HttpStatusCode.OK;
                }
                // The file stream is disposed once the upload call returns.
                if (sent && File.Exists(images[i].ClassId))
                    using (var file = File.OpenRead(images[i].ClassId))
                    {
                        var response = await App.servicesClient.UploadPromotionPicture(new PromotionPictureModel { promotionId = Guid.Parse(objPromotionList.Id), promotionCode = objPromotionList.Code, fileName = Path.GetFileName(images[i].ClassId), file = file, imageBoxOrder = (i + 1).ToString() });
                        sent = response != null && response.StatusCode == HttpStatusCode.OK;
                    }
            }
            Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            Acr.UserDialogs.UserDialogs.Instance.Alert(sent ? "Your photos have been submitted." : "Something went wrong!", "Alert", "Ok");
            // The reload refreshes btnVisibility, the remaining count and every slot. It runs
            // whether the sending succeeded or not.
            GetImageContestPromotionDetails(objPromotionList);
        }

        /// <summary>
        /// Decodes server image text into an ImageSource and accepts both bare base64 and a data
        /// URI. A null or malformed input lands in the catch.
        /// </summary>
        public static ImageSource ImageFromBase64(string base64picture)
        {
            try
            {
                base64picture = base64picture.Replace("data:image/PNG; base64,", string.Empty);
                // Everything up to the last comma is dropped. For example,
                // "data:image/jpeg;base64,AAAA" becomes "AAAA", and a string with no comma is kept
                // whole because LastIndexOf gives -1.
                base64picture = base64picture.Substring(base64picture.LastIndexOf(",") + 1);
                var imageBytes = Convert.FromBase64String(base64picture);
                // The stream factory creates a new MemoryStream over the same bytes each time the
                // image is loaded.
                return ImageSource.FromStream(() => new MemoryStream(imageBytes));
            }
            catch (Exception)
            {
                return ImageSource.FromStream(() => new MemoryStream(null));
            }
        }

    }
}
