/*
 * Phone-number login page with two steps: the login button sends the typed number through
 * User.SendContactNo, keeps the returned code, starts a countdown and swaps in the code controls.
 * The verify button compares the typed code with the kept one, then calls User.UserOTPLoginAsync
 * with the device id, saves the user's fields to Preferences and replaces the main page with the
 * menu. The number in txtUserName and the code in OTPmsg carry state from the first step to the
 * second, so login must come before verify.
 */
using Acr.UserDialogs;
using PotatoNotificationApp2.Models;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.FirebasePushNotification;
using PotatoNotificationApp2.Views.MainMenu;
using Plugin.DeviceInfo;

namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OTP : ContentPage
    {
        private System.Timers.Timer _timer;
        /// <summary>
        /// Seconds left on the countdown, starting at 300 (five minutes) and lowered once per
        /// second by CountdownTime.
        /// </summary>
        private int _countSeconds = 300;
        string DeviceId;
        string OTPmsg;
        
        public OTP()
        {
            InitializeComponent();
            // At first only the number entry and the login button show; the code controls appear
            // after a successful send.
            txtOTP.IsVisible = false;
            txtotpresend.IsVisible = false;
            btnVerifyOTP.IsVisible = false ;
        }
        private void CountdownTime()
        {
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                _countSeconds--;
                txttime.Text = _countSeconds.ToString();
                
                // Convert.ToBoolean gives false once the count reaches 0, which stops the Device
                // timer; for example, from 1 it drops to 0, shows "0", then stops.
                return Convert.ToBoolean(_countSeconds);
            });
        }

        private async void btnLogin_ClickedAsync(object sender, EventArgs e)
        {
            try
            {
                User user = await User.SendContactNo(txtUserName.Text);
                // A UserId of 0 signals failure, and the returned message is shown as an error.
                if (user.UserId != 0)
                {
                    await DisplayAlert("Message", user.Msg, "Ok");
                    // Kept so that btnVerifyOTP_Clicked can compare it with the typed code.
                    OTPmsg = user.OTP;
                    CountdownTime();
                    btnLogin.IsVisible = false;
                    txtUserName.IsVisible = false;
                    txtOTP.IsVisible = true;
                    txtotpresend.IsVisible = true;
                    btnVerifyOTP.IsVisible = true;
                }
                else
                {
                    await DisplayAlert("Error", user.Msg, "Ok");
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "ok");
            }
        }

        private async void btnVerifyOTP_Clicked(object sender, EventArgs e)
        {
            UserDialogs.Instance.ShowLoading("Loading Please Wait");
            try
            {
                if (OTPmsg == txtOTP.Text)
                {
                    var UUID = CrossDeviceInfo.Current.Id;
                    // Reuses the number still held in txtUserName, with an empty second argument
                    // and the device id as the third.
                    User user = await User.UserOTPLoginAsync(txtUserName.Text, "", UUID);
                    if (user.UserId != 0)
                    {
                        UserDialogs.Instance.HideLoading();
                        MemStorage(user);
                        
                        // Replacing MainPage instead of pushing leaves no navigation back to this
                        // page.
                        Application.Current.MainPage = new MenuMasterPage();

                    }
                    else
                    {
                        await DisplayAlert("Alert!!!", user.Msg, "ok");
                        UserDialogs.Instance.HideLoading();
                    }
                }
                else
                {
                    await DisplayAlert("Alert!!!", "Please Enter Correct OTP", "ok");
                    UserDialogs.Instance.HideLoading();

                }

            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Alert", ex.Message, "Ok");

            }
        }
        protected void MemStorage(User user)
        {
            Preferences.Set("UserName", user.UserName);
            Preferences.Set("UserId", user.UserId.ToString());
            Preferences.Set("Password", user.Password);
            Preferences.Set("LoginId", user.LoginId);
            Preferences.Set("MobileNo", user.MobileNo);
        }
        protected override bool OnBackButtonPressed()
        {
            Application.Current.MainPage = new Login();

            // Returning true marks the back press as handled, so the swap to Login replaces the
            // default back behaviour.
            return true;
    }
}
}
