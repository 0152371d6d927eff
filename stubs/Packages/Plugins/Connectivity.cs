// Stand-in for the Xam.Plugin.Connectivity package (not served here): whether the device is online.
// Connected unless MELBETOR_OFFLINE is "1" (read on each access); CrossConnectivity.Offline overrides it.
using System;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new EnvironmentConnectivity();

        /// <summary>When set, true means offline and false online, whatever MELBETOR_OFFLINE says. For tests.</summary>
        public static bool? Offline { get; set; }

        sealed class EnvironmentConnectivity : IConnectivity
        {
            public bool IsConnected =>
                !(Offline ?? Environment.GetEnvironmentVariable("MELBETOR_OFFLINE") == "1");
        }
    }
}
