/*
 * Shows potato market rates for a date inside a WebView, with a second WebView loading a banner
 * page. The constructor's getrate argument picks the start: 1 or 2 loads today's rates at once and
 * hides the date picker layout, and any other value leaves the picker showing. The search button
 * loads rates for the picked date. Each loading path sets backState, which OnBackButtonPressed
 * reads to choose where Back goes. After every navigation, each WebView is resized to its page's
 * scroll height, read through JavaScript.
 */
using System;
using Acr.UserDialogs;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using System.Net.Http;
using Newtonsoft.Json;

using System.Net.Http.Headers;
using PotatoNotificationApp2.CustomControls;
using PotatoNotificationApp2.Views.MainMenu;

namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewPotatoMarket : ContentPage
    {
        /// <summary>
        /// Read from Preferences, defaulting to "Eng", and sent as the selectlanguage query value
        /// in every rate URL.
        /// </summary>
        string Language;
        int backState = 1;
        public NewPotatoMarket(int getrate)
        {
            InitializeComponent();
            UserDialogs.Instance.ShowLoading("Loading Please Wait");           
            GetBannerImages();
            // This must run before ConnectApi or ConnectApiFromNoti, because both build their URL
            // from Language.
            Language = Preferences.Get("Language", "Eng");
            // getrate 1 leaves backState at 0 through ConnectApi, and getrate 2 leaves it at 2
            // through ConnectApiFromNoti. For example, new NewPotatoMarket(0) keeps backState at 1
            // and shows the picker.
            if (getrate == 1)
            {
                stcklayout.IsVisible = false;
                // The date is formatted as a four-digit year, two-digit month and two-digit day,
                // which matches the Date query value that btnSearch_Clicked sends.
                string dt = System.DateTime.Now.ToString("yyyy-MM-dd");
                ConnectApi(dt);
            }
            else if (getrate == 2)
            {
                stcklayout.IsVisible = false;
                string dt = DateTime.Now.ToString("yyyy-MM-dd");
                ConnectApiFromNoti(dt);
            }
            else
            {
                backState = 1;
            }
            if (Language == "bng")
            {
                this.Title = "নতুন আলুর রেট";
            }
            // The connectivity check runs only after the WebView sources are assigned. Both
            // branches close the loading dialog.
            var IsNet = CrossConnectivity.Current.IsConnected;
            if (IsNet == false)
            {
                DisplayAlert("No Internet!!!", "Please Check Your Internet Connection", "ok");
                UserDialogs.Instance.HideLoading();
            }
            else
            {
                UserDialogs.Instance.HideLoading();
            }
            // The platform implementation is resolved through DependencyService, and LockScreen is
            // called on every construction of this page.
            var screenService = DependencyService.Get<IScreenLockService>();
            screenService.LockScreen();
        }
        public async void GetBannerImages()
        {
            bannerImage.Source = "https://portal.example/bannerimages.aspx";
        }
        private async void bannerImage_Navigated(object sender, WebNavigatedEventArgs e)
        {
            try
            {
                // Get the content height via JavaScript
                var heightStr = await bannerImage.EvaluateJavaScriptAsync("document.body.scrollHeight;");
                // EvaluateJavaScriptAsync returns a string. A non-integer result such as "512.5",
                // or null, fails TryParse and leaves the height unchanged.
                if (int.TryParse(heightStr, out int height))
                {
                    bannerImage.HeightRequest = height; // Adjust height dynamically
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error setting WebView height: " + ex.Message);
            }
        }
        private void ConnectApi(string dt)
        {
            backState = 0;
            webView1.Source = "http://api.portal.example/Home/BindNewPotatoMarketRate?Date=" + dt + "&selectlanguage=" + Language;

            UserDialogs.Instance.HideLoading();
        }
        private void ConnectApiFromNoti(string dt)
        {
            backState = 2;
            webView1.Source = "http://api.portal.example/Home/BindNewPotatoMarketRate?Date=" + dt + "&selectlanguage=" + Language;
            UserDialogs.Instance.HideLoading();
        }
        private void btnSearch_Clicked(object sender, EventArgs e)
        {
            webView1.IsVisible = true;
            stcklayout.IsVisible = false;
            var dt = datePicker.Date.ToString("yyyy-MM-dd");
            // With backState at 0, Back returns to the date picker instead of leaving for the
            // menu.
            backState = 0;
            webView1.Source = "http://api.portal.example/Home/BindNewPotatoMarketRate?Date=" + dt + "&selectlanguage=" + Language;
           
        }
        protected override bool OnBackButtonPressed()
        {
            // backState records how the page was opened and picks the back action. 0 means rates
            // are shown for a searched or current date, 1 means the date picker page, and 2 means
            // it was opened from a notification. Cases 1 and 2 replace the whole root with the
            // menu.
            switch (backState)
            {
                // A new NewPotatoMarket(0) is pushed, so the picker shows again, and this page
                // also switches back to its own picker. Returning false lets the platform's
                // default back navigation run too.
                case 0:
                    backState = 1;
                    Navigation.PushAsync(new NewPotatoMarket(0));
                    stcklayout.IsVisible = true;
                    webView1.IsVisible = false;
                    return false;
                case 1:
                    // Returning true here cancels the default back handling, because the root page
                    // has already been replaced.
                    Application.Current.MainPage = new MenuMasterPage();
                    return true;
                case 2:
                    Application.Current.MainPage = new MenuMasterPage();
                    return true;
                default:
                    return true;
            }
        }
        private async void OnWebViewNavigated(object sender, WebNavigatedEventArgs e)
        {
            try
            {
                // Get the content height via JavaScript
                var heightStr = await webView1.EvaluateJavaScriptAsync("document.body.scrollHeight;");
                // The same sizing rule as the banner applies: only an integer height is applied.
                if (int.TryParse(heightStr, out int height))
                {
                    webView1.HeightRequest = height; // Adjust height dynamically
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error setting WebView height: " + ex.Message);
            }
        }
    }
}
