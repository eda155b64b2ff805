/*
 * Shows a weather web page for the device's location, but only after a disclosure page and a
 * location permission request. The constructor opens a modal disclosure page, then listens for its
 * agreed or rejected message. Agreeing leads to the system permission request. If permission is
 * granted, the page reads the last known location and points the web view at a weather URL built
 * from the coordinates. A rejection, a denied permission or a missing location hides the web view
 * and shows guidance text in the label instead.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Weather : ContentPage
    {
        public Weather()
        {
            InitializeComponent();
            // Runs without being awaited, so the constructor returns before the disclosure page is
            // even shown.
            ShowProminentDisclosure();
        }

        private async void ShowProminentDisclosure()
        {
            var prominentDisclosurePage = new ProminentDisclosurePage();
            await Navigation.PushModalAsync(prominentDisclosurePage);

            // Each handler removes its own subscription before acting, so a repeated message of
            // that kind runs it only once.
            MessagingCenter.Subscribe<ProminentDisclosurePage>(this, "PermissionAgreed", async (sender) =>
            {
                MessagingCenter.Unsubscribe<ProminentDisclosurePage>(this, "PermissionAgreed");
                await RequestLocationPermission();
            });

            MessagingCenter.Subscribe<ProminentDisclosurePage>(this, "PermissionRejected", (sender) =>
            {
                MessagingCenter.Unsubscribe<ProminentDisclosurePage>(this, "PermissionRejected");
                lblText.Text = "Location permission is required to show weather information. Please enable it from settings.";
                webView1.IsVisible = false;
            });
        }

        private async Task RequestLocationPermission()
        {
            // Asks for foreground-only access, and any result other than Granted, such as Denied
            // or Restricted, takes the else branch.
            var status = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
            if (status == PermissionStatus.Granted)
            {
                GeoLocation();
            }
            else
            {
                lblText.Text = "Please turn on the location option from your app info and restart the app.";
                webView1.IsVisible = false;
            }
        }

        // Fetch location and load weather
        public async void GeoLocation()
        {
            try
            {
                // Uses the cached location rather than a fresh reading, so it can be null when the
                // device has no stored location, which the else branch handles.
                var Location = await Geolocation.GetLastKnownLocationAsync();

                if (Location != null)
                {
                    lblText.IsVisible = false;
                    // Invariant culture keeps a decimal point, so the value becomes "52.37" rather
                    // than "52,37" under a comma-decimal locale and the query string reads the
                    // same everywhere.
                    string lat = Location.Latitude.ToString(CultureInfo.InvariantCulture);
                    string lon = Location.Longitude.ToString(CultureInfo.InvariantCulture);

                    webView1.Source = $"https://weather-portal.example/weather.aspx?latitude={lat}&longitude={lon}";
                }
                else
                {
                    lblText.Text = "Please turn on the location option from settings and the restart the app";
                    webView1.IsVisible = false;
                }
            }
            catch (FeatureNotSupportedException) { }
            catch (FeatureNotEnabledException) { }
            catch (PermissionException) { }
            catch (Exception) { }
        }

        /// <summary>
        /// Repeats the permission request and the outcome handling of RequestLocationPermission,
        /// but is public, so code outside the page can call it.
        /// </summary>
        public async void OpenSettings()
        {
            var status = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
            if (status == PermissionStatus.Granted)
            {
                GeoLocation();
            }
            else
            {
                lblText.Text = "Please turn on the location option from your app info and the restart the app";
                webView1.IsVisible = false;
            }
        }

        private async Task OpenLocationSettings()
        {
            try
            {
                // "app-settings:" is the scheme iOS uses to open this app's settings page, and a
                // failure here is only written to the console.
                await Launcher.OpenAsync(new Uri("app-settings:"));
            }
            catch (Exception ex)
            {
                Console.WriteLine("Unable to open settings: " + ex);
            }
        }
    }
}
