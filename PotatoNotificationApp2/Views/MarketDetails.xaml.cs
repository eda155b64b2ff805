/*
 * Search page: the user picks a state and district and enters a merchant name or phone number, and
 * the page loads a server-built result page into a WebView. The constructor starts loading states,
 * and choosing a state loads that state's districts into the second picker. The search button
 * checks the inputs, then SearchUserList turns them into query parameters on one URL. When the
 * WebView finishes navigating, its height is set to the page's scroll height.
 */
using System;
using System.Collections.Generic;
using PotatoNotificationApp2.Models;
using PotatoNotificationApp2.Views.MainMenu;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;

namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MarketDetails : ContentPage
    {

        /// <summary>
        /// Filled asynchronously; the picker lists stay empty until each fetch returns.
        /// </summary>
        List<State> states = new List<State>();
        List<District> districts = new List<District>();
        

        public MarketDetails()
        {
            InitializeComponent();
            // States is async void, so the constructor does not wait for it, and the screen lock
            // below runs before the states arrive.
            States();
            DependencyService.Get<IScreenLockService>().LockScreen();
        }

        /// <summary>
        /// Get All States
        /// </summary>
        public async void States()
        {
            states = await State.GetAllStates();
            statePicker.ItemsSource = states;
        }

        public async void Districts(string statename)
        {
            districts = await District.GetAllDistrictsByState(statename);
            // A reply for a state no longer picked is dropped, so a slower earlier reply can't
            // replace the districts of the state picked last.
            if ((statePicker.SelectedItem as State)?.state != statename)
                return;
            districtPicker.ItemsSource = districts;
           
        }

        private void statePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            State s = statePicker.SelectedItem as State;
            Districts(s.state);
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            State s = statePicker.SelectedItem as State;
          
            // Only null text counts as empty here, so a field cleared to an empty string counts as
            // filled and the search goes ahead.
            if (txtUserName.Text == null && txtMobileNo.Text == null && statePicker.SelectedIndex == -1 && districtPicker.SelectedIndex == -1)
            {
                DisplayAlert("Alert", "Please Enter any field Merchant Name or Phone Number or select state field", "ok");
            }
            else if(s != null && s.state == "West Bengal" && districtPicker.SelectedIndex == -1)
            {
                // Reached only when West Bengal is chosen with no district; other states may be
                // searched without one.
                DisplayAlert("Alert", "Please Select District..", "ok");
            }
            else
            {
                SearchUserList();
            }
        }


        private async void SearchUserList()
        {
            UserDialogs.Instance.ShowLoading("Loading Please Wait");
            string state;
            string mobileno = txtMobileNo.Text;
            string username = txtUserName.Text;
            int districtid;
            State stateselect = statePicker.SelectedItem as State;
            District districtselect = districtPicker.SelectedItem as District;

            // A missing district is sent as DistrictId=0.
            if (districtselect == null)
            {
                districtid = 0;
            }
            else
            {
                districtid = districtselect.DistrictId;
            }

            // Index 0 is treated like no selection: the state goes out empty and any district is
            // dropped, giving for example ...&StateName=&DistrictId=0.
            if (statePicker.SelectedIndex == 0 || statePicker.SelectedIndex == -1)
            {
                districtid = 0;
                state = string.Empty;
            }
            else
            {
                state = stateselect.state;
            }
            // Each text value is URL-escaped and null becomes empty, so a name with spaces or an
            // ampersand can't break the query string.
            string url = "http://api.market-search.example/Home/GetUserDetails?ContactNo=" + Uri.EscapeDataString(mobileno ?? string.Empty) + "&Name=" + Uri.EscapeDataString(username ?? string.Empty) + "&StateName=" + Uri.EscapeDataString(state ?? string.Empty) + "&DistrictId=" + districtid;

            webView1.Source = url;
            // The loading dialog closes once Source is set, not when the page has finished
            // loading.
            UserDialogs.Instance.HideLoading();
        }

        protected override bool OnBackButtonPressed()
        {
            // Replaces the whole main page with the menu; returning true stops the default back
            // handling from also running.
            Application.Current.MainPage = new MenuMasterPage();
            return true;
        }


        async void OnWebViewNavigated(object sender, WebNavigatedEventArgs e)
        {
            try
            {
                // The script's result comes back as a string; if it does not parse as an integer,
                // the height is left as it was.
                var result = await webView1.EvaluateJavaScriptAsync("document.body.scrollHeight;");
                if (int.TryParse(result, out var height))
                {
                    webView1.HeightRequest = height;
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged, and the WebView keeps its current height.
                Console.WriteLine("Error setting WebView height: " + ex.Message);
            }
        }

    }

}
