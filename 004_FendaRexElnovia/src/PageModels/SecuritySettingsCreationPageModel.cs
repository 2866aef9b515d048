/*
 * FreshMvvm page model that holds the bindable state of a form with two password fields and a
 * security-question picker. Init fills the picker title, the question list and the activate button
 * label from AppStrings. Every property setter stores its value and raises PropertyChanged with
 * the property's name so that bound controls refresh. ActivateCommand hands ActivateAccountAsync
 * to a thread-pool task and returns at once.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Acr.UserDialogs;
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.Models;
using FreshMvvm;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FendaRex.Elnovia.PageModels
{
    public class SecuritySettingsCreationPageModel : FreshBasePageModel
    {
        // For page binding
        private string _pageTitle;
        private string _password1;
        private string _password1ValidityMessage;
        private string _password2;
        private string _password2ValidityMessage;
        private string _secQuestionPickerTitle;
        /// <summary>
        /// Backing store for the picker's items; Init replaces it with a fresh collection each time
        /// it runs.
        /// </summary>
        private ObservableCollection<string> _secQuestions;
        private string _selectedSecQuestion;
        private string _activateButtonText;
        /// <summary>
        /// Bound flag for the activation state; Init resets it to false.
        /// </summary>
        private bool _isActivationInProgress;

        /// <summary>
        /// FreshMvvm calls this after it creates the page model. base.Init runs first, and the
        /// values are then assigned through the properties rather than the fields so that change
        /// notifications reach controls that are already bound.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);

            SecQuestionPickerTitle = AppStrings.SecuritySettingsCreation.SecQuestionPickerTitle;
            // The ObservableCollection constructor copies the AppStrings entries, so changes to
            // the picker's collection do not touch the shared question array.
            SecQuestions = new ObservableCollection<string>(AppStrings.SecuritySettingsCreation.Questions);
            ActivateButtonText = AppStrings.SecuritySettingsCreation.ActivateButtonText;
            IsActivationInProgress = false;
        }

        #region Properties

        public string PageTitle
        {
            get
            {
                return _pageTitle;
            }

            set
            {
                _pageTitle = value;
                // The string passed to RaisePropertyChanged must match the property name exactly,
                // or bindings to this property will not refresh; the other setters follow the same
                // rule.
                RaisePropertyChanged("PageTitle");
            }
        }

        public string Password1
        {
            get
            {
                return _password1;
            }

            set
            {
                _password1 = value;
                RaisePropertyChanged("Password1");
            }
        }

        public string Password1ValidityMessage
        {
            get
            {
                return _password1ValidityMessage;
            }

            set
            {
                _password1ValidityMessage = value;
                RaisePropertyChanged("Password1ValidityMessage");
            }
        }

        public string Password2
        {
            get
            {
                return _password2;
            }

            set
            {
                _password2 = value;
                RaisePropertyChanged("Password2");
            }
        }

        public string Password2ValidityMessage
        {
            get
            {
                return _password2ValidityMessage;
            }

            set
            {
                _password2ValidityMessage = value;
                RaisePropertyChanged("Password2ValidityMessage");
            }
        }

        public string SecQuestionPickerTitle
        {
            get
            {
                return _secQuestionPickerTitle;
            }
            set
            {
                _secQuestionPickerTitle = value;
                RaisePropertyChanged("SecQuestionPickerTitle");
            }
        }

        public ObservableCollection<string> SecQuestions
        {
            get
            {
                return _secQuestions;
            }

            set
            {
                _secQuestions = value;
                RaisePropertyChanged("SecQuestions");
            }
        }

        public string SelectedSecQuestion
        {
            get
            {
                return _selectedSecQuestion;
            }

            set
            {
                _selectedSecQuestion = value;
                RaisePropertyChanged("SelectedSecQuestion");
            }
        }

        public string ActivateButtonText
        {
            get
            {
                return _activateButtonText;
            }

            set
            {
                _activateButtonText = value;
                RaisePropertyChanged("ActivateButtonText");
            }
        }

        public bool IsActivationInProgress
        {
            get
            {
                return _isActivationInProgress;
            }

            set
            {
                _isActivationInProgress = value;
                RaisePropertyChanged("IsActivationInProgress");
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// This is an expression-bodied getter, so each read builds a new Command wrapping
        /// ActivateCommand_Execute rather than returning a cached instance.
        /// </summary>
        public Command ActivateCommand => new Command(() =>
        {
            ActivateCommand_Execute();
        });

        private void ActivateCommand_Execute()
        {
            // Task.Run queues ActivateAccountAsync on the thread pool, and the returned task is
            // discarded. The command returns immediately, and the caller never observes when the
            // work finishes or any exception it raises.
            Task.Run(() => ActivateAccountAsync());
        }
        #endregion

        #region TASKS
        private async Task ActivateAccountAsync()
        {
        }

        #endregion
    }
}
