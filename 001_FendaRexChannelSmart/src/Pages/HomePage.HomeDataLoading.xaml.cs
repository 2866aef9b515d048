/*
 * Loads the home screen's data and binds it to the page's controls. The constructor subscribes to
 * the shared ContextService connection event, whose handler calls Connect, which starts
 * LoadHomeInfo. Each loader keeps a Busy scope and the loading dialog around one awaited
 * Context.Specific.LoadHome call, then reads Context.Specific.Home into lists and labels. Any
 * failure becomes an error alert, and the dialog is hidden in finally.
 */
using System;
using System.ComponentModel;
using Acr.UserDialogs;
using FendaRex.Elnovia.ApiModels;
using FendaRex.Elnovia.Controllers;
using FendaRex.Elnovia.Helpers;
using FendaRex.Elnovia.PagesModels;
using Plugin.Multilingual;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage, INotifyPropertyChanged
    {
        public HomePage()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            // Runs before InitializeComponent, so the XAML-declared controls are not created yet
            // at this point.
            InitControlLocale();
            InitializeComponent();

            EventHandler eventWhenConnectionEstablished =
                OnWhenConnectionEstablished;
            // The handler runs on every raise of this event, so each established connection
            // reloads the home data.
            ContextService.Instance.WhenConnectionEstablished +=
                eventWhenConnectionEstablished;
        }

        void OnWhenConnectionEstablished(object sender, EventArgs e)
        {
            Connect();
        }

        void FadeInListView()
        {
            // Animates opacity to 1 over 500 ms; it only shows a change if the list's opacity was
            // set lower beforehand.
            listViewUrgent.FadeTo(1, 500);
        }

        void InitControlLocale()
        {
        }

        public void Connect()
        {
            LoadHomeInfo();
        }

        /// <summary>
        /// Being async void, callers such as Connect return at the first await, before any data is
        /// bound.
        /// </summary>
        async void LoadHomeInfo()
        {
            using (new Busy(this))
            {
                UserDialogs.Instance.ShowLoading();

                try
                {
                    // Data

                    await Context.Specific.LoadHome();

                    // Bindings read Home only after LoadHome completes; the points label below
                    // uses "C0", a currency format for the current culture with no decimals.
                    this.listViewPromotion.ItemsSource = Context.Specific.Home.Promotions;
                    this.listViewRemindme.ItemsSource = Context.Specific.Home.Remindme;
                    this.listViewBanner.ItemsSource = Context.Specific.Home.Banners;

                    // Loyalty

                    labelPoints.Text = Context.Specific.Home.LoyaltyPoints.ToString("C0");

                    // Sales

                    labelNew.Text = Context.Specific.Home.Sales.NewOrders;
                    labelDone.Text = Context.Specific.Home.Sales.DoneOrders;
                    labelUrgent.Text = Context.Specific.Home.Sales.UrgentOrders;
                    labelSalesOrders.ItemsSource = Context.Specific.Home.CurrentSalesOrders;
                }
                catch
                {
                    // Catches failures from both the load and the bindings; since finally runs
                    // after this await, the loading dialog stays until the alert is dismissed.
                    await DisplayAlert(AppResources.Error, AppResources.AProblemOccurred, AppResources.OK);
                }
                finally
                {
                    UserDialogs.Instance.HideLoading();
                }
            }
        }

        async void LoadHomeStatistic()
        {
            using (new Busy(this))
            {
                UserDialogs.Instance.ShowLoading();

                try
                {
                    // The labels are zeroed before the request, so they still read zero if the
                    // load fails.
                    this.labelAchieved.Text = "0";
                    this.labelRemain.Text = "0";
                    this.labelTarget.Text = "/ 0";

                    await Context.Specific.LoadHome();
                }
                catch
                {
                    await DisplayAlert(AppResources.Error, AppResources.AProblemOccurred, AppResources.OK);
                }
                finally
                {
                    UserDialogs.Instance.HideLoading();
                }
            }
        }

        async void LoadHomeSalesOrders()
        {
            using (new Busy(this))
            {
                UserDialogs.Instance.ShowLoading();

                try
                {
                    // Same request as LoadHomeInfo, but only the sales labels and the order list
                    // are refreshed.
                    await Context.Specific.LoadHome();

                    this.labelNew.Text = Context.Specific.Home.Sales.NewOrders;
                    this.labelDone.Text = Context.Specific.Home.Sales.DoneOrders;
                    this.labelUrgent.Text = Context.Specific.Home.Sales.UrgentOrders;
                    this.labelSalesOrders.ItemsSource = Context.Specific.Home.CurrentSalesOrders;
                }
                catch
                {
                    await DisplayAlert(AppResources.Error, AppResources.AProblemOccurred, AppResources.OK);
                }
                finally
                {
                    UserDialogs.Instance.HideLoading();
                }
            }
        }
    }
}
