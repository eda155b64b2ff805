/*
 * Shows a monthly loading and unloading report in a web view, either at once for the previous
 * month or for a month and year the user picks. The constructor works out the previous month,
 * then, depending on its argument, loads the report with the picker frame hidden or leaves the
 * pickers showing. The picker handlers store the chosen month index and year text, which the
 * search handler checks before it builds the report URL. The backState field, set by each loading
 * path, decides what the back button does. Both navigation handlers resize their web views to fit
 * their content height.
 */
using Plugin.Connectivity;
using PotatoNotificationApp2.Views.MainMenu;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WBLoadUnload : ContentPage
    {
        /// <summary>
        /// Language code read from preferences at construction, defaulting to "Eng". It is appended
        /// to every report URL, and the value "bng" switches the page title.
        /// </summary>
        string Language;

     

        /// <summary>
        /// Selected month picker index. The search handler treats 0 as no month chosen, so the
        /// picker's first entry can never be searched.
        /// </summary>
        int monthid;
        int preMonth;
        string currentMonth;
        string currentYear;
        /// <summary>
        /// Selected year text. It is null while the year picker's first entry is selected or
        /// nothing is selected.
        /// </summary>
        string yearid;
        /// <summary>
        /// Back-button mode. It is 0 after a report loads from the form or through mode 1, 1 while
        /// the form is showing, and 2 after a notification-mode load.
        /// </summary>
        int backState = 1;



        /// <summary>
        /// getrate selects how the page opens. The spinner is stopped once a report URL has been
        /// set, or when there is no connection for it.
        /// </summary>
        public WBLoadUnload(int getrate)
        {
            InitializeComponent();
            processbar.IsRunning = true;
            processbar.IsVisible = true;
            bannerImage.Source = "https://cropstats.example/bannerimages.aspx";
            Language = Preferences.Get("Language", "Eng");
            currentMonth = DateTime.Now.Month.ToString();
            currentYear = DateTime.Now.Year.ToString();

            // January rolls back to December of the year before, so a January run asks for
            // Month=12 and the previous year. In any other month only the month is decremented, so
            // March gives Month=2 with the current year.
            if (Convert.ToInt32(currentMonth) == 1)
            {
                preMonth = 12;
                currentYear = Convert.ToString((Convert.ToInt32(currentYear) - 1));
            }
            else
            {
                preMonth = Convert.ToInt32(currentMonth) - 1;
            }
            // Modes 1 and 2 both load the previous month's report at once with the frame hidden,
            // and they differ only in the backState their load path sets. Any other value keeps
            // the form visible and the spinner running until a search.
            if (getrate == 1)
            {
                framebox.IsVisible = false;
                ConnectApi(Convert.ToString(preMonth), currentYear);
            }
            else if (getrate == 2)
            {
                framebox.IsVisible = false;
                ConnectApiForNoti(Convert.ToString(preMonth), currentYear);
            }
            else
            {
                backState = 1;
            }



            if (Language == "bng")
            {
                this.Title = "W.B লোড/আনলোড";
            }
            // Locks the screen through a platform service resolved from DependencyService.
            DependencyService.Get<IScreenLockService>().LockScreen();
        }


        private void btnSearch_Clicked(object sender, EventArgs e)
        {
            // Month and year are validated only when connected. Offline, only the connection alert
            // appears.
            if (CrossConnectivity.Current.IsConnected)
            {
                // Do something that requires an Internet connection
                if (monthid == 0)
                {
                    DisplayAlert("Alert", "Please select month", "OK");
                }
                else if (yearid == null)
                {
                    DisplayAlert("Alert", "Please select year", "OK");
                }
                else
                {
                    framebox.IsVisible = false;
                    webView1.IsVisible = true;
                    backState = 0;
                    // Loading from the form sets backState 0, so the back button returns to the
                    // form instead of leaving the page.
                    webView1.Source = "http://api.cropstats.example/Home/GetTestLoadingUnloadingByMonth?Month=" + monthid + "&Year=" + yearid + "&selectlanguage=" + Language;
                    processbar.IsRunning = false;
                    processbar.IsVisible = false;
                }
            }
            else
            {
                // Notify the user there is no connection available
                DisplayAlert("No Internet!!!", "Please Check Your Internet Connection", "ok");
            }
        }

        /// <summary>
        /// After the banner loads, reads the document height through JavaScript and sizes the view
        /// to match. A non-numeric result leaves the height unchanged, and errors are only logged.
        /// </summary>
        async void bannerImage_Navigated(object sender, WebNavigatedEventArgs e)
        {
            try
            {
                // Evaluate the height of the content using JavaScript
                string height = await bannerImage.EvaluateJavaScriptAsync("document.body.scrollHeight;");

                // Parse the height to a numeric value
                if (int.TryParse(height, out int webViewHeight))
                {
                    // Set the HeightRequest to fit the content
                    bannerImage.HeightRequest = webViewHeight;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error setting WebView height: " + ex.Message);
            }

        }


        private void monthPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            monthid = monthPicker.SelectedIndex;
        }

        private void yearPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 with no selection and 0 for the first entry. Both leave yearid
            // null, so the search asks for a year.
            if (yearPicker.SelectedIndex <= 0)
            {
                yearid = null;
                return;
            }
            yearid = yearPicker.Items[yearPicker.SelectedIndex];
        }

        /// <summary>
        /// Loads the previous-month report for mode 1 and stops the spinner whether or not a
        /// connection exists. Offline, the web view is given no source.
        /// </summary>
        private void ConnectApi(string getMonth, string getYear)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // Do something that requires an Internet connection


                backState = 0;
                webView1.Source = "http://api.cropstats.example/Home/GetTestLoadingUnloadingByMonth?Month=" + getMonth + "&Year=" + getYear + "&selectlanguage=" + Language;

                processbar.IsRunning = false;
                processbar.IsVisible = false;
            }
            else
            {
                // Notify the user there is no connection available
                DisplayAlert("No Internet!!!", "Please Check Your Internet Connection", "ok");
                processbar.IsRunning = false;
                processbar.IsVisible = false;
            }
        }
        /// <summary>
        /// Same as ConnectApi except that it sets backState 2, so back goes to the main menu rather
        /// than to a fresh form.
        /// </summary>
        private void ConnectApiForNoti(string getMonth, string getYear)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // Do something that requires an Internet connection


                backState = 2;
                webView1.Source = "http://api.cropstats.example/Home/GetTestLoadingUnloadingByMonth?Month=" + getMonth + "&Year=" + getYear + "&selectlanguage=" + Language;

                processbar.IsRunning = false;
                processbar.IsVisible = false;
            }
            else
            {
                // Notify the user there is no connection available
                DisplayAlert("No Internet!!!", "Please Check Your Internet Connection", "ok");
                processbar.IsRunning = false;
                processbar.IsVisible = false;
            }
        }
        #region Back Button to menu page Section


        protected override bool OnBackButtonPressed()
        {
            // In state 0 a new form-mode copy of this page is pushed and this page's form is
            // restored. Returning false lets the default back handling run as well.
            if (backState == 0)
            {
                Navigation.PushAsync(new WBLoadUnload(0));
                framebox.IsVisible = true;
                webView1.IsVisible = false;
                backState = 1;
                return false;
            }
            else if (backState == 1 || backState == 2)
            {
                // States 1 and 2 replace the whole main page with the menu, and returning true
                // suppresses the default back navigation.
                Application.Current.MainPage = new PotatoNotificationApp2.Views.MainMenu.MenuMasterPage();
                return true;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Applies the same height fitting as the banner handler to the report view after each
        /// navigation.
        /// </summary>
        async void OnWebViewNavigated(object sender, WebNavigatedEventArgs e)
        {
            try
            {
                // Evaluate the height of the content using JavaScript
                string height = await webView1.EvaluateJavaScriptAsync("document.body.scrollHeight;");

                // Parse the height to a numeric value
                if (int.TryParse(height, out int webViewHeight))
                {
                    // Set the HeightRequest to fit the content
                    webView1.HeightRequest = webViewHeight;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error setting WebView height: " + ex.Message);
            }
        }
        #endregion


    }
}
