// Stand-in for the Xam.Plugin.Connectivity package (Plugin.Connectivity.CrossConnectivity), written from the program's callers.
using System.Net.NetworkInformation;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static Connectivity Current { get; } = new Connectivity();
    }

    public class Connectivity
    {
        /// <summary>Whether the machine has a network connection up.</summary>
        public bool IsConnected => NetworkInterface.GetIsNetworkAvailable();
    }
}
