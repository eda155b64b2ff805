/*
 * The App constructor forces a light theme, attaches three Firebase push notification handlers and
 * then picks the first page. A refreshed token is stored in preferences and sent to the server
 * with the saved user id through SaveTocken. Opening a notification that has a title and a body
 * swaps MainPage for a rate view chosen by its link text, but only while a user name is saved.
 * Startup shows the menu page when a user name is saved and the language page otherwise.
 */
using System;
using Plugin.FirebasePushNotification;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PotatoNotificationApp2
{
    public partial class App : Application
    {
        public static string Data { get; set; }
        public App()
        {
            InitializeComponent();
            Application.Current.UserAppTheme = OSAppTheme.Light;
            var userId = Preferences.Get("UserId", null);

            // The token is stored before calling SaveTocken because SaveTocken reads it back from
            // preferences instead of taking it as an argument.
            CrossFirebasePushNotification.Current.OnTokenRefresh += (s, p) =>
            {
                Preferences.Set("IndiaPotatoTocken", p.Token);
                SaveTocken();
            };

            CrossFirebasePushNotification.Current.OnNotificationReceived += (s, p) =>
            {
                try
                {
                    if (p.Data.ContainsKey("body"))
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                        });
                    }
                }
                catch (Exception ex)
                {

                }
            };

            CrossFirebasePushNotification.Current.OnNotificationOpened += (s, p) =>
            {
                
                System.Diagnostics.Debug.WriteLine("Opened");
                var parameters = p.Data;
                // Both keys are required; a missing link becomes an empty string, so no branch
                // below matches and the current page stays.
                if (parameters.ContainsKey("title") && parameters.ContainsKey("body"))
                {
                    var Link = parameters.ContainsKey("link") ? parameters["link"]?.ToString() : "";
                    var data = Preferences.Get("UserName", "");
                    // Without a saved user name nothing changes, so someone who has not registered
                    // stays on the startup page.
                    if (data != "")
                    {

                        // The link must match exactly, including case and punctuation; any other
                        // text leaves MainPage unchanged.
                        if (Link == "New Potato Market Rate")
                        {
                            MainPage = new Views.NewPotatoMarket(2);
                        }
                        else if (Link == "WB Today Rate")
                        {
                            MainPage = new Views.WestBengalTodayRate();
                        }
                        else if (Link == "Unit Wise")
                        {
                            MainPage = new Views.UnitWiseMarketRate(2);
                        }
                        else if (Link == "All India Market Rate")
                        {
                            MainPage = new Views.AllIndiaMarketRate(2);
                        }
                        else if (Link == "up market")
                        {
                            MainPage = new Views.UPMarketRate(2);
                        }
                        else if (Link == "w.b load")
                        {
                            MainPage = new Views.WBLoadUnload(2);
                        }
                        else if (Link == "WBbondprice")
                        {
                            MainPage = new Views.WbBondPrice(2);
                        }
                    }
                }
            };
            // The user-name check below replaces this page either way, so a saved user id with no
            // user name still ends on the language page.
            if (userId != null)
            {
                MainPage = new Views.MainMenu.MenuMasterPage();
            }
            var userName = Preferences.Get("UserName", "");
            if (userName != "")
            {
                MainPage = new Views.MainMenu.MenuMasterPage();
            }
            else
            {
                MainPage = new Views.LanguageChange(0);
            }
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
        /// <summary>
        /// With no saved id it sends user id 0; a stored id that is not numeric makes
        /// Convert.ToInt32 throw before the request.
        /// </summary>
        public async void SaveTocken()
        {
            string currentToken = Preferences.Get("IndiaPotatoTocken", "");
            await Models.User.SaveDeviceTokenFromMobile(Convert.ToInt32(Preferences.Get("UserId", "0")), currentToken);
        }
    }

    public class ImageSlider
    {
        public string Title { get; set; }
        public string Url { get; set; }
    }
}
