using System.ComponentModel;
using FendaRex.Elnovia.AppLinks;
using FendaRex.Elnovia.Assets.TranslateString;
using FendaRex.Elnovia.CustomControl;
using FendaRex.Elnovia.Helpers;
using FendaRex.Elnovia.Helpers.Enum;
using FendaRex.Elnovia.Models.ChartDataModel;
using FendaRex.Elnovia.Models.MasterData;
using FendaRex.Elnovia.Services;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace FendaRex.Elnovia.Pages
{
    public partial class HomePageHub : ContentPage, INotifyPropertyChanged
    {
    }
}
