/*
 * A Xamarin.Forms page that shows a web banner and, on search, loads an HTML message for a picked
 * date into a second web view. The constructor reads the stored language and seeds fromdate from
 * the picker. The picker handler keeps fromdate current, and the search handler builds the request
 * URL from the stored user id, fromdate and Language. After each web view finishes loading, its
 * height is set to the page's scroll height.
 */
using System;
using System.Net.Http;
using System.Xml.Serialization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using PotatoNotificationApp2.Views.MainMenu;

namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WBPreviousRate : ContentPage
	{
		/// <summary>
		/// Read once in the constructor; it falls back to "Eng" when no preference is stored, and
		/// it is sent as the selectlanguage query value.
		/// </summary>
		private string Language;
		public string fromdate;
		public WBPreviousRate()
		{
			InitializeComponent ();
            bannerImage.Source = "https://ratesportal.example/bannerimages.aspx";
            Language = Xamarin.Essentials.Preferences.Get("Language", "Eng");
            // Only "bng" changes the title; any other value keeps the title set in XAML.
            if (Language == "bng")
            {
                this.Title = "W.B পূর্ববর্তী দাম";
            }
            else if (Language== "hi")
            {
            }
            // The results view stays hidden until the first search.
            webView1.IsVisible = false;
            // Search sends the date the picker shows, even when it was never changed.
            fromdate = datePicker.Date.ToString("yyyy-MM-dd");

            DependencyService.Get<IScreenLockService>().LockScreen();

        }
        /// <summary>
        /// The user id falls back to "0" when none is stored; the date sent is fromdate in
        /// yyyy-MM-dd form.
        /// </summary>
        void btnSearch_Clicked(object sender, EventArgs e)
		{
            webView1.IsVisible = true;
            var Userid = Xamarin.Essentials.Preferences.Get("UserId", "0");
            webView1.Source = "http://api.ratesportal.example/home/GetHTMLMessageByDate?deviceId=" + Userid + "&Date=" + fromdate + "&selectlanguage=" + Language;
        }

        private void datePicker_DateSelected(object sender, DateChangedEventArgs e)
        {

            fromdate = datePicker.Date.ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// Returning true stops the default back navigation; the whole main page is replaced by the
        /// menu instead.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Application.Current.MainPage = new MenuMasterPage();
            return true;
        }

        private async void bannerImage_Navigated(object sender, WebNavigatedEventArgs e)
        {
            try
            {
                // Run JavaScript to get the actual page height
                var jsResult = await bannerImage.EvaluateJavaScriptAsync("document.body.scrollHeight;");
                // When the script result is not a whole number, the height is left unchanged;
                // errors are only logged.
                if (int.TryParse(jsResult, out int actualHeight))
                {
                    bannerImage.HeightRequest = actualHeight; // Adjust WebView height dynamically
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error setting WebView height: " + ex.Message);
            }
        }
        /// <summary>
        /// Does the same resizing as the banner handler, but for the results view.
        /// </summary>
        private async void OnWebViewNavigated(object sender, WebNavigatedEventArgs e)
        {
            try
            {
                // Run JavaScript to get the actual page height
                var jsResult = await webView1.EvaluateJavaScriptAsync("document.body.scrollHeight;");
                if (int.TryParse(jsResult, out int actualHeight))
                {
                    webView1.HeightRequest = actualHeight; // Adjust WebView height dynamically
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error setting WebView height: " + ex.Message);
            }
        }
    }
}
