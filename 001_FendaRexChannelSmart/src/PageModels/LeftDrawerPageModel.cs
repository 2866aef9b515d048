/*
 * Page model for a left drawer that adds nothing to FreshMvvm's base behaviour; Init only forwards
 * initData to FreshBasePageModel.Init.
 */
using Xamarin.Forms;
using Com.OneSignal;
using FreshMvvm;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.DataLayer;
using FendaRex.Elnovia.Networking;
using FendaRex.Elnovia.Constants;

namespace FendaRex.Elnovia.PageModels
{
    public class LeftDrawerPageModel : FreshBasePageModel
    {
        public override void Init(object initData)
        {
            base.Init(initData);
        }

    }
}
