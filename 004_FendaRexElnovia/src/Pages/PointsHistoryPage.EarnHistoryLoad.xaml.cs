/*
 * Runs the page's earn-history load inside a guard that stops exceptions thrown by the call from
 * reaching the caller.
 */
using System;
using FendaRex.Elnovia.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    public partial class PointsHistoryPage : ContentPage
    {
        async void loadPointEarnHistory()
        {            
            try
            {
                // An exception thrown here is caught and dropped, with no message shown.
                LoadPointEarnHistory();
            }
            catch (Exception ex)
            {
            }
        }
    }
}
