using System;
using FendaRex.Elnovia.Common.Interfaces;
using FendaRex.Elnovia.Common.Models.InBoundEntities;
using FendaRex.Elnovia.Common.Models.Response;
using FendaRex.Elnovia.Common.Services;
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.Helpers;
using FendaRex.Elnovia.ViewModels.Pages;
using FreshMvvm;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePageHub : ContentPage
    {
        public HomePageHub()
        {
            InitializeComponent();
            Title = AppResources.Home;
            // Runs after InitializeComponent, so this empty dictionary replaces the one the XAML
            // loaded; the XAML's StaticResource lookups have already resolved by then.
            Resources = new ResourceDictionary();
        }

        private void RedeemPointsButton_Clicked(object sender, EventArgs args)
        {
            // Push is not awaited, so the handler returns at once and repeated taps can push more
            // pages.
            _ = Navigation.PushAsync(FreshPageModelResolver.ResolvePageModel<PointsHubPageModel>());
        }
    }
}
