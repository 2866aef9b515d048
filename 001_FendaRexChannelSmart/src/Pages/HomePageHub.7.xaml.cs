using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.ChannelSmart.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HomePageHub : ContentPage
	{
    }
}
