/*
 * A popup page whose content comes from its compiled XAML, adding no behavior beyond the base
 * popup page.
 */
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Multilingual;

namespace FendaRex.Elnovia.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RegistrationInfoPage : PopupPage
    {
		public RegistrationInfoPage ()
		{
			// Builds the controls declared in XAML; they are null until this runs.
			InitializeComponent ();
		}
        protected override async void OnAppearing()
        {
            base.OnAppearing();      
        }


    }
}
