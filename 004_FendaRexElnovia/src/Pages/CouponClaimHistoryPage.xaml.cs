/*
 * Shows a coupon claim history list that loads from the service client and grows as the user
 * scrolls to its end. The constructor resets the shared search filter, fetches the first 50
 * records on a background task, then on the main thread binds them and hooks scrolling. Each fetch
 * deserializes the JSON response into lstClaimCouponHistory and replaces the list source.
 * OnAppearing repeats the fetch with the current shared filter, and closing the search popup calls
 * it again.
 */
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.DataLayer;
using FendaRex.Elnovia.Models;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CouponClaimHistoryPage : ContentPage
    {
        /// <summary>
        /// Last deserialized response; the scroll handler reads its items and total, so it is
        /// replaced together with ItemsSource.
        /// </summary>
        lstClaimCouponHistory lstClaimCouponHistoryValue;
        int TotalRecords;
        public CouponClaimHistoryPage()
        {
            InitializeComponent();
            BindingContext = this;
            // A fresh filter replaces any earlier one, since every fetch here reads this filter
            // shared through AppConstants.Settings.
            AppConstants.Settings._searchFilter = new CouponClaimHistoryFilterSettings();
            Task.Run(async () =>
            {
                AppConstants.Settings._searchFilter.itemsPerPage = 50;
                AppConstants.Settings._searchFilter.pageNumber = 1;
                var returnValue = await App.servicesClient.GetCouponClaimHistory(AppConstants.Settings._searchFilter);
                lstClaimCouponHistoryValue = JsonConvert.DeserializeObject<lstClaimCouponHistory>(returnValue.Content);

                // Binding and the event hookup run on the main thread because they touch the list
                // view.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    lstClaimDetail.ItemsSource = lstClaimCouponHistoryValue.items;
                    lstClaimDetail.ItemAppearing += async (sender, e) =>
                    {
                        if (lstClaimCouponHistoryValue.items.Count == 0)
                        { return; }
                        // Only the last item appearing triggers a load, and only while the server
                        // total exceeds the items held.
                        if (e.Item == lstClaimCouponHistoryValue.items[lstClaimCouponHistoryValue.items.Count - 1])
                        {
                            if (lstClaimCouponHistoryValue.totalNumberOfItems > lstClaimCouponHistoryValue.items.Count())
                            {
                                // Rather than asking for page 2, the page size grows by 10 and
                                // page 1 is refetched: if the counter holds 50, the next request
                                // is page 1 with 60 items, replacing the whole list.
                                DataLayer.Data.couponRecordsToFetch += 10;
                                AppConstants.Settings._searchFilter.itemsPerPage = DataLayer.Data.couponRecordsToFetch;
                                AppConstants.Settings._searchFilter.pageNumber = 1;
                                try
                                {
                                    ServiceResponse ContentValue = await App.servicesClient.GetCouponClaimHistory(AppConstants.Settings._searchFilter);
                                    lstClaimCouponHistoryValue = JsonConvert.DeserializeObject<lstClaimCouponHistory>(ContentValue.Content);
                                    lstClaimDetail.ItemsSource = lstClaimCouponHistoryValue.items;
                                }
                                catch (Exception) { }

                            }
                        }
                    };
                });
            });
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                ServiceResponse res = await App.servicesClient.GetCouponClaimHistory(AppConstants.Settings._searchFilter);
                var value = JsonConvert.DeserializeObject<lstClaimCouponHistory>(res.Content);
                lstClaimDetail.ItemsSource = value.items;
                lstClaimCouponHistoryValue = value;
            }
            catch (Exception) { }
        }
        private void ToolbarItem_Activated(object sender, EventArgs e)
        {
            SearchClaimHistory popupPage = new SearchClaimHistory();
            popupPage.Disappearing += PopupPage_Disappearing;
            PopupNavigation.Instance.PushAsync(popupPage, true);
        }
        private void PopupPage_Disappearing(object sender, EventArgs e)
        {
            // Reloads the list with the filter as it stands once the popup closes.
            OnAppearing();
        }
    }
}
