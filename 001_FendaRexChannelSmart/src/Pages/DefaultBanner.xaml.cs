/*
 * A Xamarin.Forms content page whose constructor builds its layout from compiled XAML.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DefaultBanner : ContentPage
    {
        public DefaultBanner()
        {
            // Creates the XAML-declared elements, so it must run before any of them is used.
            InitializeComponent();
        }

        private void btnExit_Clicked(object sender, EventArgs e)
        {
        }
    }
}
