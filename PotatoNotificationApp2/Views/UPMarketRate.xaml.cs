/*
 * Shows a WebView of U.P potato rates for one date. The rates load at once for today's date, or
 * after the user picks a date and presses search. The shared backState field records how the page
 * was reached and decides what the back button does: 0 means a rate view reached from the date
 * form, 1 the date form, 2 a view opened in notification mode. Both WebViews resize to their
 * content height after each navigation.
 */
using Plugin.FirebasePushNotification;
using System;
using PotatoNotificationApp2.Views.MainMenu;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UPMarketRate : ContentPage
    {
        string Language;
        int backState = 1;
        public string fromdate;
        /// <summary>
        /// getrate 1 loads today's rates and 2 does the same in notification mode; any other value
        /// leaves the XAML layout as it is, with backState 1.
        /// </summary>
        public UPMarketRate(int getrate)
        {

            InitializeComponent();

            bannerImage.Source = "https://croprates.example/bannerimages.aspx";
            Language = Preferences.Get("Language", "Eng");
            if (getrate == 1)
            {
                stcklayout.IsVisible = false;
                // The yyyy-MM-dd format is the one the rate URL's date parameter receives.
                string currentdate = DateTime.Now.ToString("yyyy-MM-dd"); ;
                ConnectApi(currentdate);
            }
            else if (getrate == 2)
            {
                stcklayout.IsVisible = false;
                string currentdate = DateTime.Now.ToString("yyyy-MM-dd"); ;
                ConnectApiForNoti(currentdate);
            }
            else
            {
                backState = 1;
            }
            // Only "bng" changes the title; any other stored language, including the "Eng"
            // default, keeps the XAML title.
            if (Language == "bng")
            {
                Title = "U.P বাজার দর";
            }
            DependencyService.Get<IScreenLockService>().LockScreen();
        }
        private void btnSearch_Clicked(object sender, EventArgs e)
        {
            // fromdate stays null until DateSelected fires, so searching before picking a date
            // only shows the alert.
            if (fromdate == null)
            {
                DisplayAlert("Alert", "Please select date", "Ok");
                return;
            }
            // Enable the WebView when the button is clicked
            webView1.IsVisible = true;
            stcklayout.IsVisible = false;
            string currentdate = datePicker.Date.ToString("yyyy-MM-dd");
            // backState 0 makes the next back press return to the date form instead of leaving the
            // page.
            backState = 0;
            webView1.Source = "http://api.croprates.example/Home/GetUpPotatoRate?date=" + currentdate + "&PotatoTypeId=0&selectlanguage=" + Language;
        }
        private async void bannerImage_Navigated(object sender, WebNavigatedEventArgs e)
        {
            try
            {
                var height = await bannerImage.EvaluateJavaScriptAsync("document.body.scrollHeight;");
                // The script result arrives as a string; if it does not parse as an integer, the
                // height stays as it was.
                if (int.TryParse(height, out var parsedHeight))
                {
                    bannerImage.HeightRequest = parsedHeight;
                }
            }
            catch (Exception ex)
            {
                // handle error
                System.Console.WriteLine("Error setting WebView height: " + ex.Message);
            }
        }
        private void ConnectApi(string dt)
        {
            backState = 0;
            webView1.Source = "http://api.croprates.example/Home/GetUpPotatoRate?date=" + dt + "&PotatoTypeId=0&selectlanguage=" + Language;
        }
        private void ConnectApiForNoti(string dt)
        {
            backState = 2;
            webView1.Source = "http://api.croprates.example/Home/GetUpPotatoRate?date=" + dt + "&PotatoTypeId=0&selectlanguage=" + Language;
        }
        /// <summary>
        /// Returning false lets the platform go on with its own back handling after the push;
        /// returning true consumes the press.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // For example, getrate 1 sets backState 0 in ConnectApi, so back pushes a fresh
            // date-form page (getrate 0, backState 1), and back from there replaces MainPage with
            // the menu.
            if (backState == 0)
            {
                backState = 1;
                Navigation.PushAsync(new UPMarketRate(0));
                stcklayout.IsVisible = true;
                webView1.IsVisible = false;
                return false;
            }
            else if (backState == 1 || backState == 2)
            {
                Application.Current.MainPage = new MenuMasterPage();
                return true;
            }
            return true;
        }
        private void datePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
             // btnSearch_Clicked checks this only for null and builds its URL from
             // datePicker.Date.
             fromdate = datePicker.Date.ToString("yyyy-MM-dd");
        }
        private async void OnWebViewNavigated(object sender, WebNavigatedEventArgs e)
        {
            try
            {
                var height = await webView1.EvaluateJavaScriptAsync("document.body.scrollHeight;");
                if (int.TryParse(height, out var parsedHeight))
                {
                    webView1.HeightRequest = parsedHeight;
                }
            }
            catch (Exception ex)
            {
                // handle error
                System.Console.WriteLine("Error setting WebView height: " + ex.Message);
            }
        }
    }
}
