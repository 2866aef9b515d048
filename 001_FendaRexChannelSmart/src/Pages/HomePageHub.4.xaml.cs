using System.ComponentModel;
using FendaRex.ChannelSmart.AppLinks;
using FendaRex.ChannelSmart.Assets.TranslateString;
using FendaRex.ChannelSmart.CustomControl;
using FendaRex.ChannelSmart.Helpers;
using FendaRex.ChannelSmart.Helpers.Enum;
using FendaRex.ChannelSmart.Models.ChartDataModel;
using FendaRex.ChannelSmart.Models.MasterData;
using FendaRex.ChannelSmart.Services;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace FendaRex.ChannelSmart.Pages
{
    public partial class HomePageHub : ContentPage, INotifyPropertyChanged
    {
    }
}
