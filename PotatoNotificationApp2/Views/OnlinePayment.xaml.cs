/*
 * Looks up a user by mobile number, fills a hidden frame with their name, number and district, and
 * passes the displayed name and number to the subscription payment page when tapped.
 */
using Acr.UserDialogs;
using PotatoNotificationApp2.Models;
using PotatoNotificationApp2.Views.MainMenu;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnlinePayment : ContentPage
    {

        public OnlinePayment()
        {
            InitializeComponent();
            // The frame stays hidden until a lookup returns a result.
            frm.IsVisible = false;

            switch (Preferences.Get("Language", "en"))
            {
                // Only "bng" changes the title; any other stored language, or none (default "en"),
                // keeps the title set in XAML.
                case "bng": Title = "অনলাইন পেমেন্ট"; break;
            }
        }
        private async void Button_Clicked(object sender, EventArgs e)
        {
            UserDialogs.Instance.ShowLoading("Loading Please Wait");
            var summary = await User.GetUserDetails(txtMobileno.Text, "", "", 0);
            if (summary != null)
            {
                // Only the first record of the returned summary is displayed.
                txtUserName.Text = summary[0].UserName;
                txtMobileNo1.Text = summary[0].MobileNo.ToString();
                txtDistrictName.Text = summary[0].District;
                frm.IsVisible = true;
            }
            else
            {
                await DisplayAlert("Alert!!!", "No Data Found", "ok");
                frm.IsVisible = false;

            }
            UserDialogs.Instance.HideLoading();
        }
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Sends the text currently shown, so the values come from the most recent lookup that
            // found data.
            Navigation.PushAsync(new SubscriptionPayment(txtUserName.Text, txtMobileNo1.Text));
        }
        protected override bool OnBackButtonPressed()
        {
            // Replaces the whole main page with the menu instead of popping this page; returning
            // true stops the default back handling.
            Application.Current.MainPage = new MenuMasterPage();
            return true;
        }
    }
}
