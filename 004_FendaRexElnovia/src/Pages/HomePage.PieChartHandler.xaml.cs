/*
 * Adds to the home page a public profile job-status value starting at 1, and a handler for changes
 * to the chart view's binding context.
 */
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.PageModels;
using Com.OneSignal;
using FreshMvvm;
using Rg.Plugins.Popup.Extensions;
using System;
using System.ComponentModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FendaRex.Elnovia.Pages
{
    public partial class HomePage : ContentPage, INotifyPropertyChanged
    {
        public int currentProfileJobStatus = 1;
        private void ChartView_BindingContextChanged(object sender, EventArgs e)
        {
            // All work is delegated here, because the sender and event arguments pass through
            // unchanged to the numbered handler.
            ChartView_BindingContextChanged_0(sender, e);
        }
    }
}
