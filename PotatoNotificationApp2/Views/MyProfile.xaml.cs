/*
 * Shows the stored user's profile and lets them edit and save it. The constructor reads the saved
 * user id, shows a loading dialog and starts the district load. Districts fills the picker, then
 * GetUserProfileDetails selects the user's district, fills the text fields and hides the dialog.
 * The edit button enables the fields and swaps the button sets. Confirm builds a User from the
 * fields and districtId, which the picker handler keeps current, and sends the update.
 */
using Acr.UserDialogs;
using PotatoNotificationApp2.Models;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyProfile : ContentPage
    {
        /// <summary>
        /// Read from preferences with a default of "0", so it is 0 when no user id has been stored.
        /// </summary>
        int UserId;
        /// <summary>
        /// Written only by districtPicker_SelectedIndexChanged, so it stays 0 until the picker gets
        /// a selection.
        /// </summary>
        int districtId;
        List<District> districts = new List<District>();

        public MyProfile()
        {
            InitializeComponent();

            Application.Current.UserAppTheme = OSAppTheme.Light;

            UserId = Convert.ToInt32(Preferences.Get("UserId", "0"));

            // Hidden at the end of GetUserProfileDetails, after both the districts and the profile
            // have loaded.
            UserDialogs.Instance.ShowLoading("Loading Please Wait");

            // Districts is async void, so the constructor does not wait for it, and the next line
            // runs before any data arrives.
            Districts();
            visible.IsVisible = false;
        }

        public async void Districts()
        {
            districts = await District.GetAllDistricts();
            districtPicker.ItemsSource = districts;
            // The profile picks the user's district from this list, so it loads once the list is here.
            GetUserProfileDetails();
        }

        public async void GetUserProfileDetails()
        {
            var user = await User.GetProfileDetails(UserId);

            if (user!=null)
            {
                // If several districts share the user's id, the last one stays selected; if none
                // match, the picker keeps no selection and districtId stays 0.
                for (int i = 0; i < districts.Count; i++)
                {
                    try
                    {
                        if (districts[i].DistrictId == user.DistrictId)
                        {
                            // Setting SelectedIndex raises SelectedIndexChanged, which copies this
                            // district's id into districtId, so confirm sends it unless the user
                            // picks another.
                            districtPicker.SelectedIndex = i;
                        }
                    }
                    catch (Exception ex)
                    {
                        await DisplayAlert("alert", ex.Message, "ok");
                    }

                }
                

                txtUserName.Text = user.UserName;
                txtBlock.Text = user.Block;
                txtEmail.Text = user.Email;
                txtLoginId.Text = user.LoginId;
                txtAddress.Text = user.Address;
                txtPincode.Text = user.PinCode;
            }

            // Runs even when no profile came back, so the loading dialog still closes.
            UserDialogs.Instance.HideLoading();
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            txtUserName.IsEnabled = true;
            txtBlock.IsEnabled = true;
            txtLoginId.IsEnabled = true;
            txtEmail.IsEnabled = true;
            txtAddress.IsEnabled = true;
            txtPincode.IsEnabled = true;

            visible.IsVisible = true;
            update.IsVisible = false;
        }

        private void cancel_Clicked(object sender, EventArgs e)
        {
            // Only swaps the buttons back: the fields stay enabled and keep any edited text.
            visible.IsVisible = false;
            update.IsVisible = true;
        }

        private async void confirm_Clicked(object sender, EventArgs e)
        {
            try
            {
                var user = new User()
                {
                    UserId = UserId,
                    UserName=txtUserName.Text,
                    DistrictId=districtId,
                    Block=txtBlock.Text,
                    Address=txtAddress.Text,
                    PrimaryContactNo=txtLoginId.Text,
                    Email=txtEmail.Text,
                    PinCode=txtPincode.Text,
                };
                var response = await User.UpdateUserProfile(user);

                // On a null response the fields stay enabled and the confirm controls stay shown,
                // so the user can retry.
                if (response != null)
                {
                    txtUserName.IsEnabled = false;
                    txtBlock.IsEnabled = false;
                    txtLoginId.IsEnabled = false;
                    txtEmail.IsEnabled = false;
                    txtAddress.IsEnabled = false;
                    txtPincode.IsEnabled = false;

                    visible.IsVisible = false;
                    update.IsVisible = true;
                }
            }
            catch(Exception ex)
            {
                await DisplayAlert("alert",ex.Message,"ok");
            }
        }

        private void districtPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            var district = districtPicker.SelectedItem as District;
            districtId = district.DistrictId;
        }
    }
}
