/*
 * Page that shows the report at AppConstants.Urls.PowerBiReportURL in a web view, titled with the
 * name the caller passes.
 */
using FendaRex.Elnovia.Constants;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PowerBIReportPage : ContentPage
    {
        public PowerBIReportPage(string pagename)
        {
            InitializeComponent();
            Title = pagename;
            ReportWebView.Source = AppConstants.Urls.PowerBiReportURL;
        }
    }
}
