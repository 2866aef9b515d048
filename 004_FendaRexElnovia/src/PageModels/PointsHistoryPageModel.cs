/*
 * Holds no state, properties or commands; Init only passes initData to FreshMvvm's base page
 * model, so the paired page gets no data from here.
 */
using FreshMvvm;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Newtonsoft.Json;
using FendaRex.Elnovia.Models;
using Rg.Plugins.Popup.Services;
using FendaRex.Elnovia.DataLayer;
using System.ComponentModel.DataAnnotations;
using FendaRex.Elnovia.Constants;

namespace FendaRex.Elnovia.PageModels
{
    public class PointsHistoryPageModel : FreshBasePageModel
    {
        public override void Init(object initData)
        {
            base.Init(initData);

        }
    }
}
