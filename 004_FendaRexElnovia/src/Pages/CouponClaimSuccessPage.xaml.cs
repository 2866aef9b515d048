/*
 * Shows the result of a coupon claim in a popup. The constructor that takes a ClaimApiResponse
 * builds the view and then copies each returned coupon into a list bound to ListAppliedCoupons,
 * adding up their points as it goes. It sets the header, message and icon from the response
 * status, and the OK button closes the popup. Both that constructor and the display method swallow
 * any exception, so a malformed response leaves a partly filled page instead of crashing.
 */
using System;
using System.Collections.Generic;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.Constants;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CouponClaimSuccessPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        #region Public Variables

        public string MessageHeader = string.Empty;
        public string Message = string.Empty;
        public string Points = string.Empty;

        #endregion

        #region Private Variables

        /// <summary>
        /// Running sum of each coupon's Point, for example points 10 and 5 give 15.
        /// </summary>
        int pointsEarned = 0;

        List<ClaimCouponCode> ListCoupons = new List<ClaimCouponCode>();

        #endregion

        #region Constructor

        public CouponClaimSuccessPage()
        {
            InitializeComponent();
            OKButton.Text = AppStrings.ClaimForm.Ok;
        }

        public CouponClaimSuccessPage(ClaimApiResponse claimApiResponse)
        {
            try
            {
                InitializeComponent();
                OKButton.Text = AppStrings.ClaimForm.Ok;
                DisplatClaimDetails(claimApiResponse);
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region Methods

        void DisplatClaimDetails(ClaimApiResponse claimApiResponse)
        {
            try
            {
                if (claimApiResponse != null)
                {
                    ListCoupons = new List<ClaimCouponCode>();

                    // A null CouponCodes, or a Point that Convert.ToInt32 cannot convert, throws
                    // into the catch below, leaving the labels, icon and list unset.
                    foreach (var item in claimApiResponse.CouponCodes)
                    {
                        pointsEarned += Convert.ToInt32(item.Point);

                        ListCoupons.Add(new ClaimCouponCode(item.CouponCode,
                                                            item.CouponCodeStatus,
                                                            item.CouponCodeMessage,
                                                            item.Point));
                    }

                    HeaderLabel.Text = claimApiResponse.Status;
                    ContentLabel.Text = claimApiResponse.StatusMessage;

                    // "success" is matched in any case, while "Failed" must match exactly. Any
                    // other status keeps the XAML icon, and a null Status throws before the list
                    // is bound.
                    if (claimApiResponse.Status.ToLower() == "success")
                    {
                        SuccessIcon.Source = "icon_success_state.png";
                    }
                    else if (claimApiResponse.Status == "Failed")
                    {
                        SuccessIcon.Source = "icon_exclamation.png";
                    }

                    ListAppliedCoupons.ItemsSource = ListCoupons;
                }
            }
            catch (Exception)
            {
            }
        }

        private void OKButton_Clicked(object sender, EventArgs e)
        {
            // Pops with animation, and the returned Task is not awaited.
            Navigation.PopPopupAsync(true);
        }

        #endregion
    }
}
