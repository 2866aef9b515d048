/*
 * Code-behind for the self-registration page: builds the XAML layout and exposes a public
 * pageModel field, which the constructor itself leaves null.
 */
using FendaRex.Elnovia.PageModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelfRegistrationPage : ContentPage
    {
        /// <summary>
        /// Set by SelfRegistrationPageModel.Init.
        /// </summary>
        public SelfRegistrationPageModel pageModel;

        public SelfRegistrationPage()
        {
            InitializeComponent();
        }
    }
}
