/*
 * XAML markup extension that looks up Text as a key in the AppResources resource set and returns
 * the localized string. It uses Global.ChangedCulture when that is set, and otherwise the current
 * culture from Plugin.Multilingual.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using FendaRex.Elnovia.Models;
using Plugin.Multilingual;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Helpers
{
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        private const string ResourceId = "FendaRex.Elnovia.AppResources";

        /// <summary>
        /// Lazy builds one ResourceManager on the first lookup and shares it across all instances.
        /// </summary>
        static readonly Lazy<ResourceManager> resmgr = new Lazy<ResourceManager>(() => new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly));

        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            var localizedValue = string.Empty;
            if (string.IsNullOrEmpty(Global.ChangedCulture))
            {
                var ci = CrossMultilingual.Current.CurrentCultureInfo;
                localizedValue = resmgr.Value.GetString(Text, ci);
            }
            else
            {
                var ci = new CultureInfo(Global.ChangedCulture);
                localizedValue = resmgr.Value.GetString(Text, ci);
            }

            // A missing key makes GetString return null, so the key itself is shown instead of a
            // blank.
            if (string.IsNullOrEmpty(localizedValue))
            {
                localizedValue = Text;
            }

            return localizedValue;
        }
    }
}
