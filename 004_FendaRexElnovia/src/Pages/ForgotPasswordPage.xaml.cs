/*
 * Code-behind for the forgot password page: after loading its XAML, it sets the heading and
 * username prompt from AppStrings.ForgotPassword.
 */
using FendaRex.Elnovia.Constants;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgotPasswordPage : ContentPage
    {
        public ForgotPasswordPage()
        {
            InitializeComponent();
            PageHeadingLabel.Text = AppStrings.ForgotPassword.PageHeading;
            UsernamePromptLabel.Text = AppStrings.ForgotPassword.UsersnamePrompt;
        }
    }
}
