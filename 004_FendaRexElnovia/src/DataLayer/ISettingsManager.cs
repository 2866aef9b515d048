/*
 * Declares paired save and read calls for five settings, each passed as a JSON string. Saves are
 * asynchronous and return a Task, while reads return the stored string directly.
 */
using System.Threading.Tasks;

namespace FendaRex.Elnovia.DataLayer
{
    public interface ISettingsManager
    {
        Task SaveInstanceInfoAsync(string instanceInfoJson);
        string RetrieveInstanceInfo();

        Task SaveUserInfoAsync(string userInfoJson);
        string RetrieveUserInfo();

        Task SaveClaimFormFiltersAsync(string claimFormFiltersJson);
        string RetrieveClaimFormFilters();

        Task SaveMyAwardsFiltersAsync(string myAwardsFiltersJson);
        string RetrieveMyAwardsFilters();

        Task SaveEarnHistoryFiltersAsync(string myAwardsFiltersJson);
        string RetrieveEarnHistoryFilters();

    }
}
