using FendaRex.Elnovia.Constants;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OTPLoginPage : ContentPage
    {
        public OTPLoginPage()
        {
            InitializeComponent();
            UsernamePromptLabel.Text = AppStrings.Login.UsernamePrompt;
            PasswordPromptLabel.Text = AppStrings.Login.PasswordPrompt;
        }
    }
}
