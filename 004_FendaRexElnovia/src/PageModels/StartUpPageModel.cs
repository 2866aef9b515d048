using FendaRex.Elnovia.Constants;
using FreshMvvm;
using System;
using Xamarin.Forms;

namespace FendaRex.Elnovia.PageModels
{
    /// <summary>
    /// Start screen commands: registration, sign-in and account activation, each pushing its own
    /// page model.
    /// </summary>
    public class StartUpPageModel : FreshBasePageModel
    {
        #region Life Cycle
        public override void Init(object initData)
        {
            base.Init(initData);
        }
        #endregion

        /// <summary>
        /// Registers the command.
        /// </summary>
        /// <value>The register command.</value>
        public Command RegisterCommand
        {
            get
            {
                return new Command(() =>
                {
                    RegisterCommand_Execute();
                });
            }
        }

        /// <summary>
        /// Registers the command execute.
        /// </summary>
        private void RegisterCommand_Execute()
        {
            CoreMethods.PushPageModel<RegistrationPageModel>();
        }
        /// <summary>
        /// Signs the in command.
        /// </summary>
        /// <value>The sign in command.</value>
        public Command SignInCommand
        {
            get
            {
                return new Command(() =>
                {
                    SignInCommand_Execute();
                });
            }
        }
        /// <summary>
        /// Signs the in command execute.
        /// </summary>
        private void SignInCommand_Execute()
        {
            // Exceptions from starting the login navigation are caught and dropped, so a failed
            // push leaves the user on this page without notice.
            try
            {
                CoreMethods.PushPageModel<LoginPageModel>();
            }
            catch (Exception e)
            {

            }
        }
       
        /// <summary>
        /// Activates the account command.
        /// </summary>
        /// <value>The activate account command.</value>
        public Command ActivateAccountCommand
        {
            get
            {
                return new Command(() =>
                {
                    ActivateAccountCommand_Execute();
                });
            }
        }
        /// <summary>
        /// Activates the account command execute.
        /// </summary>
        private void ActivateAccountCommand_Execute()
        {
            // Subscribes before pushing so the ActivationDone message from the activation page is
            // caught; on it both the activation page and this page are popped with animation.
            MessagingCenter.Unsubscribe<ActivateAccountPageModel>(this, AppConstants.MessageType.ActivationDone);
            MessagingCenter.Subscribe<ActivateAccountPageModel>(this, AppConstants.MessageType.ActivationDone,
                async (sender) =>
                {
                    MessagingCenter.Unsubscribe<ActivateAccountPageModel>(this, AppConstants.MessageType.ActivationDone);
                    await CoreMethods.PopPageModel(true, true);
                });
            // Any earlier subscription is removed first, and the handler removes itself once the
            // message arrives, so at most one handler exists for the same sender and message.
            CoreMethods.PushPageModel<ActivateAccountPageModel>();
        }
    }
}
