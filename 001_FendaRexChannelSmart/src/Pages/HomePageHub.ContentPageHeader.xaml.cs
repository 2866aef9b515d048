using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HomePageHub : ContentPage
	{
    }
}
