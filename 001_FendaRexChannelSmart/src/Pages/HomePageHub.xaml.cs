using System;
using FendaRex.ChannelSmart.Common.Interfaces;
using FendaRex.ChannelSmart.Common.Models.InBoundEntities;
using FendaRex.ChannelSmart.Common.Models.Response;
using FendaRex.ChannelSmart.Common.Services;
using FendaRex.ChannelSmart.Constants;
using FendaRex.ChannelSmart.Helpers;
using FendaRex.ChannelSmart.ViewModels.Pages;
using FreshMvvm;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace FendaRex.ChannelSmart.Pages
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
