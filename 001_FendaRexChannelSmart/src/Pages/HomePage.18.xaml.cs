using System.ComponentModel;
using FendaRex.ChannelSmart.Helpers;
using FendaRex.ChannelSmart.Models;
using FendaRex.ChannelSmart.Resx;
using FendaRex.ChannelSmart.Services;
using FendaRex.ChannelSmart.Services.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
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
