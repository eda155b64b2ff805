/*
 * Code-behind for a menu page whose tap handlers respond to menu items. The about item shows an
 * alert, and the today item pushes a market-rate page. Logout sends the stored user name and
 * password to the user login service, clears four stored preference keys, and replaces the app's
 * root page with a login page wrapped in a new navigation page.
 */
using PotatoNotificationApp2.Models;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserFlyoutFlyout : ContentPage
    {
        public ListView ListView;

        public UserFlyoutFlyout()
        {
            InitializeComponent();

            BindingContext = new UserFlyoutFlyoutViewModel();
        }

        private void tpLogOut_Tapped(object sender, EventArgs e)
        {

        }

        private void tpAbout_Tapped(object sender, EventArgs e)
        {
            DisplayAlert("alert", "hii", "ok");
        }

        private void tpProfile_Tapped(object sender, EventArgs e)
        {



        }

        private void tpWeatherReport_Tapped(object sender, EventArgs e)
        {

        }

        private void tpMessageCircular_Tapped(object sender, EventArgs e)
        {

        }

        private void tpShareApp_Tapped(object sender, EventArgs e)
        {

        }

        private void tpAppRating_Tapped(object sender, EventArgs e)
        {

        }

        private void tpLanguageSettings_Tapped(object sender, EventArgs e)
        {

        }

        private void tpHelp_Tapped(object sender, EventArgs e)
        {

        }

        private void tpLogout_Tapped_1(object sender, EventArgs e)
        {
            // Logout runs synchronously up to its first await, so it reads the stored name and
            // password before the removals below. Its completion is not awaited.
            Logout();

            Preferences.Remove("UserName");
            Preferences.Remove("UserId");
            Preferences.Remove("Password");
            Preferences.Remove("LoginId");

            // Replacing MainPage discards the current page stack, so back navigation cannot return
            // here.
            Application.Current.MainPage = new NavigationPage(new Login());
        }

        private async void Logout()
        {
            string UserName = Preferences.Get("UserName", "");
            string Password = Preferences.Get("Password", "");

            await User.UserLoginAsync(UserName, Password, "");
        }

        private void wbtoday_Tapped(object sender, EventArgs e)
        {
            // Pushing works only when this page is hosted inside a NavigationPage.
            Navigation.PushAsync(new UnitWiseMarketRate(1));
        }
    }
}
