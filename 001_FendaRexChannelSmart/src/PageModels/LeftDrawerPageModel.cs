using Xamarin.Forms;
using Com.OneSignal;
using FreshMvvm;
using FendaRex.ChannelSmart.Models;
using FendaRex.ChannelSmart.DataLayer;
using FendaRex.ChannelSmart.Networking;
using FendaRex.ChannelSmart.Views;
using FendaRex.ChannelSmart.Constants;

namespace FendaRex.ChannelSmart.PageModels
{
    /// <summary>
    /// Page model for the side menu. It adds nothing beyond the base initialisation.
    /// </summary>
    public class LeftDrawerPageModel : FreshBasePageModel
    {
        public override void Init(object initData)
        {
            base.Init(initData);
        }

    }
}
