using System.ComponentModel;
using FendaRex.ChannelSmart.Api;
using FendaRex.ChannelSmart.Components;
using FendaRex.ChannelSmart.Models;
using FendaRex.ChannelSmart.Models.Messaging;
using FendaRex.ChannelSmart.Resources;
using Plugin.Segmented.Control;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.ChannelSmart.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage, INotifyPropertyChanged
    {
    }
}
