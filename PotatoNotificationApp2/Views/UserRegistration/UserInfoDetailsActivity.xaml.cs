/*
 * Collects a display name after phone registration and finishes sign-up. Next runs
 * checkValidField, which checks for a connection and a non-empty name before
 * registraionUserDetails sends the name, stored language and user id through
 * User.UserDetailsRegistration. Skip makes no server call. Both paths store credentials with
 * MemStoreinfo, then replace the app's root page with a NavigationPage around UserFlyout, so the
 * back button cannot return here.
 */
using Acr.UserDialogs;
using PotatoNotificationApp2.Models;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PotatoNotificationApp2.Views.UserRegistration
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserInfoDetailsActivity : ContentPage
    {
        string phonenumber;
        string selectlanguage;
        int userid;
        public UserInfoDetailsActivity(string PhoneNumber,int UserId)
        {
            InitializeComponent();
            phonenumber = PhoneNumber;
            userid = UserId;
            // Falls back to "en" when no language was saved. Only "bng" swaps the labels to the
            // fixed texts below; any other value keeps the XAML text.
            selectlanguage = Preferences.Get("Language", "en");
            if (selectlanguage =="bng")
            {
                txtcreate.Text = "অ্যাকাউন্ট তৈরী করুন";
                txthead.Text = "আপনার প্রবেশ করা মোবাইল নম্বর হল পাসওয়ার্ড";
                skip.Text = "এড়িয়ে যান";
                next.Text = "পরবর্তী";
            }
        }

        private void skip_Clicked(object sender, EventArgs e)
        {
            // Skipping stores the phone number as both the "UserEmail" and "Password" values,
            // under the placeholder name "Unknown User".
            MemStoreinfo(phonenumber, phonenumber, userid, "Unknown User");
            Application.Current.MainPage = new NavigationPage(new UserFlyout());
        }

        private void next_Clicked(object sender, EventArgs e)
        {
            checkValidField();
        }
        private void checkValidField()
        {
            UserDialogs.Instance.ShowLoading("Loading Please Wait");
            try
            {
                // Before the name check runs, every branch that returns hides the loading overlay
                // shown above.
                if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {
                    // A name of only spaces passes this check.
                    if(txtusername.Text==null || txtusername.Text == "")
                    {
                        UserDialogs.Instance.HideLoading();
                        DisplayAlert("Alert", "Enter Your Full Name", "ok");
                        return;
                    }

                    registraionUserDetails();
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                    DisplayAlert("No Internet!!!", "Please Check Your Internet Connection", "ok");
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                DisplayAlert("Message", ex.Message, "ok");
            }

        }
        async void registraionUserDetails()
        {
            UserDialogs.Instance.ShowLoading("Loading Please Wait");
            User user = new User();
            User userdata = new User();
            user.UserName = txtusername.Text;
            user.selectlanguage = selectlanguage;
            user.UserId = userid;
            try
            {
                userdata = await User.UserDetailsRegistration(user);
                // A returned UserId of 0 means the server refused the registration, and its Msg is
                // shown instead.
                if (userdata.UserId != 0)
                {
                    UserDialogs.Instance.HideLoading();
                    // The stored password is the one the server returned, not one entered on this
                    // page.
                    MemStoreinfo(phonenumber, userdata.Password, userdata.UserId, userdata.UserName);
                    Application.Current.MainPage = new NavigationPage(new UserFlyout());
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                    await DisplayAlert("Message", userdata.Msg, "ok");
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Message", ex.Message, "ok");
            }

        }
        private void MemStoreinfo(string email, string password, int UserId,string UserName)
        {
            Xamarin.Essentials.Preferences.Set("UserEmail", email);
            // Preferences hold only the string form, so a UserId of 42 is saved as "42".
            Xamarin.Essentials.Preferences.Set("UserId", UserId.ToString());
            Xamarin.Essentials.Preferences.Set("Password", password);
            Xamarin.Essentials.Preferences.Set("UserName", UserName);
        }
    }
}
