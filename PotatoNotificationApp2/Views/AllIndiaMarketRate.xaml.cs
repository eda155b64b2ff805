/*
 * Shows all-India market rates in a WebView, loaded from a rates endpoint for one date and the
 * saved language. The constructor argument picks the start: 1 or 2 hides the date-picker panel and
 * loads today's rates at once, and any other value leaves the picker showing for a manual search.
 * The constructor, both loaders and the search handler set backState, and the back-button handler
 * reads it to choose between a fresh picker page and the main menu. After each page load, the
 * navigated handlers resize their WebView to fit its content height.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using System.Net.Http;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AllIndiaMarketRate : ContentPage
    {
        /// <summary>
        /// Set only by the date-selected handler, so a search is refused until the user has changed
        /// the picker at least once, even though the URL itself reads datePicker.Date.
        /// </summary>
        public string fromdate;
        string Language;
        /// <summary>
        /// backState records which screen state the back button returns from: 0 after a date search
        /// or today's load, 2 after a notification load, 1 when the date picker is showing.
        /// </summary>
        int backState = 1; 

        // CACHE
        private const string CacheFileName = "banner_images_cache.json";
        private const double RefreshIntervalDays = 1;

        Dictionary<string, ImageSource> imageCache = new Dictionary<string, ImageSource>();
        
        public AllIndiaMarketRate(int getrate)
        {
            InitializeComponent();

            // Falls back to "Eng" when no preference is stored; the value goes into every rate URL
            // as selectlanguage and also picks the page title below.
            Language = Preferences.Get("Language", "Eng");

            // ADD BANNER
            bannerImage.Source = @"https://ratesportal.example/bannerimages.aspx";
            // ADD BANNER

            if (getrate == 1)
            {
                stcklayout.IsVisible = false;
                // Formatted as a zero-padded year-month-day string, the same form the search and
                // the picker handler produce.
                string today = DateTime.Now.ToString("yyyy-MM-dd");
                ConnectApi(today);
            }
            else if (getrate == 2)
            {
                stcklayout.IsVisible = false;
                string today = DateTime.Now.ToString("yyyy-MM-dd");
                ConnectApiForNoti(today);
            }
            else
            {
                backState = 1;
            }

            if (Language == "bng")
            {
                //Page Title
                Title = "অল ইন্ডিয়া বাজার মূল্য";
            }
            else if (Language == "hi")
            {
               

            }
            else
            {
                 
            }


            DependencyService.Get<IScreenLockService>().LockScreen();
        }
     

        private async void bannerImage_Navigated(object sender, WebNavigatedEventArgs e)
        {
            try
            {
                // Executing simple JavaScript code to get the height of the content
                string heightString = await bannerImage.EvaluateJavaScriptAsync("document.body.scrollHeight;");

                // The script result comes back as a string; if it is null or not a whole number,
                // the height is left unchanged rather than throwing.
                if (int.TryParse(heightString, out int height))
                {
                    bannerImage.HeightRequest = height;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error setting WebView height: " + ex.Message);
            }
        }

        void ConnectApi(string dt)
        {

            // The only difference from ConnectApiForNoti is the backState value set here, 0 rather
            // than 2, so back returns to the picker instead of the menu.
            backState = 0;

            webView1.Source = new UrlWebViewSource { Url = "http://api.ratesportal.example/Home/"+ "GetAIndiaMarketRate?Date=" + dt + "&selectlanguage=" + Language };
        }
        void ConnectApiForNoti(string dt)
        {

            backState = 2;

            webView1.Source = new UrlWebViewSource { Url = "http://api.ratesportal.example/Home/"+ "GetAIndiaMarketRate?Date=" + dt + "&selectlanguage=" + Language };
        }
        private void btnSearch_Clicked(object sender, EventArgs e)
        {
            if (fromdate == null)
            {
                // The alert is not awaited; the return alone stops the search.
                DisplayAlert("Alert", "Please select date", "Ok");
                return;
            }
            stcklayout.IsVisible = false;
            webView1.IsVisible = true;
            var dt = datePicker.Date.ToString("yyyy-MM-dd");
            backState = 0;
            webView1.Source = new UrlWebViewSource { Url = "http://api.ratesportal.example/Home/"+ "GetAIndiaMarketRate?Date=" + dt + "&selectlanguage=" + Language };
        }

        protected override bool OnBackButtonPressed()
        {
            // A new page in picker mode is pushed, and returning false lets the platform's default
            // back handling run as well.
            if (backState == 0)
            {
                backState = 1;
                Navigation.PushAsync(new AllIndiaMarketRate(0));
                stcklayout.IsVisible = true;
                webView1.IsVisible = false;
                return false;
            }
            else if (backState == 1 || backState == 2)
            {
                // Replacing MainPage discards the current navigation stack; returning true
                // consumes the back press.
                Application.Current.MainPage = new MainMenu.MenuMasterPage();
                return true;
            }
            else
            {
                return true;
            }
        }

        private void datePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            fromdate = datePicker.Date.ToString("yyyy-MM-dd");
        }

        private async void OnWebViewNavigated(object sender, WebNavigatedEventArgs e)
        {
            try
            {
                // Executing simple JavaScript code to get the height of the content
                string heightString = await webView1.EvaluateJavaScriptAsync("document.body.scrollHeight;");

                if (int.TryParse(heightString, out int height))
                {
                    // Sizes the rates view to the content's scroll height, as is done for the
                    // banner.
                    webView1.HeightRequest = height;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error setting WebView height: " + ex.Message);
            }
        }
    }
}
