using FendaRex.ChannelSmart.Models;
using FendaRex.ChannelSmart.PageModels;
using FreshMvvm;
using System.ComponentModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.ChannelSmart.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage, INotifyPropertyChanged
    {
    }
}
