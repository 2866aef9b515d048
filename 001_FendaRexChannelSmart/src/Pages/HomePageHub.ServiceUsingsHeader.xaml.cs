using System.Net.Http;
using System.Net.Http.Headers;
using FendaRex.Elnovia.Helpers.Interfaces;
using Plugin.LatestVersion;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.Helpers;
using FendaRex.Elnovia.Resources;
using Com.OneSignal;
using Com.OneSignal.Abstractions;
using Microsoft.AppCenter.Analytics;
using Newtonsoft.Json.Linq;
using FreshMvvm;
using Xamarin.Forms;
using FendaRex.Elnovia.ViewModels;
namespace FendaRex.Elnovia.Pages
{
    // Partial so we can split up mostly-xaml and some code
    public partial class HomePageHub : ContentPage, INotifyPropertyChanged
    {
    }
}
