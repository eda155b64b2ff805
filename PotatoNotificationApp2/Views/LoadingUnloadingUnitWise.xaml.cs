/*
 * Shows a unit-wise loading/unloading report as a web page inside a WebView. The constructor works
 * out the previous month and, when given 1, loads that month's report at once; otherwise the
 * report is chosen through the month and year pickers and the search button. The backState field
 * records whether a report (0) or the search form (1) is on screen, and the Back handler reads it
 * to choose where to go. After each navigation, both WebViews set their height to the loaded
 * page's scroll height.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PotatoNotificationApp2.Views.MainMenu;

namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingUnloadingUnitWise : ContentPage
    {
        string Language;
        int monthid, preMonth;
        string currentMonth, currentYear;
        string yearid;
        /// <summary>
        /// Starts at 1 because a new page shows the search form until a report is loaded.
        /// </summary>
        int backState = 1;
        public LoadingUnloadingUnitWise(int getrate)
        {
            InitializeComponent();
            processbar.IsRunning = true;
            processbar.IsVisible = true;
            bannerImage.Source = "https://agriportal.example/bannerimages.aspx";
            Language = Preferences.Get("Language", "Eng");
            currentMonth = (DateTime.Now.Month).ToString();           
            currentYear = (DateTime.Now.Year).ToString();
            // In January the previous month falls in the prior year, so in year Y the request is
            // for month 12 of year Y-1; in any other month the year stays and only the month drops
            // by one.
            if (Convert.ToInt32(currentMonth)==1)
            {
                preMonth = 12;
                currentYear = Convert.ToString(Convert.ToInt32(currentYear) - 1);
            } else
            {
                preMonth = Convert.ToInt32(currentMonth) - 1;
            }
            // Only 1 hides the form and loads last month's report directly; any other value leaves
            // the form visible for picking.
            if (getrate == 1)
            {
                framebox.IsVisible = false;
                ConnectApi(Convert.ToString(preMonth), currentYear);
            }else
            {
                backState = 1;
            }
            if (Language == "bng")
            {
                this.Title = "ইউনিট অনুযায়ী লোড/আনলোড";
            }
            // Called on every construction, including the fresh page pushed from the Back handler.
            DependencyService.Get<IScreenLockService>().LockScreen();
        }
        async void bannerImage_Navigated(object sender, WebNavigatedEventArgs e)
        {
            try
            {
                string result = await bannerImage.EvaluateJavaScriptAsync("document.body.scrollHeight;");
                // If the script result does not parse as an integer, the height is left unchanged.
                if (int.TryParse(result, out int height))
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
            webView1.IsVisible = true;  
            framebox.IsVisible = false;
            backState = 0;
            // The query uses whatever monthid and yearid the picker handlers last stored.
            webView1.Source = "http://api.agriportal.example/Home/GetUnitLoadingUnloadingByMonth?Month=" + monthid + "&Year=" + yearid +"&selectlanguage="+ Language;
            processbar.IsRunning = false;
            processbar.IsVisible = false;
        }
        private void monthPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stores the zero-based picker index, which is sent unchanged as the Month value.
            monthid = monthPicker.SelectedIndex;
        }
        private void yearPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stores the chosen item's text rather than its index, so the Year value is exactly
            // what the picker shows.
            yearid = yearPicker.Items[yearPicker.SelectedIndex];
        }
        void ConnectApi(string getMonth, string getYear)
        {
            // backState 0 marks that a report is on screen, so Back returns to the search form
            // instead of leaving to the main menu.
            backState = 0;
            webView1.IsVisible = true;
            webView1.Source = "http://api.agriportal.example/Home/GetUnitLoadingUnloadingByMonth?Month=" + getMonth + "&Year=" + getYear +"&selectlanguage="+ Language;
            processbar.IsRunning = false;
            processbar.IsVisible = false;
        }

        protected override bool OnBackButtonPressed()
        {
            // backState 0: a report is showing, so Back pushes a fresh search page and returns
            // false to let the default back handling run. backState 1: the search form is showing,
            // so Back replaces the main page with the menu.
            if (backState == 0)
            {
                
                Navigation.PushAsync(new LoadingUnloadingUnitWise(0));
                // Also resets this page to the search form and state 1.
                framebox.IsVisible = true;
                webView1.IsVisible = false;
                backState = 1;
                return false;
            }
            else if (backState == 1)
            {
                Application.Current.MainPage = new MenuMasterPage();
                return true;
            }

                return true;

        }
        /// <summary>
        /// Same sizing logic as the banner handler, applied to the report WebView.
        /// </summary>
        private async void OnWebViewNavigated(object sender, WebNavigatedEventArgs e)
        {
            try
            {
                string result = await webView1.EvaluateJavaScriptAsync("document.body.scrollHeight;");
                if (int.TryParse(result, out int height))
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
