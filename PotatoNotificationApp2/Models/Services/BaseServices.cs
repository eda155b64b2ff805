/*
 * Each instance reads the API base URL from Preferences, with a fallback.
 */
namespace PotatoNotificationApp2.Models.Services
{
    public class BaseServices
    {
        public string baseUrl = Xamarin.Essentials.Preferences.Get("BaseUrl", "https://api.croprates.example/api/apimain/");
    }
}
