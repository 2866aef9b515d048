/*
 * Page that shows AppConstants.urlQuavivia.platformSiteUrl in a web view, with the caller's page
 * name as its title.
 */
using FendaRex.Elnovia.Constants;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PwaSectionPage : ContentPage
    {
        public PwaSectionPage(string PageName)
        {
            InitializeComponent();
            Title = PageName;
            PwaWebView.Source = AppConstants.urlQuavivia.platformSiteUrl;
        }
    }
}
