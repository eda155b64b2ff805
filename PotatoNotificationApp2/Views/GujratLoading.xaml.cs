/*
 * Shows a monthly loading/unloading report in a WebView. The report is fetched straight away for
 * the previous month, or after the user picks a month and year. The constructor works out last
 * month and its year and, for getrate 1, calls ConnectApi; otherwise btnSearch_Clicked builds the
 * same request from monthid and yearid, which the picker handlers fill in. Both request paths set
 * backState to 0, and OnBackButtonPressed reads it to decide whether Back returns to the search
 * form or to the main menu. The two Navigated handlers size each WebView to its loaded page's
 * scroll height.
 */
using System;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GujratLoading : ContentPage
    {
        /// <summary>
        /// Read from preferences with "Eng" as the default. It is sent as selectlanguage, and "bng"
        /// also switches the title.
        /// </summary>
        string Language;
        int monthid; int preMonth;
        string currentMonth; string currentYear; string yearid;
        public GujratLoading(int getrate)
        {
            InitializeComponent ();
            bannerImage.Source = "https://market-rates.example/bannerimages.aspx";
            Language = Preferences.Get("Language", "Eng");
            currentMonth = DateTime.Now.Month.ToString();
            currentYear = DateTime.Now.Year.ToString();

            // Steps back one month, wrapping the year: in January of year Y the request is month
            // 12 of Y-1, while in May it is month 4 of the same year.
            if (Convert.ToInt32(currentMonth) == 1)
            {
                preMonth = 12;
                currentYear = Convert.ToString(Convert.ToInt32(currentYear) - 1);
            }
            else
            {
                preMonth = Convert.ToInt32(currentMonth) - 1;
            }
            // getrate 1 hides the search form and loads last month's report directly. Any other
            // value leaves the form showing with backState 1.
            if (getrate == 1)
            {
                framebox.IsVisible = false;
                ConnectApi(Convert.ToString(preMonth),currentYear);
            }
            else { backState = 1; }
            //Title
            if (Language == "bng")
            {
                Title = "W.B লোড/আনলোড";
            }

            DependencyService.Get<IScreenLockService>().LockScreen();
        }

        private async void bannerImage_Navigated(object sender, WebNavigatedEventArgs e)
        {
            try
            {
                string heightString = await bannerImage.EvaluateJavaScriptAsync("document.body.scrollHeight;");
                // A result that does not parse as an integer leaves the height unchanged, and any
                // exception is only logged.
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

        private void btnSearch_Clicked(object sender, EventArgs e)
        {
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                // monthid is the picker's SelectedIndex and starts at 0, so index 0 or an
                // untouched picker counts as no month chosen.
                if (monthid == 0)
                {
                    DisplayAlert("Alert", "Please select month", "OK");
                }
                else if (yearid == null || yearid == "select")
                {
                    DisplayAlert("Alert", "Please select year", "OK");
                }
                else
                {
                    framebox.IsVisible = false;
                    webView1.IsVisible = true;
                    backState = 0;
                    // The month goes out as the raw picker index and the year as the selected
                    // item's text.
                    webView1.Source = "http://api.market-rates.example/Home/GetGujratLoadingUnloadingByMonth?Month="+ monthid +"&Year="+ yearid+"&selectlanguage="+Language;
                }
            }
            else
            {
                DisplayAlert("No Internet!!!", "Please Check Your Internet Connection", "ok");
            }
        }

        private void monthPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            monthid = monthPicker.SelectedIndex;
        }

        private void yearPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stores the item text itself, which btnSearch_Clicked compares against "select".
            yearid = yearPicker.Items[yearPicker.SelectedIndex];
        }

        private void ConnectApi(string getMonth, string getYear)
        {
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                // Set as soon as the request is issued, whether or not the page later loads.
                backState = 0;
                webView1.Source = "http://api.market-rates.example/Home/GetGujratLoadingUnloadingByMonth?Month=" + getMonth + "&Year=" + getYear + "&selectlanguage=" + Language;
            }
            else
            {
                DisplayAlert("No Internet!!!", "Please Check Your Internet Connection", "ok");
            }
        }

       /// <summary>
       /// backState 0 means a report is showing and backState 1 means the search form is showing.
       /// OnBackButtonPressed depends on this.
       /// </summary>
       int backState = 1;
        protected override bool OnBackButtonPressed()
        {
            
            if (backState == 0)
            {
                // Pushes a fresh page built with getrate 0, so it opens on the search form. This
                // page's form is also restored. Returning false lets the platform's default Back
                // handling run as well.
                Navigation.PushAsync(new GujratLoading(0));
                framebox.IsVisible = true;
                webView1.IsVisible = false;
                backState=1;
                return false;
            }
            else if (backState==1)
            {
                // Replaces the whole MainPage with the menu, dropping this navigation stack.
                // Returning true consumes the press.
                Application.Current.MainPage = new Views.MainMenu.MenuMasterPage();
                return true;
            }
            else
            return true;
        }

        private async void OnWebViewNavigated(object sender, WebNavigatedEventArgs e)
        {
            try
            {
                // Same sizing as the banner: a non-numeric result leaves the height as it was.
                string heightString = await webView1.EvaluateJavaScriptAsync("document.body.scrollHeight;");
                if (int.TryParse(heightString, out int height))
                {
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
