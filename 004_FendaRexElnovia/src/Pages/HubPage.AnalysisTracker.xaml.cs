/*
 * Records which claim form the user taps on the hub page. The list's selection handler passes each
 * selection to the tracker and then clears it. For a claim form row, the tracker builds a tracking
 * record from the row's Id and Code and the page view model's current view type. It stores the
 * record as JSON through DataService and then calls ItemConsumed on analysisTrackerViewModel.
 */
using System;
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.Network;
using FendaRex.Elnovia.Models.API;
using FendaRex.Elnovia.Services.Database;
using FendaRex.Elnovia.Resx;
using FendaRex.Elnovia.Services.Settings;
using FendaRex.Elnovia.Services.UserNotification;
using FendaRex.Elnovia.Services.PermissionService;
using FendaRex.Elnovia.ViewModels;
using FendaRex.Elnovia.ViewModels.Popup;
using FreshMvvm;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using Plugin.Multilingual;
using Plugin.Permissions.Abstractions;
using Plugin.Connectivity;
using SkiaSharp.Extended.Svg;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using Plugin.LatestVersion;
using Version = System.Version;
using Xamarin.Essentials;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HubPage : ContentPage
    {
        public async void ClearListItemSelection(object sender,
           SelectedItemChangedEventArgs e)
        {

            // Tracking runs before the reset, because setting SelectedItem to null changes the
            // selection again, and that null item fails the type check in the tracker.
            ItemSelectionAnalysisTracker(e);
            ((ListView)sender).SelectedItem = null;

        }

        public void ItemSelectionAnalysisTracker(SelectedItemChangedEventArgs e)
        {
            // A null selection or rows of any other type record nothing.
            if (e.SelectedItem is ClaimFormsListModel claimFormsListModel)
            {
                DataService dataService = new DataService();

                // This direct cast throws if BindingContext is not a _HubPageModel.
                ViewModels._HubPageModel claimFormsViewModel = (ViewModels._HubPageModel)this.BindingContext;

                // CreatedAt is local time in the current culture's "G" format, which is a short
                // date plus a long time.
                Mvvm.TrackingData trackingData = new Mvvm.TrackingData()
                {
                    CreatedAt = DateTime.Now.ToString("G"),
                    CategoryType = Constant.ClaimFormDetailsTitle,
                    OfflineType = Constant.ItemSelectionTracker,
                    Action = Constant.ReportListingItemSelection,
                    Id = claimFormsListModel.Id,
                    Code = claimFormsListModel.Code,
                    ViewType = claimFormsViewModel.CurrentViewType.GetCurrentViewTypeName()
                };

                var jsonData = JsonConvert.SerializeObject(trackingData, Formatting.Indented);
                // ItemConsumed is called only after the record has been handed to DataService.
                dataService.AddItemInAnalysisTracker(jsonData);
                analysisTrackerViewModel.ItemConsumed();
            }
        }

        
    }
}
