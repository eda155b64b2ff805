/*
 * Shows today's West Bengal rates as two web views: a banner page and a rate page whose URL
 * carries the user's stored language code. The constructor reads the language, loads the rate
 * page, sets a Bengali title when the code is "bng", and locks the screen through a platform
 * service. After each web view finishes loading, its handler reads the page's scroll height
 * through JavaScript and sizes the view to match. Pressing back swaps in the menu page.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WestBengalTodayRate : ContentPage
    {
        string Language;

        Dictionary<string, ImageSource> imageCache = new Dictionary<string, ImageSource>();
        private const string CacheFileName = "banner_images_cache.json";
        private const double RefreshIntervalDays = 1.0;
        
        public WestBengalTodayRate()
        {
            InitializeComponent();
            UserDialogs.Instance.ShowLoading("Loading Please Wait");

            bannerImage.Source = "https://rates-portal.example/bannerimages.aspx";
            // This must run before ConnectApi, because the rate URL is built from Language; with
            // no stored preference it is "Eng".
            Language = Preferences.Get("Language", "Eng");
            ConnectApi();
            switch (Language)
            {
                case "bng":
                    this.Title = "W.B আজকের দাম";
                    break;
                case "hi":
                    break;
            }
            UserDialogs.Instance.HideLoading();
            // The lock is done by whichever platform implementation of IScreenLockService is
            // registered with DependencyService.
            DependencyService.Get<IScreenLockService>().LockScreen();
        }
        private void ConnectApi()
        {
            UserDialogs.Instance.ShowLoading("Loading Please Wait");
            // The stored code goes into the selectlanguage query, so "bng" gives
            // selectlanguage=bng.
            webView1.Source = $"http://api.rates-portal.example/home/GetHTMLMessageToday?deviceId=DeviceId&selectlanguage={Language}";
            webView1.VerticalOptions = LayoutOptions.FillAndExpand;
            webView1.HorizontalOptions = LayoutOptions.FillAndExpand;
            UserDialogs.Instance.HideLoading();
        }

        /// <summary>
        /// After the banner loads, document.body.scrollHeight is read and used as HeightRequest. A
        /// result that does not parse as an integer leaves the height unchanged, and the catch
        /// keeps errors from escaping this async void handler.
        /// </summary>
        private async void bannerImage_Navigated(object sender, WebNavigatedEventArgs e)
        {
            try
            {
                // Evaluate the JavaScript to get the content height
                var heightString = await bannerImage.EvaluateJavaScriptAsync("document.body.scrollHeight;");

                // Parse the height string into an integer
                if (int.TryParse(heightString, out int contentHeight))
                {
                    // Set the HeightRequest property of the WebView
                    bannerImage.HeightRequest = contentHeight;
                }
            }
            catch (Exception ex)
            {
                // Handle any errors or exceptions
                Console.WriteLine("Error setting WebView height: " + ex.Message);
            }
        }

        /// <summary>
        /// This replaces the app's MainPage with a new menu page instead of popping, and returning
        /// true cancels the default back action.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Application.Current.MainPage = new MainMenu.MenuMasterPage();
            return true; // Prevent default behavior
        }

        /// <summary>
        /// This does the same height fitting as the banner handler, but for the rate web view.
        /// </summary>
        private async void OnWebViewNavigated(object sender, WebNavigatedEventArgs e)
        {
            try
            {
                // Evaluate the JavaScript to get the content height
                var heightString = await webView1.EvaluateJavaScriptAsync("document.body.scrollHeight;");

                // Parse the height string into an integer
                if (int.TryParse(heightString, out int contentHeight))
                {
                    // Set the HeightRequest property of the WebView
                    webView1.HeightRequest = contentHeight;
                }
            }
            catch (Exception ex)
            {
                // Handle any errors or exceptions
                Console.WriteLine("Error setting WebView height: " + ex.Message);
            }
        }
    }
}
