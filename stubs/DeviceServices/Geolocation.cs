// Stand-in for Xamarin.Essentials.Geolocation and Location: the phone's last known location.
using System.Threading.Tasks;
using DeviceServices;

namespace Xamarin.Essentials
{
    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    public static class Geolocation
    {
        /// <summary>
        /// Returns the stored location without checking any permission.
        /// </summary>
        public static Task<Location> GetLastKnownLocationAsync() => Task.FromResult(PhoneState.Location);
    }
}
