/*
 * Fills the security settings creation page's password and security question labels with text from
 * the app's shared string constants once the XAML has built the page.
 */
using FendaRex.Elnovia.Constants;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SecuritySettingsCreationPage
    {
        public SecuritySettingsCreationPage()
        {
            InitializeComponent();

            // These named labels are created by InitializeComponent above, so they are only
            // assigned after it runs; before that call the fields would still be null.
            PasswordSubSectionTitleLabel.Text = AppStrings.SecuritySettingsCreation.PasswordSectionTitle;
            Password1PromptLabel.Text = AppStrings.SecuritySettingsCreation.PasswordPrompt;
            Password2PromptLabel.Text = AppStrings.SecuritySettingsCreation.ConfirmPasswordPrompt;
            SecQuestionSubSectionTitleLabel.Text = AppStrings.SecuritySettingsCreation.SecQuestionSectionTitle;
        }
    }
}
