/*
 * Code-behind for the hub page's awards carousel: a tap on the awards list opens an ordering popup
 * for the current award type and for the current or previous period.
 * UpdateSelectedMyAwardsCarousel switches between the "My Awards" and "My Awards Previous" list
 * items. It sets the shared currentAwardType field, which later taps pass to the popup, and it
 * rebuilds the carousel and its page resources on the UI thread. The page's Resources dictionary
 * carries the selected type, the carousel position and flags that the markup can read.
 */
using System;
using System.Diagnostics;
using System.Net.Http;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using FreshMvvm;
using Newtonsoft.Json;

using Microcharts.Forms;
using Plugin.Multilingual;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Microsoft.AppCenter.Analytics;

using FendaRex.Elnovia.Services;
using FendaRex.Elnovia.Model;
using FendaRex.Elnovia.PageModels;
using FendaRex.Elnovia.Popups;
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.HelperClasses;
using FendaRex.Elnovia.Helpers;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePageHub : ContentPage
    {
        void MyAwardsListComponentTapped(object sender, System.EventArgs e)
        {
            LogMyAwardsButtonClicked();

            // The period string passed to the popup stays empty unless the selected type resource
            // equals "My Awards Previous"; an unrecognised or missing value also leaves it empty.
            var previousAwards = "";
            if((string)this.Resources["SelectedMyAwardsType"] == "My Awards")
            {
                previousAwards = "";
            }
            else if ((string)this.Resources["SelectedMyAwardsType"] == "My Awards Previous")
            {
                previousAwards = "Previous";
            }
            // currentAwardType is whatever UpdateSelectedMyAwardsCarousel last set, so the popup
            // reflects the most recent switch.
            var orderAwardsPageModel = new OrderAwardsTypePopupViewModel(currentAwardType, previousAwards);
            Navigation.PushPopupAsync(new OrderAwardsTypePopup(orderAwardsPageModel));
        }

        void UpdateSelectedMyAwardsCarouselTitle()
        {
            // When the resource is missing or holds any other string, the title label keeps its
            // existing text.
            if (this.Resources["SelectedMyAwardsType"] != null)
            {
                if ((string)this.Resources["SelectedMyAwardsType"] == "My Awards")
                {
                    titleLabel.Text = "My Awards";
                }
                else if ((string)this.Resources["SelectedMyAwardsType"] == "My Awards Previous")
                {
                    titleLabel.Text = "My Awards Previous";
                }
            }
        }

        public async void UpdateSelectedMyAwardsCarousel(string selectedType)
        {
            // Both carousel flags are cleared before the rebuild starts; nothing in this method
            // sets them back.
            IsInCarouselView = false;
            isMyAwardsCarouselView = false;

            // The list lookups run on a worker thread, and all control changes are marshalled back
            // through Device.BeginInvokeOnMainThread.
            await Task.Run(() =>
            {
                ListItem listSelectedMyAwardsType;
                HubComponent myAwardsHubComponent = (HubComponent)GetItemFromList("MyAwardsSalesList");
                // Only the exact string "Awards" selects current awards; any other value,
                // including null, selects the previous list with PayForPerformance.
                if (selectedType == "Awards")
                {
                    // Find returns null if no item has this exact title, and that null then flows
                    // into the scroll call and the resource below.
                    listSelectedMyAwardsType = myAwardsHubComponent.ListData.Items.Find(x => x.Title == "My Awards");
                    currentAwardType = PromotionType.Awards;
                }
                else
                {
                    listSelectedMyAwardsType = myAwardsHubComponent.ListData.Items.Find(x => x.Title == "My Awards Previous");
                    currentAwardType = PromotionType.PayForPerformance;
                }

                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        await MyAwardsSalesList.ScrollToAsync(listSelectedMyAwardsType, ScrollToPosition.Start, true);

                        this.Resources["UpdateSelectedMyAwards"] = listSelectedMyAwardsType;

                        carouselView.ItemsSource = myAwardsHubComponent.ListData.Items;

                        // The binding context is assigned only once, from the hub page model's
                        // component at componentPositionMyAwards, so later switches reuse the
                        // first context.
                        if (MyAwardsSalesList.BindingContext == null)
                        {
                            var myAwardsContext = (ListData)hubPageModel.HubComponents[componentPositionMyAwards].ComponentData;
                            MyAwardsSalesList.BindingContext = myAwardsContext;
                        }

                        UpdateSelectedMyAwardsCarouselTitle();

                        // Each switch resets the carousel to its first position. The previous
                        // button is hidden, the next button is shown and the awards control is
                        // disabled.
                        this.Resources["CurrentCarouselPosition"] = 0;
                        this.Resources["IsMyAwardsPreviousVisible"] = false;
                        this.Resources["IsMyAwardsNextVisible"] = true;
                        this.Resources["MyAwardsEnabled"] = false;

                        if (carouselView.ItemsSource != null)
                        {
                            Xamarin.Forms.StackOrientation stackOrientation = Xamarin.Forms.StackOrientation.Vertical;

                            if (carouselView.ItemTemplate != null)
                            {
                                // Only the eight default templates of DataTemplateSelectorMyAwards
                                // lay the carousel out horizontally. A null template or any other
                                // template keeps the vertical orientation.
                                if (carouselView.ItemTemplate == DataTemplateSelectorMyAwards.default1Template ||
                                    carouselView.ItemTemplate == DataTemplateSelectorMyAwards.default2Template ||
                                    carouselView.ItemTemplate == DataTemplateSelectorMyAwards.default3Template ||
                                    carouselView.ItemTemplate == DataTemplateSelectorMyAwards.default4Template ||
                                    carouselView.ItemTemplate == DataTemplateSelectorMyAwards.default5Template ||
                                    carouselView.ItemTemplate == DataTemplateSelectorMyAwards.default6Template ||
                                    carouselView.ItemTemplate == DataTemplateSelectorMyAwards.default7Template ||
                                    carouselView.ItemTemplate == DataTemplateSelectorMyAwards.default8Template
                                )
                                {
                                    stackOrientation = Xamarin.Forms.StackOrientation.Horizontal;
                                }
                            }

                            carouselView.Orientation = stackOrientation;

                            // The rebuilt carousel replaces whatever the scroll view was showing.
                            MyAwardsScrollView.Content = carouselView;
                        }

                        FillMyAwardsComponentProgress(myAwardsHubComponent, currentAwardType);

                        // The component is fetched again under the MyAwards name rather than
                        // "MyAwardsSalesList", and it receives the carousel's current ListData as
                        // its component data.
                        myAwardsHubComponent = (HubComponent)GetItemFromList(nameof(HubComponentType.MyAwards));
                        myAwardsHubComponent.ComponentData = (ListData)carouselView.BindingContext;
                    }
                    catch (Exception ex)
                    {
                        // Any failure inside the UI-thread block shows the generic error alert and
                        // writes the message to the debug output; the resources already set stay
                        // as they are.
                        await DisplayAlert(AppResources.DefaultErrorTitle, AppResources.DefaultErrorMessage, "Ok");
                        Debug.WriteLine("MyAwards NEXTEx | ErrorMessage: {0}", ex.Message);
                    }
                });
            });
        }

        public void ClearListItemSelection(object sender, EventArgs e)
        {
        }
    }
}
