/*
 * Page that loads AppConstants.Urls.BricksUrl into its web view and uses the passed name as its
 * title.
 */
using FendaRex.Elnovia.Constants;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QanQ : ContentPage
    {
        public QanQ(string pagename)
        {
            InitializeComponent();
            Title = pagename;
            QanQWebView.Source = AppConstants.Urls.BricksUrl;
        }
    }
}
