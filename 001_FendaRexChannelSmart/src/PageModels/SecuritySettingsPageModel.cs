/*
 * Backs the security settings page. Init shows the security question only when no init data is
 * passed, then stores itself in the page's pageModel member, so the current page must be a
 * SecuritySettingsPage. Both properties raise change notifications so that bindings refresh.
 */
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.Models;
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

            // Any non-null initData, of any type, hides the question.
            if(initData != null)
            {
                IsSecurityQuestionVisible = false;
            }
            else
            {
                IsSecurityQuestionVisible = true;
            }

            ((SecuritySettingsPage)CurrentPage).pageModel = this;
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

        public bool IsSecurityQuestionVisible
        {
            get { return _isSecurityQuestionVisible; }
            set
            {
                _isSecurityQuestionVisible = value;
                RaisePropertyChanged(nameof(IsSecurityQuestionVisible));
            }
        }




    }
}
