using System;
using FendaRex.Elnovia.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PointsHistoryPage : ContentPage
    {
        public PointsHistoryPage()
        {
            this.Title = "Reward History";
            InitializeComponent();
            // Runs after InitializeComponent so controls exist; loads once per page instance, not
            // on each appearance.
            loadPointEarnHistory();
        }
         
        async void loadPointEarnHistory()
        {            
            try
            {
                // Exceptions thrown here are discarded, leaving the page as initialized.
                LoadPointEarnHistory();
            }
            catch (Exception ex)
            {
            }
        }
    }
}
