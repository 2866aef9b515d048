/*
 * Builds the page's XAML layout, then fills its password section title, both password prompts and
 * the security question section title from shared string constants.
 */
using FendaRex.Elnovia.Constants;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SecuritySettingsCreationPage : ContentPage
	{
		public SecuritySettingsCreationPage()
		{
			// Must run before the assignments below, because it creates the named labels they set.
			InitializeComponent();
			PasswordSubSectionTitleLabel.Text = AppStrings.SecuritySettingsCreation.PasswordSectionTitle;
			Password1PromptLabel.Text = AppStrings.SecuritySettingsCreation.PasswordPrompt;
			Password2PromptLabel.Text = AppStrings.SecuritySettingsCreation.ConfirmPasswordPrompt;
			SecQuestionSubSectionTitleLabel.Text = AppStrings.SecuritySettingsCreation.SecQuestionSectionTitle;
		}
	}
}
