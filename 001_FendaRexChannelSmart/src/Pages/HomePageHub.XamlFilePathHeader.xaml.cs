using FendaRex.Elnovia.ViewModels;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Pages\\HomePageHub.xaml")]
    public partial class HomePageHub : ContentPage, INotifyPropertyChanged
    {
    }
}
