/*
 * Lets the user pick a state, then a district from the list loaded for that state, and enter a
 * phone number, saving each choice to Preferences before opening BusinessProfile. The constructor
 * starts the state load, choosing a state stores its name and starts the district load, and
 * choosing a district stores its id.
 */
using Newtonsoft.Json.Linq;
using PotatoNotificationApp2.CustomControls;
using PotatoNotificationApp2.Models;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class refinedpage : ContentPage
    {
        List<State> states = new List<State>();
        List<District> districts = new List<District>();
        public refinedpage()
        {
            InitializeComponent();

            // Not awaited, so the state picker stays empty until the reply arrives.
            States();
        }
        public async void States() //To populate the states:
        {
            states = await State.GetAllStates();
            statePicker.ItemsSource = states;
        }
        public async void Districts(string statename)  //To populate the districts:
        {
            // The field takes every reply, even one the check below then drops.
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
            // The name is saved before its districts arrive.
            Preferences.Set("BpStatename", s.state);
            Districts(s.state);
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            Preferences.Set("BpPhonenumber", txtPhnNo.Text);
            // Both values are saved before navigation, so they are already set when
            // BusinessProfile is constructed.
            Preferences.Set("Bpmove", "1");
            await Navigation.PushAsync(new BusinessProfile());
        }

        private void districtPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            District selected = districtPicker.SelectedItem as District;
            // Nothing is saved while no district is selected.
            if (selected == null)
                return;
            Preferences.Set("Bpdistrictid", selected.DistrictId.ToString());
        }
    }
}
