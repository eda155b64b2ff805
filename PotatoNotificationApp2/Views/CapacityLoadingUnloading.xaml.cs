using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PotatoNotificationApp2.Views;
using Xamarin.Essentials;
using Plugin.Connectivity;
using PotatoNotificationApp2.Views.MainMenu;

namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CapacityLoadingUnloading : ContentPage
    {
        string Language;
        int backState = 1, monthid;
        int preMonth;
        string currentMonth, currentYear, yearid;
        /// <summary>
        /// getrate 1 opens the current season's report directly and hides the year picker; any
        /// other value shows the picker and waits for a search.
        /// </summary>
        public CapacityLoadingUnloading(int getrate)
        {
            InitializeComponent();
            processbar.IsRunning = true;
            processbar.IsVisible = true;
            
                bannerImage.Source = "https://cropportal.example/bannerimages.aspx";
           
            Language = Preferences.Get("Language", "Eng");
            currentMonth = DateTime.Now.Month.ToString();
            currentYear= DateTime.Now.Year.ToString();
            // In January the previous month is December of last year, so both month and year roll
            // back; for example a date in January 2024 gives preMonth 12 and year 2023.
            if (Convert.ToInt32(currentMonth) == 1)
            {
                preMonth = 12;
                currentYear = Convert.ToString(Convert.ToInt32(currentYear) - 1);
            }
            else
            {
                preMonth = Convert.ToInt32(currentMonth) - 1;
            }
            if (getrate == 1)
            {
                framebox.IsVisible = false;              
                    // Only the year reaches the report URL; the month is passed in but not used
                    // when building it.
                    ConnectApi(Convert.ToString(preMonth), currentYear);
            }
            else
             {
                backState = 1;
            }

            if (Language == "bng")
            {
                Title = "ক্ষমতা/লোড ইউনিট অনুযায়ী";
            }
            // The screen is locked for every way this page is opened, with or without a direct
            // report.
            DependencyService.Get<IScreenLockService>().LockScreen();

        }



        private async void bannerImage_Navigated(object sender, WebNavigatedEventArgs e)
        {
            try
            {
                // Get the content height of the WebView after it has loaded
                string heightString = await bannerImage.EvaluateJavaScriptAsync("document.body.scrollHeight;");

                // Check if the height string can be parsed to an integer
                if (int.TryParse(heightString, out int webViewHeight))
                {
                    // Set the height of the WebView to match the content
                    bannerImage.HeightRequest = webViewHeight;
                }
            }
            catch (Exception ex)
            {
                // Handle any exceptions that may occur during the JavaScript execution
                Console.WriteLine("Error setting WebView height: " + ex.Message);
            }
        }
        private void btnSearch_Clicked(object sender, EventArgs e)
        {
            if (CrossConnectivity.Current.IsConnected == true)
            {

                // yearid is null until a real year is picked, so the search stops here with an
                // alert.
                if (yearid ==null)
                {
                    DisplayAlert("Alert", "Please select year", "OK");
                }
                else
                {
                    webView1.IsVisible = true;
                    framebox.IsVisible = false;
                    // Setting backState to 0 before loading makes the next Back press return to the
                    // year picker instead of the menu.
                    backState = 0;
                    webView1.Source = "http://api.cropportal.example/Home/GetUnitCapacityLoadingByYear?Year=" + yearid;
                    processbar.IsRunning = false;
                    processbar.IsVisible = false;
                }
                return;
            }
            else
            {
                DisplayAlert("No Internet!!!", "Please Check Your Internet Connection", "ok");
            }
        }
        private void yearPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 is the "select" placeholder, so it maps to null, and the search then asks
            // the user to pick a year.
            yearid = yearPicker.SelectedIndex > 0 ? yearPicker.Items[yearPicker.SelectedIndex] : null;
        }
        private void ConnectApi(string getMonth, string getYear)
        {

            if (CrossConnectivity.Current.IsConnected == true)
            {
                backState = 0;
                webView1.Source = "http://api.cropportal.example/Home/GetUnitCapacityLoadingByYear?Year=" + getYear;
                // The spinner is hidden as soon as the URL is assigned, not when the page finishes
                // loading; with no connection it keeps running.
                processbar.IsRunning = false;
                processbar.IsVisible = false;
            }
            else
            {
                DisplayAlert("No Internet!!!", "Please Check Your Internet Connection", "ok");
            }


        }
        protected override bool OnBackButtonPressed()
        {
            // backState is 0 while a report is showing and 1 while the picker is showing. From a
            // report, Back pushes a fresh picker page and returns false so the platform still
            // handles the press; from the picker, it swaps the whole app to the main menu.
            if (backState == 0)
            {
                Navigation.PushAsync(new CapacityLoadingUnloading(0));
                framebox.IsVisible = true;
                webView1.IsVisible = false;
                backState = 1;
                return false;
            }
            else if (backState == 1)
            {
                App.Current.MainPage = new MenuMasterPage();
                return true;
            }
            return true;
        }
        private async void OnWebViewNavigated(object sender, WebNavigatedEventArgs e)
        {

            try
            {
                // Get the content height of the WebView after it has loaded
                string heightString = await webView1.EvaluateJavaScriptAsync("document.body.scrollHeight;");

                // Check if the height string can be parsed to an integer
                if (int.TryParse(heightString, out int webViewHeight))
                {
                    // Set the height of the WebView to match the content
                    webView1.HeightRequest = webViewHeight;
                }
            }
            catch (Exception ex)
            {
                // Handle any exceptions that may occur during the JavaScript execution
                Console.WriteLine("Error setting WebView height: " + ex.Message);
            }

        }
    }
}
