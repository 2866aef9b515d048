/*
 * Persists JSON strings in Xamarin.Forms Application.Properties, one key per kind of data, with
 * key names from AppConstants.Settings. Each Save method writes into the in-memory dictionary and
 * then awaits SavePropertiesAsync so the value reaches storage at once. Each Retrieve method reads
 * the value back synchronously from the same dictionary. App.Current must exist before any call,
 * and a Retrieve returns an empty string when the key was never saved.
 */
using System.Threading.Tasks;
using FendaRex.Elnovia.Constants;

namespace FendaRex.Elnovia.DataLayer
{
    public class SettingsManager : ISettingsManager
    {
        /// <summary>
        /// Updating an existing key, or adding it when absent, keeps Add from throwing on a
        /// duplicate key.
        /// </summary>
        public async Task SaveInstanceInfoAsync(string instanceInfoJson)
        {
            if (App.Current.Properties.ContainsKey(AppConstants.Settings.InstanceInfo))
            {
                App.Current.Properties[AppConstants.Settings.InstanceInfo] = instanceInfoJson;
            }
            else
            {
                App.Current.Properties.Add(AppConstants.Settings.InstanceInfo, instanceInfoJson);
            }
            // Writes the whole property dictionary to storage now, not only this key. Without it,
            // the change would stay in memory until Xamarin.Forms saves the properties on its own.
            await App.Current.SavePropertiesAsync();
        }

        public string RetrieveInstanceInfo()
        {
            string settingsString = string.Empty;
            if (App.Current.Properties.ContainsKey(AppConstants.Settings.InstanceInfo))
            {
                // The as cast gives null when the stored value is not a string, so callers can
                // receive null as well as an empty string.
                settingsString = App.Current.Properties[AppConstants.Settings.InstanceInfo] as string;
            }
            else
            {
                settingsString = string.Empty;
            }
            return settingsString;
        }

        /// <summary>
        /// Same update-or-add-then-save sequence as SaveInstanceInfoAsync, under the UserInfo key.
        /// </summary>
        public async Task SaveUserInfoAsync(string userInfoJson)
        {
            if (App.Current.Properties.ContainsKey(AppConstants.Settings.UserInfo))
            {
                App.Current.Properties[AppConstants.Settings.UserInfo] = userInfoJson;
            }
            else
            {
                App.Current.Properties.Add(AppConstants.Settings.UserInfo, userInfoJson);
            }
            await App.Current.SavePropertiesAsync();
        }

        /// <summary>
        /// Empty when no user info was saved; a stored value that is not a string comes back as
        /// null.
        /// </summary>
        public string RetrieveUserInfo()
        {
            string settingsString = string.Empty;
            if (App.Current.Properties.ContainsKey(AppConstants.Settings.UserInfo))
            {
                settingsString = App.Current.Properties[AppConstants.Settings.UserInfo] as string;
            }
            else
            {
                settingsString = string.Empty;
            }
            return settingsString;
        }
        
        /// <summary>
        /// Stores claim form filter JSON under its own key, so saving one kind of data never
        /// overwrites another.
        /// </summary>
        public async Task SaveClaimFormFiltersAsync(string claimFormFiltersJson)
        {
            if (App.Current.Properties.ContainsKey(AppConstants.Settings.ClaimFormFilters))
            {
                App.Current.Properties[AppConstants.Settings.ClaimFormFilters] = claimFormFiltersJson;
            }
            else
            {
                App.Current.Properties.Add(AppConstants.Settings.ClaimFormFilters, claimFormFiltersJson);
            }
            await App.Current.SavePropertiesAsync();
        }

        /// <summary>
        /// Data.SetClaimFormFilters treats an empty result as blank input and yields default
        /// filters.
        /// </summary>
        public string RetrieveClaimFormFilters()
        {
            string settingsString = string.Empty;
            if (App.Current.Properties.ContainsKey(AppConstants.Settings.ClaimFormFilters))
            {
                settingsString = App.Current.Properties[AppConstants.Settings.ClaimFormFilters] as string;
            }
            else
            {
                settingsString = string.Empty;
            }
            return settingsString;
        }

        /// <summary>
        /// Same update-or-add-then-save sequence, under the MyAwardsFilters key.
        /// </summary>
        public async Task SaveMyAwardsFiltersAsync(string myAwardsFiltersJson)
        {
            if (App.Current.Properties.ContainsKey(AppConstants.Settings.MyAwardsFilters))
            {
                App.Current.Properties[AppConstants.Settings.MyAwardsFilters] = myAwardsFiltersJson;
            }
            else
            {
                App.Current.Properties.Add(AppConstants.Settings.MyAwardsFilters, myAwardsFiltersJson);
            }
            await App.Current.SavePropertiesAsync();
        }

        /// <summary>
        /// An empty or null result passed to Data.SetMyAwardsFilters produces default filter
        /// settings.
        /// </summary>
        public string RetrieveMyAwardsFilters()
        {
            string settingsString = string.Empty;
            if (App.Current.Properties.ContainsKey(AppConstants.Settings.MyAwardsFilters))
            {
                settingsString = App.Current.Properties[AppConstants.Settings.MyAwardsFilters] as string;
            }
            else
            {
                settingsString = string.Empty;
            }
            return settingsString;
        }

        /// <summary>
        /// Same pattern for earn-history filters, using the EarnHistoryFilters key.
        /// </summary>
        public async Task SaveEarnHistoryFiltersAsync(string earnHistoryFiltersJson)
        {
            if (App.Current.Properties.ContainsKey(AppConstants.Settings.EarnHistoryFilters))
            {
                App.Current.Properties[AppConstants.Settings.EarnHistoryFilters] = earnHistoryFiltersJson;
            }
            else
            {
                App.Current.Properties.Add(AppConstants.Settings.EarnHistoryFilters, earnHistoryFiltersJson);
            }
            await App.Current.SavePropertiesAsync();
        }

        /// <summary>
        /// Reads the earn-history filter JSON back; empty when the key is absent.
        /// </summary>
        public string RetrieveEarnHistoryFilters()
        {
            string settingsString = string.Empty;
            if (App.Current.Properties.ContainsKey(AppConstants.Settings.EarnHistoryFilters))
            {
                settingsString = App.Current.Properties[AppConstants.Settings.EarnHistoryFilters] as string;
            }
            else
            {
                settingsString = string.Empty;
            }
            return settingsString;
        }
    }
}
