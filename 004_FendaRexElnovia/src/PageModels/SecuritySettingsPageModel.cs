/*
 * Page model for the security settings page. Init decides whether the security-question part is
 * visible from the navigation argument, then stores itself on its SecuritySettingsPage so that the
 * page can reach it directly.
 */
using FendaRex.Elnovia.Pages;
using FreshMvvm;

namespace FendaRex.Elnovia.PageModels
{
    public class SecuritySettingsPageModel : FreshBasePageModel
    {
        private string _pageTitle;
        private bool _isSecurityQuestionVisible;

        public override void Init(object initData)
        {
            base.Init(initData);

            // Any non-null init data hides the security question, whatever its value. Only a null
            // navigation argument shows it.
            if (initData != null)
            {
                IsSecurityQuestionVisible = false;
            }
            else
            {
                IsSecurityQuestionVisible = true;
            }

            ((SecuritySettingsPage)CurrentPage).pageModel = this;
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
                RaisePropertyChanged("PageTitle");
            }
        }

        public bool IsSecurityQuestionVisible
        {
            get
            {
                return _isSecurityQuestionVisible;
            }

            set
            {
                _isSecurityQuestionVisible = value;
                RaisePropertyChanged(nameof(_isSecurityQuestionVisible));
            }
        }
        #endregion
    }
}
