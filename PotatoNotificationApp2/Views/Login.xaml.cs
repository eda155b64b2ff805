/*
 * Login page that checks the username and password fields are filled and that the device is
 * online, then sends the credentials with the device id to User.UserLoginAsync. A nonzero UserId
 * counts as success: the user's details are saved to Preferences and the app's main page is
 * replaced with the menu. A zero UserId counts as failure, and the returned Msg is shown. The
 * loading dialog is shown before the request and hidden on each outcome. Tap handlers open the
 * forgotten-password, registration and OTP pages.
 */
using Acr.UserDialogs;
using PotatoNotificationApp2.Models;
using PotatoNotificationApp2.Views.UserRegistration;
using Plugin.Connectivity;
using Plugin.DeviceInfo;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using PotatoNotificationApp2.Views.MainMenu;

namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Login : ContentPage
    {
        public Login()
        {
            InitializeComponent();

        }

        /// <summary>
        /// When the box is checked the password text is shown, and when it is unchecked the text is
        /// masked again.
        /// </summary>
        private void chkPassword_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (chkPassword.IsChecked == true)
            {
                txtPassword.IsPassword = false;
            }
            else
            {
                txtPassword.IsPassword = true;
            }
        }

        private async void btnLogin_Clicked(object sender, EventArgs e)
        {
            if (ValidateLogin())
            {
                if(CrossConnectivity.Current.IsConnected)
                {
                    try
                    {
                        UserDialogs.Instance.ShowLoading("Loading Please Wait");

                        // The device id is sent with the credentials to the login call.
                        var deviceID = CrossDeviceInfo.Current.Id;

                        User login_obj = await User.UserLoginAsync(txtUserName.Text, txtPassword.Text, deviceID);

                        // A UserId of 0 means the login was rejected, and Msg holds the reason
                        // that is shown to the user.
                        if (login_obj.UserId != 0)
                        {
                            UserDialogs.Instance.HideLoading();
                            MemStorage(login_obj);

                            // Replacing MainPage instead of pushing a page takes the login page
                            // off the navigation stack, so Back cannot return to it.
                            Application.Current.MainPage = new MenuMasterPage();
                        }
                        else
                        {
                            await DisplayAlert("Alert!!!", login_obj.Msg, "ok");
                            UserDialogs.Instance.HideLoading();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception thrown by the login request or the storing step ends up
                        // here, and its message is shown.
                        await DisplayAlert("No Internet!!!", ex.Message, "OK");
                        UserDialogs.Instance.HideLoading();
                    }
                }
                else
                {
                    await DisplayAlert("No Internet!!!", "Please Check Your Internet Connection", "OK");
                    UserDialogs.Instance.HideLoading();
                }
            }
        }

        /// <summary>
        /// The username is checked before the password. The method returns false at the first null
        /// or empty field, so each attempt shows at most one alert.
        /// </summary>
        public bool ValidateLogin()
        {
            if (string.IsNullOrEmpty(txtUserName.Text))
            {
                DisplayAlert("ALert", "Please Enter Your username", "ok");
                return false;
            }
            else if (string.IsNullOrEmpty(txtPassword.Text))
            {
                DisplayAlert("ALert", "Please Enter Your Password", "ok");
                return false;
            }
            return true;
        }
        /// <summary>
        /// UserId is numeric, so it is converted to a string before it is saved.
        /// </summary>
        protected void MemStorage(User user)
        {
            Preferences.Set("UserName", user.UserName);
            Preferences.Set("UserId", user.UserId.ToString());
            Preferences.Set("Password", user.Password);
            Preferences.Set("LoginId", user.LoginId);
            Preferences.Set("MobileNo", user.MobileNo);
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new ForgetPassword());
        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            Navigation.PushAsync(new PhoneNumberRegistration());
        }

        private void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            // Unlike the two handlers above, this one replaces the main page instead of pushing,
            // so there is no Back navigation to the login page.
            Application.Current.MainPage = new OTP();
        }
    }
}
