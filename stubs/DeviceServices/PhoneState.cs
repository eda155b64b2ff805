// Stand-in glue, no real package: the state of the phone stand-in (stubs/Phone) that the device
// stand-ins in this folder read, and the line they print for each device action.
using System;
using Xamarin.Essentials;

namespace DeviceServices
{
    public static class PhoneState
    {
        /// <summary>The phone's data folder: preferences, device id, app data.</summary>
        public static string DataFolder { get; set; } = ".";

        public static bool IsConnected { get; set; } = true;

        public static string DeviceId { get; set; } = "";

        /// <summary>The last known location; null when the phone has none.</summary>
        public static Location Location { get; set; } = new Location(22.57, 88.36);

        public static bool PermissionGranted { get; set; } = true;

        /// <summary>The text of the loading overlay while it is shown, else null.</summary>
        public static string Loading { get; set; }

        /// <summary>Prints a device action such as "[browser] url".</summary>
        public static Action<string> Print { get; set; } = Console.WriteLine;
    }
}
