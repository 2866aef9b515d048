// Stand-in for the Xam.Plugin.LatestVersion package (Plugin.LatestVersion.CrossLatestVersion), written from the program's callers.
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

    /// <summary>This machine has no app store: the installed build is the latest there is.</summary>
    class LatestVersionImplementation : ILatestVersion
    {
        public Task<bool> IsUsingLatestVersion()
        {
            return Task.FromResult(true);
        }

        public Task OpenAppInStore()
        {
            Console.WriteLine("[store] the app store would open at this app's page");
            return Task.CompletedTask;
        }
    }
}
