/*
 * Holds process-wide static state that every screen can read. This covers the bearer tokens, the
 * login flag, record counts to fetch, the current instance and user, filter preferences, claim
 * statuses, hub page data and one cookie container. The Set methods parse JSON strings into typed
 * objects, so the matching properties are only filled after the Set method has been called.
 */
using System.Collections.Generic;
using FendaRex.Elnovia.Models;
using Newtonsoft.Json;

namespace FendaRex.Elnovia.DataLayer
{
    // Parent entity for sharing common data across types.
    public class Data
    {
        public static string platformBearerToken = string.Empty;

        // The logged in user bearer token, stores common across all screens.
        public static string userBearerToken = string.Empty;

        public static BearerTokenResponse bearerToken = null;

        public static bool isUserLoggedIn = false;

        public static int invoiceClaimRecordsToFetch = 10;

        public static int couponRecordsToFetch = 25;

        public static string Username { get; set; }

        /// <summary>
        /// Private setters mean InstanceInfo and UserInfo change only through SetInstanceInfo and
        /// SetUserInfo.
        /// </summary>
        public static Instance InstanceInfo { get; private set; }

        public static User UserInfo { get; private set; }

        public static ClaimFormFilterSettings ClaimFormFilterPrefs { get; set; }

        public static MyAwardsFilterSettings MyAwardsFilterPrefs { get; set; }

        public static EarnHistoryFilterSettings EarnHistoryFilterPrefs { get; set; }

        public static List<ClaimStatus> ClaimStatuses { get; set; }

        public static HubPageData HubPageData;

        /// <summary>
        /// A single CookieContainer lives for the whole process, so any cookie stored in it is
        /// visible to every code path that uses Data.CookieJar.
        /// </summary>
        public static System.Net.CookieContainer CookieJar = new System.Net.CookieContainer();

        /// <summary>
        /// Blank or whitespace input, or JSON that Json.NET rejects with a JsonException, leaves
        /// InstanceInfo null. Other exception types propagate to the caller.
        /// </summary>
        public static void SetInstanceInfo(string instanceInfoJson)
        {
            if (!string.IsNullOrWhiteSpace(instanceInfoJson))
            {
                try
                {
                    InstanceInfo = JsonConvert.DeserializeObject<Instance>(instanceInfoJson);
                }
                catch (JsonException)
                {
                    InstanceInfo = null;
                }
            }
            else
            {
                InstanceInfo = null;
            }
        }

        /// <summary>
        /// Same rules as SetInstanceInfo: a blank or failed parse clears UserInfo to null rather
        /// than keeping the previous user.
        /// </summary>
        public static void SetUserInfo(string userInfoJson)
        {
            if (!string.IsNullOrWhiteSpace(userInfoJson))
            {
                try
                {
                    UserInfo = JsonConvert.DeserializeObject<User>(userInfoJson);
                }
                catch (JsonException)
                {
                    UserInfo = null;
                }
            }
            else
            {
                UserInfo = null;
            }
        }

        /// <summary>
        /// Unlike the instance and user setters, blank or malformed input yields a new default
        /// ClaimFormFilterSettings instead of null, discarding the filters held before.
        /// </summary>
        public static void SetClaimFormFilters(string claimFormFiltersJson)
        {
            if (!string.IsNullOrWhiteSpace(claimFormFiltersJson))
            {
                try
                {
                    ClaimFormFilterPrefs = JsonConvert.DeserializeObject<ClaimFormFilterSettings>(claimFormFiltersJson);
                }
                catch (JsonException)
                {
                    ClaimFormFilterPrefs = new ClaimFormFilterSettings();
                }
            }
            else
            {
                ClaimFormFilterPrefs = new ClaimFormFilterSettings();
            }
        }

        /// <summary>
        /// Follows the same default-on-failure rule as SetClaimFormFilters.
        /// </summary>
        public static void SetMyAwardsFilters(string myAwardsFiltersJson)
        {
            if (!string.IsNullOrWhiteSpace(myAwardsFiltersJson))
            {
                try
                {
                    MyAwardsFilterPrefs = JsonConvert.DeserializeObject<MyAwardsFilterSettings>(myAwardsFiltersJson);
                }
                catch (JsonException)
                {
                    MyAwardsFilterPrefs = new MyAwardsFilterSettings();
                }
            }
            else
            {
                MyAwardsFilterPrefs = new MyAwardsFilterSettings();
            }
        }
    }
}
