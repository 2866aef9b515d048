/*
 * Keeps app-wide static state such as user data, paging counts and display collections, and
 * translates resource keys. Translate reads strings from one ResourceManager created lazily on
 * first use. It takes the culture from ChangedCulture when that is set and from
 * CrossMultilingual's current culture otherwise, then falls back to the key itself.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Globalization;
using System.Reflection;
using Xamarin.Forms;
using System.Resources;
using FendaRex.Elnovia.Helpers;
using Newtonsoft.Json;
using Plugin.Multilingual;

namespace FendaRex.Elnovia.Models
{
    public class Global
    {
        /// <summary>
        /// Created once with the class, while the other static members stay null or zero until code
        /// assigns them.
        /// </summary>
        public static UserData userdata = new UserData();
        public static string password { get; set; }
        public static string ClaimFormsTotalNumberOfItems { get; set; }
        public static int ClaimFormsTotalNumberOfItemsPerPage { get; set; }
        public static int MyAwardsTotalNumberOfItemsPerPage { get; set; }
        public static string MyAwardsTotalNumberOfItems { get; set; }
        public static ObservableCollection<LeagueItem> leagueDisplayModel { get; set; }
        public static ObservableCollection<Sale> claimFormsDisplayModel { get; set; }
        public static IList<MyAwardsSale> myAwardsDisplayModel { get; set; }
        public static Points points { get; set; }

        public static List<Platformlanguage> AppLanguages { get; set; }
        public static string defaultPlatformLanguage { get; set; }
        public static string ChangedCulture { get; set; }
        public static string currentCulture { get; set; }
        const string ResourceId = "FendaRex.Elnovia.AppResources";
        /// <summary>
        /// Lazy defers building the ResourceManager to the first Translate call and then reuses
        /// that one instance, reading base name ResourceId from TranslateExtension's assembly.
        /// </summary>
        static readonly Lazy<ResourceManager> resmgr = new Lazy<ResourceManager>(() =>
           new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly));
        public static string Translate(string sourceText)
        {
            string translatedText;
            if (string.IsNullOrEmpty(ChangedCulture))
            {
                CultureInfo ci = CrossMultilingual.Current.CurrentCultureInfo;
                translatedText = resmgr.Value.GetString(sourceText, ci);
            }
            else
            {
                // Any non-empty ChangedCulture wins over the device culture; the CultureInfo
                // constructor throws if the name is not a recognised culture.
                CultureInfo ci = new CultureInfo( ChangedCulture);
                translatedText = resmgr.Value.GetString(sourceText, ci);
            }

            // GetString returns null for a missing key, so Translate("Welcome") with no such entry
            // returns "Welcome" unchanged.
            if (string.IsNullOrEmpty(translatedText))
            {
                translatedText = sourceText;
            }

            return translatedText;
        }

    }
    public class EnGB
    {
        [JsonProperty("rewardDescription")]
        public string RewardDescription { get; set; }

        [JsonProperty("imageUrl")]
        public string ImageUrl { get; set; }
    }
}
