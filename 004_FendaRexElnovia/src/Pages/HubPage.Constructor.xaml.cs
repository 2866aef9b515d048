/*
 * Constructs the hub content page, whose XAML markup is compiled at build time rather than parsed
 * at runtime.
 */
using FendaRex.Elnovia.Services;
using FendaRex.Elnovia.Utils;
using FreshMvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HubPage : ContentPage
    {
        public HubPage()
        {
            // Builds the page's XAML layout; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
