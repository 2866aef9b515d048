// Stand-in for the Xam.Plugin.LatestVersion package (Plugin.LatestVersion.CrossLatestVersion), written from the program's callers.
// The store's latest version is the phone setting PHONE_STORE_VERSION (an environment variable), by default the installed version.
using System;
using System.Threading.Tasks;
using Plugin.LatestVersion.Abstractions;

namespace Plugin.LatestVersion.Abstractions
{
    public interface ILatestVersion
    {
        Task<bool> IsUsingLatestVersion();
        Task OpenAppInStore();
    }
}

namespace Plugin.LatestVersion
{
    public static class CrossLatestVersion
    {
        public static ILatestVersion Current { get; } = new LatestVersionImplementation();
    }

    /// <summary>This machine has no app store: the installed version (the running app's assembly) is compared with PHONE_STORE_VERSION.</summary>
    class LatestVersionImplementation : ILatestVersion
    {
        public Task<bool> IsUsingLatestVersion()
        {
            string store = Environment.GetEnvironmentVariable("PHONE_STORE_VERSION");
            Version installed = Xamarin.Forms.Application.Current.GetType().Assembly.GetName().Version;
            return Task.FromResult(string.IsNullOrEmpty(store) || Version.Parse(store) <= installed);
        }

        public Task OpenAppInStore()
        {
            Console.WriteLine("[store] the app store would open at this app's page");
            return Task.CompletedTask;
        }
    }
}
