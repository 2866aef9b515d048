/*
 * FreshMvvm page model. Init fills the title and button text from AppStrings, and each bound
 * property raises a change notification for the page. The reset command checks the username before
 * calling App.servicesClient. A blank name sets UsernameValidityMessage and stops there. Otherwise
 * the message is cleared, the service call is awaited and one of two alerts is shown.
 */
using System.Net;
using System.Threading.Tasks;
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.Models;
using FreshMvvm;
using Xamarin.Forms;

namespace FendaRex.Elnovia.PageModels
{
    /// <summary>
    /// Page model for the forgot password screen: sends the entered username to the password
    /// reset service and alerts the result.
    /// </summary>
    public class ForgotPasswordPageModel : FreshBasePageModel
    {
        /// <summary>
        /// Backing fields of the four bound properties; each setter raises PropertyChanged even
        /// when the value does not change.
        /// </summary>
        private string _pageTitle, _userName, _usernameValidityMessage, _resetPasswordButtonText;

        public override void Init(object initData)
        {
            base.Init(initData);

            PageTitle = AppStrings.ForgotPassword.PageTitle;
            ResetPasswordButtonText = AppStrings.ForgotPassword.ResetPasswordButtonText;
            // Starts with no validity message, so none shows until a reset is tried.
            UsernameValidityMessage = string.Empty;
        }

        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                _pageTitle = value;
                RaisePropertyChanged(nameof(PageTitle));
            }
        }

        public string Username
        {
            get { return _userName; }
            set
            {
                _userName = value;
                RaisePropertyChanged(nameof(Username));
            }
        }

        public string UsernameValidityMessage
        {
            get { return _usernameValidityMessage; }
            set
            {
                _usernameValidityMessage = value;
                RaisePropertyChanged(nameof(UsernameValidityMessage));
            }
        }

        public string ResetPasswordButtonText
        {
            get { return _resetPasswordButtonText; }
            set
            {
                _resetPasswordButtonText = value;
                RaisePropertyChanged(nameof(ResetPasswordButtonText));
            }
        }

        public Command ResetPasswordCommand
        {
            // Each read of the property builds a new Command; none is given a CanExecute, so it is
            // always enabled.
            get { return new Command(async () => await ResetPasswordCommand_Execute()); }
        }

        private async Task ResetPasswordCommand_Execute()
        {
            // Null, empty or whitespace-only names, e.g. "   ", stop here with the message shown
            // and no service call.
            if (string.IsNullOrWhiteSpace(Username))
            {
                UsernameValidityMessage = AppStrings.General.UsernameValidityMessage;
                return;
            }
            UsernameValidityMessage = string.Empty;

            // Username is sent as typed, without trimming.
            ServiceResponse serviceResponse = await App.servicesClient.InitiatePasswordResetAsync(Username);

            // Only 200 OK counts as success; any other status, or a null response, shows the
            // general alert.
            if (serviceResponse != null && serviceResponse.StatusCode.Equals(HttpStatusCode.OK))
            {
                await CoreMethods.DisplayAlert(AppStrings.ForgotPassword.SuccessAlertTitle,
                    AppStrings.ForgotPassword.SuccessAlertText, AppStrings.ForgotPassword.SuccessAlertButtonText);
            }
            else
            {
                await CoreMethods.DisplayAlert(AppStrings.General.CatchAllAlertTitle,
                    AppStrings.General.CatchAllAlertText, AppStrings.General.CatchAllAlertButtonText);
            }
        }
    }
}
