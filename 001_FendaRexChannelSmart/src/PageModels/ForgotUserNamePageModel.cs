/*
 * Backs a forgot-user-name screen. Init fills the button text and placeholder with translated
 * strings. EmailCommand checks the entered Email: a null value or one failing
 * AppStrings.General.EmailRegex only sets EmailValidityMessage. Otherwise the address is wrapped
 * in a ForgotUserNameModel, a loading mask is shown and hidden around building a ServiceResponse,
 * and its status code picks which alert appears. Each bindable property raises PropertyChanged
 * with its own name so the view refreshes.
 */
using System;
using System.Threading.Tasks;
using System.Net;
using System.Text.RegularExpressions;
using FreshMvvm;
using Xamarin.Forms;
using Plugin.Connectivity;
using Acr.UserDialogs;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.DataLayer;
using FendaRex.Elnovia.Networking;
using FendaRex.Elnovia.Helpers;

namespace FendaRex.Elnovia.PageModels
{
    public class ForgotUserNamePageModel:FreshBasePageModel
    {
        public ForgotUserNamePageModel()
        {
        }


        /// <summary>
        /// Resolves the displayed texts through Global.Translate on each initialisation and clears
        /// any earlier validation message.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);

            SendEmailButtonText = Global.Translate(AppResources.SendEmail);
            EmailPlaceHolder = Global.Translate(AppResources.PleaseEnterYourEmailAddress);

            EmailValidityMessage = string.Empty;
        }

        ForgotUserNameModel _forgotEmail;

        public Command EmailCommand
        {
            get
            {
                // Each get builds a new Command, and the async lambda lets the view fire it
                // without blocking while validation and alerts run.
                return new Command(async () => await SendForgotUserNameEmail_Execute());
            }
        }

        private async Task SendForgotUserNameEmail_Execute()
        {

            // Cleared first so that an error from an earlier attempt does not stay on screen after
            // a corrected entry.
            EmailValidityMessage = string.Empty;

            // Null is checked apart from the regex because Regex.IsMatch throws
            // ArgumentNullException on null input, while an empty string goes on to the regex.
            if (Email == null)
            {
                EmailValidityMessage = Global.Translate(AppResources.PleaseEnterAValidEmail);
                return;
            }

            if (!Regex.IsMatch(Email, AppStrings.General.EmailRegex))
            {
                EmailValidityMessage = Global.Translate(AppResources.PleaseEnterAValidEmail);
                return;
            }

            _forgotEmail = new ForgotUserNameModel();
            _forgotEmail.email = Email;

            UserDialogs.Instance.ShowLoading(AppResources.PleaseWait__, MaskType.Black);
            var response = new ServiceResponse(HttpStatusCode.Unused, (string)null);
            UserDialogs.Instance.HideLoading();

            // BadRequest returns early with Email left as typed so it can be corrected, and any
            // other status falls through to clearing Email and the confirmation alert.
            if (response.StatusCode == HttpStatusCode.BadRequest)
            {
                UserDialogs.Instance.Alert(AppResources.EmailNotFound, AppResources.Alert, AppResources.OK);
                return;
            }


            Email = string.Empty;
            UserDialogs.Instance.Alert(AppResources.EmailHasBeenSent, AppResources.Alert, AppResources.OK);
        }

        private string _emailValidityMessage = string.Empty;
        public string EmailValidityMessage
        {
            get { return _emailValidityMessage; }
            set
            {
                _emailValidityMessage = value;
                RaisePropertyChanged("EmailValidityMessage");
            }
        }

        private string _sendEmailButtonText = string.Empty;
        public string SendEmailButtonText
        {
            get { return _sendEmailButtonText; }
            set
            {
                _sendEmailButtonText = value;
                RaisePropertyChanged("SendEmailButtonText");
            }
        }

        private string _placeHolderText = string.Empty;
        public string EmailPlaceHolder
        {
            get { return _placeHolderText; }
            set
            {
                _placeHolderText = value;
                RaisePropertyChanged("EmailPlaceHolder");
            }
        }

        private string _email = string.Empty;
        public string Email
        {
            get { return _email; }
            set
            {
                _email = value;
                RaisePropertyChanged("Email");
            }
        }
    }
}
