using FendaRex.ChannelSmart.Constants;
using FendaRex.ChannelSmart.Models;
using FendaRex.ChannelSmart.Pages;
using FreshMvvm;

namespace FendaRex.ChannelSmart.PageModels
{
    public class SelfRegistrationPageModel : FreshBasePageModel
    {
        /// <summary>
        /// The init data is ignored here; Init only links this model to its SelfRegistrationPage.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);

            ((SelfRegistrationPage)CurrentPage).pageModel = this;
        }



     

    }
}
