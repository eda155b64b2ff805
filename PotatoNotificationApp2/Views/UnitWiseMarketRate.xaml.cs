/*
 * Shows unit-wise market rates for a date by pointing webView1 at a report URL built from that
 * date and the stored language. The constructor argument picks the path: 1 loads today's report, 2
 * does the same but marks it as opened from a notification, and any other value leaves the date
 * picker up so the Search button can load the chosen date. Each path sets backState, which decides
 * what the back button does. After each page loads, navigation handlers resize the report and
 * banner web views to the height of their documents.
 */
using Acr.UserDialogs;
using PotatoNotificationApp2.Views.MainMenu;
using System;
using System.Collections.Generic;
using System.Net.Http;
using Xamarin;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UnitWiseMarketRate : ContentPage
    {
        /// <summary>
        /// Stays null until the picker raises DateSelected, and btnSearch_Clicked only checks that
        /// it is set; the query itself reads datePicker.Date again.
        /// </summary>
        public string fromdate;
        string Language;
        int backState = 1;
        public UnitWiseMarketRate(int getrate)
        {
            InitializeComponent();
            UserDialogs.Instance.ShowLoading("Loading Please Wait");
            bannerImage.Source = "https://portal.example/bannerimages.aspx";
            // Falls back to "Eng" when nothing is stored; the value goes into the report query
            // string, and only "bng" changes the page title.
            Language = Preferences.Get("Language", "Eng");
            if (getrate==1)
            {
                stcklayout.IsVisible = false;
                var Date1 = System.DateTime.Now.ToString("yyyy-MM-dd");
                ConnectApi(Date1);
            }
            else if (getrate == 2)
            {
                stcklayout.IsVisible = false;
                var Date1 = System.DateTime.Now.ToString("yyyy-MM-dd");
                ConnectApiFromNoti(Date1);
            }
            else
            {
                backState = 1;
            }
            if (Language == "bng")
            {
                this.Title = "ইউনিট ওয়াইজ বাজার মূল্য";
            }
            UserDialogs.Instance.HideLoading();
            DependencyService.Get<IScreenLockService>().LockScreen();
        }
        private void btnSearch_Clicked(object sender, EventArgs e)
        {
            if (fromdate == null)
            {
                this.DisplayAlert("Alert", "Please select date", "Ok");
            }
            else
            {
                stcklayout.IsVisible = false;
                webView1.IsVisible = true;
                var dt = datePicker.Date.ToString("yyyy-MM-dd");
                // Marks the report as opened from the picker, so back returns to the picker
                // instead of the main menu.
                backState = 0;
                webView1.Source = "http://api.portal.example/Home/GetUnitWiseMarketRate?Date=" + dt + "&selectlanguage=" + Language;
            }
        }
        private void ConnectApi(string dt)
        {
            UserDialogs.Instance.ShowLoading("Loading Please Wait");
            // Setting 0, as a search does, means back from today's report opens the picker page
            // instead of leaving to the menu.
            backState = 0;
            webView1.IsVisible = true;
            webView1.Source = "http://api.portal.example/Home/GetUnitWiseMarketRate?Date=" + dt + "&selectlanguage=" + Language;
            // The loading dialog closes as soon as Source is assigned, without waiting for the
            // page to finish loading.
            UserDialogs.Instance.HideLoading();
        }
        private void ConnectApiFromNoti(string dt)
        {
            UserDialogs.Instance.ShowLoading("Loading Please Wait");
            // Unlike ConnectApi, this sets backState to 2, so back goes to the main menu, and it
            // leaves webView1 visibility as declared.
            backState = 2;
            webView1.Source = "http://api.portal.example/Home/GetUnitWiseMarketRate?Date=" + dt + "&selectlanguage=" + Language;
            UserDialogs.Instance.HideLoading();
        }
        private void datePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            fromdate = datePicker.Date.ToString("yyyy-MM-dd");
        }
        async void OnWebViewNavigated(object sender, WebNavigatedEventArgs e)
        {
            try
            {
                // Asks the loaded page for its full body height; if the result does not parse as
                // an integer, the view keeps its current height.
                var heightString = await webView1.EvaluateJavaScriptAsync("document.body.scrollHeight;");
                if (int.TryParse(heightString, out int height))
                {
                    webView1.HeightRequest = height;  // Adjust height dynamically
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged, so the view keeps its previous height.
                Console.WriteLine("Error setting WebView height: " + ex.Message);
            }
        }
        async void bannerImage_Navigated(object sender, WebNavigatedEventArgs e)
        {
            try
            {
                // Same sizing as OnWebViewNavigated, applied to the banner view so it fits its
                // page.
                var heightString = await bannerImage.EvaluateJavaScriptAsync("document.body.scrollHeight;");
                if (int.TryParse(heightString, out int height))
                {
                    bannerImage.HeightRequest = height;  // Dynamically adjust the height
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error setting WebView height: " + ex.Message);
            }
        }
        const string CacheFileName = "banner_images_cache.json";
        const double RefreshIntervalDays = 1;
        Dictionary<string, ImageSource> imageCache = new Dictionary<string, ImageSource>();
        /// <summary>
        /// backState tracks which screen is showing: 0 means a report was opened from this page, 1
        /// means the date picker is shown, 2 means the report was opened from a notification. 1 and
        /// 2 both return to the main menu.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // For a report opened from the picker, this pushes a fresh page built with 0, so its
            // backState stays 1 and the picker shows, and resets this page's views; returning
            // false also lets the default back handling run.
            if (backState == 0)
            {
                backState = 1;
                this.Navigation.PushAsync(new UnitWiseMarketRate(0));
                stcklayout.IsVisible = true;
                webView1.IsVisible =false;
                return false;
            }
            else if (backState == 1 || backState == 2)
            {
                // Replacing MainPage swaps out the whole current page stack for the menu;
                // returning true stops the default back handling.
                App.Current.MainPage = new MenuMasterPage();
                return true;
            }
            else
            {
                // Any other backState value consumes the press and does nothing.
                return true;
            }
        }
    }
}
