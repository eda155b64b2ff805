// Stand-in for Plugin.Connectivity (not served by NuGet here): the phone's network switch.
using DeviceServices;

namespace Plugin.Connectivity
{
    public class CrossConnectivity
    {
        public static CrossConnectivity Current { get; } = new CrossConnectivity();

        public bool IsConnected => PhoneState.IsConnected;
    }
}
