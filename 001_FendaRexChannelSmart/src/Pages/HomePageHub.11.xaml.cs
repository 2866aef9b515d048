using System.Net.Http;
using System.Net.Http.Headers;
using FendaRex.ChannelSmart.Helpers.Interfaces;
using Plugin.LatestVersion;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using FendaRex.ChannelSmart.Models;
using FendaRex.ChannelSmart.Helpers;
using FendaRex.ChannelSmart.Resources;
using Com.OneSignal;
using Com.OneSignal.Abstractions;
using Microsoft.AppCenter.Analytics;
using Newtonsoft.Json.Linq;
using FreshMvvm;
using Xamarin.Forms;
using FendaRex.ChannelSmart.ViewModels;
namespace FendaRex.ChannelSmart.Pages
{
    // Partial so we can split up mostly-xaml and some code
    public partial class HomePageHub : ContentPage, INotifyPropertyChanged
    {
    }
}
