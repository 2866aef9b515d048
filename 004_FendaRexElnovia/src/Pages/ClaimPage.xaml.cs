/*
 * Drives a coupon-claim screen that shows either a manual-entry grid or a scan grid, chosen from
 * ClaimType when the page appears. Typed codes are validated, checked for duplicates and collected
 * in an in-memory list of at most eight. That list is rebound to the list view after each add or
 * tap-to-remove. The claim handler joins the codes with spaces and submits them through the app's
 * service client. On an OK response it clears the list, totals the returned points and shows a
 * success popup; otherwise it clears the list and shows the server's first error or a default
 * message.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;
using FendaRex.Elnovia.Helpers;
using FendaRex.Elnovia.Util;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.Effect;
using System.Runtime.CompilerServices;
using Microcharts;
using SkiaSharp;
using System.Net;
using FreshMvvm;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Newtonsoft.Json;
using System.ComponentModel;
using Rg.Plugins.Popup.Extensions;
using Plugin.Multilingual;
using System.Threading.Tasks;
using System.Net.Http;
using Xamarin.Essentials;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Pages;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClaimPage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Set by whoever creates the page, before it appears. OnAppearing compares it with the
        /// ClaimTypes values, and any value other than 1 or 2 leaves both grids' visibility
        /// unchanged.
        /// </summary>
        public int ClaimType;
        /// <summary>
        /// Codes gathered for the next claim, bound as the list view's ItemsSource and capped at
        /// eight by AddCoupon_Clicked.
        /// </summary>
        private List<ClaimCouponCode> ListCoupons = new List<ClaimCouponCode>();

        private string scannedQRCode = string.Empty;
        private bool scancouponcalled;

        public ClaimPage()
        {
            InitializeComponent();
			// The entry's keyboard capitalizes every character as the user types codes.
			CouponEntry.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeCharacter);
        }

        public enum ClaimTypes
        {
            ScanBarCode = 1,
            EnterCouponCode = 2
        }

		protected override void OnAppearing()
		{
			base.OnAppearing();
            StatusBarEffect.SetBackgroundColor(Color.FromHex("#000000"));
            this.Effects.Add(new StatusBarEffect());

            if (ClaimType == (int)ClaimTypes.EnterCouponCode)
            {

                ClaimCouponGrid.IsVisible = true;
                ScanClaimGrid.IsVisible = false;

            }
            else if (ClaimType == (int)ClaimTypes.ScanBarCode)
            {
                ClaimCouponGrid.IsVisible = false;
                ScanClaimGrid.IsVisible = true;

            }
        }

        private void ScanCouponToolbarItem_Clicked(object sender, EventArgs e)
        {
            ClaimCouponGrid.IsVisible = false;
            ScanClaimGrid.IsVisible = true;
            scancouponcalled = false;
        }

        private async Task ClaimCouponButton_Clicked(object sender, EventArgs e)
        {
        }
       
        private void AddCoupon_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The capacity check runs first, so a ninth code gets the limit message even when
                // it is also invalid.
                if (ListCoupons.Count < 8)
                {
                    if (!String.IsNullOrEmpty(CouponEntry.Text))
                    {
                        // A failed format check and a duplicate both lead to the same message
                        // below.
                        if (StringUtil.IsValidCouponCode(CouponEntry.Text) && !IsDuplicateCouponCode(CouponEntry.Text))
                        {
                            // List<T> raises no change notifications, so the source is cleared and
                            // the same instance reassigned to make the list view show the new
                            // item.
                            ListAppliedCoupons.ItemsSource = null;
                            // Only the code is known here; the other three constructor arguments
                            // are left empty.
                            ClaimCouponCode coupon = new ClaimCouponCode(CouponEntry.Text, "", "", "");
                            ListCoupons.Add(coupon);


                            ListAppliedCoupons.ItemsSource = ListCoupons;
                            CouponEntry.Text = String.Empty;
                        }
                        else
                        {
                            CouponCodeValidityLabel.Text = "Enter a valid coupon code";
                        }
                    }
                    else
                    {
                        CouponCodeValidityLabel.Text = "Enter a valid coupon code";
                    }
                }
                else
                {
                    CouponCodeValidityLabel.Text = "Can claim max of 8 coupons at a time";
                }


            }
            catch (Exception)
            {

            }
        }

        void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            try
            {
                // The tapped item's parameter is matched against stored codes; if nothing matches,
                // Find returns null and Remove leaves the list unchanged.
                TappedEventArgs parameter = (TappedEventArgs)e;
                var commparam = parameter.Parameter.ToString();
                if (commparam != null)
                {
                    ListCoupons.Remove(ListCoupons.Find(p => p.CouponCode.Equals(commparam)));
                }

                // Rebinding is needed for the same reason as in AddCoupon_Clicked: the list itself
                // sends no change notice.
                ListAppliedCoupons.ItemsSource = null;
                ListAppliedCoupons.ItemsSource = ListCoupons;


            }
            catch (Exception)
            {

            }
        }

        private bool IsDuplicateCouponCode(string text)
        {
            // Matching uses Contains, so an entry counts as a duplicate when it is a substring of
            // any stored code; for example, ABC is rejected once ABCD is in the list.
            if (ListCoupons.Exists(e => e.CouponCode.Contains(text)))
            { return true; }
            return false;
        }

        private void CouponEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Clears any earlier validation message as soon as the text changes.
            CouponCodeValidityLabel.Text = string.Empty;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the default pop does not run and
            // App.Current.HomePage() is called instead.
            App.Current.HomePage();
            return true;
        }

        private async void ClaimCouponButton_Clicked_1(object sender, EventArgs e)
        {
            // With no collected codes, the tap does nothing.
            if (ListCoupons.Count > 0)
            {
                // Both buttons stay disabled while the request is pending, which blocks a second
                // submit or further adds.
                ClaimCouponButton.IsEnabled = false;
                AddCoupon.IsEnabled = false;
                try
                {
                    // Codes AB12 and CD34 are sent as the single string "AB12 CD34".
                    string couponcodes = String.Join(" ", ListCoupons.Select(coupons => coupons.CouponCode).ToList());
                    ServiceResponse response = await App.servicesClient.SubmitClaim(couponcodes);
                    if (response != null && response.StatusCode == HttpStatusCode.OK)
                    {
                        ListAppliedCoupons.ItemsSource = null;
                        // The list is cleared before parsing, so the codes are gone even if
                        // deserialization throws.
                        ListCoupons.Clear();
                        ClaimApiResponse claimResponse = JsonConvert.DeserializeObject<ClaimApiResponse>(response.Content);
                        if (claimResponse != null)
                        {

                            int totalPoints = 0;
                            // Each coupon's Point is converted to int and added up; for example,
                            // points 5 and 10 give 15.
                            foreach (ClaimCouponCode c in claimResponse.CouponCodes)
                            {
                                totalPoints = totalPoints + Convert.ToInt32(c.Point);
                            }
                            if (totalPoints == 0)
                            {
                                scancouponcalled = false;
                            }
                            // The popup receives the whole parsed response, not just the total.
                            CouponClaimSuccessPage page = new CouponClaimSuccessPage(claimResponse);
                            await Navigation.PushPopupAsync(page);
                            scancouponcalled = false;
                        }
                        // Runs even when the response parses to null, in which case the buttons
                        // are restored without a popup.
                        ClaimCouponButton.IsEnabled = true;
                        AddCoupon.IsEnabled = true;
                    }
                    else
                    {
                        // The failure path also discards the collected codes, so they have to be
                        // entered again.
                        ListAppliedCoupons.ItemsSource = null;
                        ListCoupons.Clear();

                        string errorMessage = "Unable to claim coupons. Please try again.";
                        if (response != null && !String.IsNullOrEmpty(response.Content))
                        {
                            ErrorList errResponse = JsonConvert.DeserializeObject<ErrorList>(response.Content);
                            if (errResponse?.errors != null && errResponse.errors.Any())
                            {
                                // Only the first server error is shown; without one, the default
                                // message set above stays.
                                errorMessage = errResponse.errors[0].errorMessage;
                            }
                        }
                        await DisplayAlert("Alert", errorMessage, "OK");
                        ClaimCouponButton.IsEnabled = true;
                        AddCoupon.IsEnabled = true;
                    }

                }
                catch (Exception exception)
                {
                    // Exceptions from the request, parsing or popup all end here, where only the
                    // buttons are restored and no message is shown.
                    ClaimCouponButton.IsEnabled = true;
                    AddCoupon.IsEnabled = true;
                }
            }
        }
    }
}
