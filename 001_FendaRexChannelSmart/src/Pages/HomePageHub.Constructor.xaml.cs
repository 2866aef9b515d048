/*
 * Builds the home page, whose layout comes from its paired XAML markup.
 */
using FreshMvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePageHub : ContentPage
    {        
        public HomePageHub()
		{
			// Loads that markup; named elements stay null until this runs.
			InitializeComponent();
		}
	}
}
