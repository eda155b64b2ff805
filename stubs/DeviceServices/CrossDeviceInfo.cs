// Stand-in for Plugin.DeviceInfo (not served by NuGet here): the phone's device id.
using DeviceServices;

namespace Plugin.DeviceInfo
{
    public class CrossDeviceInfo
    {
        public static CrossDeviceInfo Current { get; } = new CrossDeviceInfo();

        public string Id => PhoneState.DeviceId;
    }
}
