/*
 * Shows bond prices for a chosen date in a web view, with a banner web view above it. Built with
 * getrate 1, it hides the picker layout and loads today's prices at once; with any other value it
 * waits for the user to pick a date and search. The backState field links ConnectApi, the search
 * button and the back button: 0 means today's prices were auto-loaded, 1 means a picked date or
 * the picker page is showing. Both navigation handlers resize their web view to the page's
 * scrollHeight measured through JavaScript.
 */
using Newtonsoft.Json;
using PotatoNotificationApp2.CustomControls;
using PotatoNotificationApp2.Views;
using PotatoNotificationApp2.Views.MainMenu;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WebView = Xamarin.Forms.WebView;

namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WbBondPrice : ContentPage
    {
        /// <summary>
        /// Read once in the constructor from the "Language" preference, defaulting to "Eng"; it is
        /// sent with every bond price request.
        /// </summary>
        private string Language;
        int backState = 1;
        /// <summary>
        /// Stays null until a date is picked, so the search button can reject a search made before
        /// any selection.
        /// </summary>
        public string fromdate;
        public WbBondPrice(int getrate)
        {
            InitializeComponent();

            bannerImage.Source = "https://www.marketrates.example/bannerimages.aspx";
            Language = Xamarin.Essentials.Preferences.Get("Language", "Eng");
            // Only getrate 1 loads data here; other values leave the picker visible and the web
            // view empty.
            if (getrate == 1)
            {
                stcklayout.IsVisible = false;
                string date = DateTime.Now.ToString("yyyy-MM-dd");
                ConnectApi(date);
            }
            else
            {
                backState = 1;
            }

            // Only "bng" changes the title; any other language keeps the title set elsewhere.
            if (Language == "bng")
            {
                this.Title = "W.B বন্ডের দাম";
            }
            DependencyService.Get<IScreenLockService>().LockScreen();
        }

        private void ConnectApi(string dt)
        {
            // Marks the auto-loaded state, so the next back press opens a fresh picker page
            // instead of leaving for the menu.
            backState = 0;
            webView1.Source = "http://api.marketrates.example/Home/bondprice?Date=" + dt + "&selectlanguage=" + Language;
        }

        private void btnSearch_Clicked(object sender, EventArgs e)
        {
            if (fromdate == null)
            {
                // The alert is not awaited, so the method returns while the alert is still
                // showing.
                this.DisplayAlert("Alert", "Please select date", "Ok");
                return;
            }
            else
            {
                stcklayout.IsVisible = false;
                webView1.IsVisible = true;

                // Reads the picker directly rather than fromdate; both use the same zero-padded
                // year-month-day format.
                string date = datePicker.Date.ToString("yyyy-MM-dd");
                backState = 1;
                webView1.Source = "http://api.marketrates.example/Home/bondprice?Date=" + date + "&selectlanguage=" + Language;
            }
        }

        private async void bannerImage_Navigated(object sender, WebNavigatedEventArgs e)
        {
            try
            {
                string heightstring = await bannerImage.EvaluateJavaScriptAsync("document.body.scrollHeight;");
                int height;
                // If the script result is null or not an integer, the banner keeps its current
                // height.
                if (int.TryParse(heightstring, out height))
                {
                    bannerImage.HeightRequest = height;
                }
            }
            catch (Exception ex)
            {
                // Handle any exceptions
                Console.WriteLine("Error setting WebView height: " + ex.Message);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false for backState 0 lets the default back handling run after the new
            // picker page is pushed; returning true for backState 1 suppresses it once the main
            // page has been replaced.
            if (backState == 0)
            {
                // Set before pushing, so a later back press on this page goes to the menu rather
                // than pushing again.
                backState = 1;
                this.Navigation.PushAsync(new WbBondPrice(0));
                stcklayout.IsVisible = true;
                webView1.IsVisible = false;
                return false;
            }
            else if (backState == 1)
            {
                // Replaces the whole navigation root, which drops any pages pushed earlier.
                Application.Current.MainPage = new Views.MainMenu.MenuMasterPage();
                return true;
            }
            else
            {
                return true;
            }
        }

        private void datePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            // Any date selection, even of the default date, makes fromdate non-null and allows a
            // search.
            fromdate = datePicker.Date.ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// On navigation completed, get the content height and update the WebView height
        /// </summary>
        private async void OnWebViewNavigated(object sender, WebNavigatedEventArgs e)
        {
            try
            {
                // Get the content height via JS
                string heightstring = await webView1.EvaluateJavaScriptAsync("document.body.scrollHeight;");
                int height;
                // Set the WebView height
                if (int.TryParse(heightstring, out height))
                {
                    webView1.HeightRequest = height;
                }
            }
            catch (Exception ex)
            {
                // Handle any exceptions
                Console.WriteLine("Error setting WebView height: " + ex.Message);
            }
        }
    }
}
