using System.ComponentModel;
using FendaRex.Elnovia.Helpers;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.Resx;
using FendaRex.Elnovia.Services;
using FendaRex.Elnovia.Services.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage, INotifyPropertyChanged
    {
    }
}
