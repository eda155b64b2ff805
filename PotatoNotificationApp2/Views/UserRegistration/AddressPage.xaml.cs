/*
 * Collects a state, a district and an optional unit for a user already known by id and phone
 * number, then submits them and opens the user details page. The constructor starts loading states
 * into the first picker. Choosing a state loads that state's districts, and choosing a district
 * stores its id. The button runs validation, which submits only when the device is connected and
 * both a state and a district are set. A shared loading overlay is shown around each load and
 * submission.
 */
using Acr.UserDialogs;
using PotatoNotificationApp2.Models;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PotatoNotificationApp2.Views.UserRegistration
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddressPage : ContentPage
    {
        List<State> states = new List<State>();
        List<District> districts = new List<District>();
        /// <summary>
        /// A value of 0 means no district is chosen, and checkValidFields rejects it.
        /// </summary>
        int districtid;
        /// <summary>
        /// Filled from tvUnit during validation and sent as the user's Block.
        /// </summary>
        string Unit;
        string StateName;
        string selectlanguage;
        /// <summary>
        /// Kept as a string and turned back into an int with Convert.ToInt32 when the request is
        /// built.
        /// </summary>
        string userid;
        string phonenumber;
        public AddressPage(string PhoneNumber,int UserId)
        {
            InitializeComponent();
            // States hides this overlay once the state list has been assigned.
            UserDialogs.Instance.ShowLoading("Loading Please Wait");
            // The language defaults to "en". Only "bng" replaces the XAML labels; any other value
            // keeps them.
            selectlanguage = Preferences.Get("Language", "en");
            if (selectlanguage == "bng")
            {
                txtcreate.Text = "অ্যাকাউন্ট তৈরী করুন";
                txthead.Text = "আপনার প্রবেশ করা মোবাইল নম্বর হল পাসওয়ার্ড";
                txtstate.Text = "রাজ্য ";
                txtdistrict.Text = "জেলা";
                txtunit.Text = "ইউনিট / ব্লক / থানা";
                txtnext.Text = "পরবর্তী";
            }
            phonenumber = PhoneNumber;
            userid = UserId.ToString();
            // States is async void, so the constructor returns before the states arrive.
            States();
        }
        public async void States()
        {
            states = await State.GetAllStates();
            statePicker.ItemsSource = states;
            UserDialogs.Instance.HideLoading();
        }
        public async void Districts(string statename)
        {
            UserDialogs.Instance.ShowLoading("Loading Please Wait");
            // Replacing the district list here lets the district picker report a null selection,
            // which the handler below turns into districtid 0.
            districts = await District.GetAllDistrictsByState(statename);
            districtPicker.ItemsSource = districts;
            UserDialogs.Instance.HideLoading();
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            checkValidFields();
        }

        private void statePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            State state = statePicker.SelectedItem as State;
            // Saved for validation, which treats "-SELECT-", an empty string or null as no state.
            StateName = state.state;
            Districts(state.state);
        }

        private void districtPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            District district = districtPicker.SelectedItem as District;
            // A null item, such as after the list is replaced, resets districtid to 0 so
            // validation asks for a district again.
            if (district != null)
            {
                districtid = district.DistrictId;
            }
            else
            {
                districtid = 0;
            }
        }

        private void checkValidFields()
        {
            UserDialogs.Instance.ShowLoading("Loading Please Wait");
            try
            {
                // A null or blank entry becomes "", so the unit is optional.
                if (string.IsNullOrEmpty(tvUnit.Text))
                {
                    Unit = "";
                }
                else
                {
                    Unit = tvUnit.Text;
                }
                // When offline, the overlay is hidden and nothing is sent or shown.
                if (CrossConnectivity.Current.IsConnected)
                {
                    if (StateName == "-SELECT-" || StateName == "" || StateName == null)
                    {
                        DisplayAlert("Alert", "Please select State", "OK");
                        UserDialogs.Instance.HideLoading();
                    }
                    else if (districtid==0)
                    {
                        DisplayAlert("Alert", "Please select District", "OK");
                        UserDialogs.Instance.HideLoading();
                    }
                    else
                    {
                        // registraionAddress hides the overlay itself on each of its paths.
                        registraionAddress();
                    }
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                }
            }
            catch (Exception er)
            {
                DisplayAlert("Alert", er.Message, "OK");
                UserDialogs.Instance.HideLoading();
            }
        }
        private async void registraionAddress()
        {
            UserDialogs.Instance.ShowLoading("Loading Please Wait");
            try
            {
                User us = new User();
                User Response = new User();

                us.Block = Unit;
                us.DistrictId = districtid;
                us.UserId = Convert.ToInt32(userid);
                us.selectlanguage = selectlanguage;
                try
                {
                    Response = await User.UserAddressRegistration(us);

                    // A nonzero UserId in the response means the address was saved; that id and
                    // the phone number go to the next page. Otherwise the response's Msg is shown.
                    if (Response.UserId!=0)
                    {
                        UserDialogs.Instance.HideLoading();
                        await Navigation.PushAsync(new UserInfoDetailsActivity(phonenumber, Response.UserId));
                    }
                    else
                    {
                        await DisplayAlert("Alert", Response.Msg, "OK");
                        UserDialogs.Instance.HideLoading();
                    }


                }
                catch (Exception ex)
                {
                    UserDialogs.Instance.HideLoading();
                    await DisplayAlert("Alert", ex.Message, "OK");
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }
    }
}
