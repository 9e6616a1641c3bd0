// Stand-in for Plugin.Connectivity (Xam.Plugin.Connectivity): the phone is connected.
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
        public static IConnectivity Current { get; } = new ConnectivityImplementation();
    }

    class ConnectivityImplementation : IConnectivity
    {
        /// <summary>
        /// Always true; the real plugin checks the network.
        /// </summary>
        public bool IsConnected => true;
    }
}
