/*
 * Init hands this model to the page's pageModel member, so the current page must be a
 * SelfRegistrationPage.
 */
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.Pages;
using FreshMvvm;

namespace FendaRex.Elnovia.PageModels
{
    public class SelfRegistrationPageModel : FreshBasePageModel
    {
        public override void Init(object initData)
        {
            base.Init(initData);

            ((SelfRegistrationPage)CurrentPage).pageModel = this;
        }



     

    }
}
