/*
 * Wires up the home page's item taps and its welcome greeting. Once loaded, the page starts a
 * background update and gives both lists templates whose taps push a new page. On each appearing,
 * the greeting is rebuilt from the stored customer.
 */
using FendaRex.Elnovia.DataTemplateSelectors;
using FendaRex.Elnovia.Services;
using Newtonsoft.Json;
using Plugin.Multilingual;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        public HomePage()
        {
            InitializeComponent();
            BindingContext = this;
            Loaded += async (sender, e) =>
            {
                // The task is discarded rather than awaited, so the list templates are assigned
                // without waiting for it.
                _ = UpdateLastLoggedinAsync();
                // The tapped hub is ignored, and the products page always receives this page's
                // Customer.
                hubsListView.ItemTemplate = new HubsDataTemplate
                {
                    ClickedCommand = new Command<FendaRex.Elnovia.Models.Hub>(async (Hub) => { await PushAsync(new ProductsPage(Customer)); })
                };
                myAwardsListView.ItemTemplate = new MyAwardsDataTemplate
                {
                    ClickedCommand = new Command<FendaRex.Elnovia.Models.Order>(async (Order) => { await PushAsync(new OrderDetailPage(Order, Visibility: false)); })
                };
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            FendaRex.Elnovia.Models.Customer customer;
            // If CustomerJson is null, the cached profile is used instead.
            if((customer = Settings.CustomerJson)==null)
            {
                customer = Settings.CachedProfile;
            }
            // If both sources are null, the name argument becomes a single space.
            welcomeLabel.Text = String.Format(AppResources.HomeTitleWelcomeLabelText, 
                $"{customer?.FirstName} {customer?.LastName}");
        }
      
    }
}
