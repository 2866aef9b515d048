/*
 * Code-behind for a XAML-compiled page that, each time it appears, awaits a content request on the
 * app's shared services client.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutProgram : ContentPage
    {
        public AboutProgram()
        {
            InitializeComponent();
        }


        private WebViewSource _source;

        protected override async void OnAppearing()
        {
            // The base appearing logic runs before the request begins.
            base.OnAppearing();
            await App.servicesClient.GetContentPage();

        }
    }
}
