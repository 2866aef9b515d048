using System.ComponentModel;
using FendaRex.Elnovia.Api;
using FendaRex.Elnovia.Components;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.Models.Messaging;
using FendaRex.Elnovia.Resources;
using Plugin.Segmented.Control;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage, INotifyPropertyChanged
    {
    }
}
