/*
 * Shows a list of events loaded from NewEvent.GetAllEventByDate, first with no dates given and
 * then for the range chosen in two date pickers. Both loads put a non-null result into
 * listViewEvents and show an alert for a null result or an exception. The back button is
 * overridden to swap in the main menu.
 */
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PotatoNotificationApp2.Models;
using PotatoNotificationApp2.CustomControls;

namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpecialEvent : ContentPage
    {
        public SpecialEvent()
        {
            InitializeComponent();
            // ConnectApi is async void and not awaited, so the constructor finishes before loading
            // does; its errors surface only as alerts.
            ConnectApi();

            DependencyService.Get<IScreenLockService>().UnlockScreen();
        }

        public async void ConnectApi()
        {
            try
            {
                List<Models.NewEvent> response = await Models.NewEvent.GetAllEventByDate("", "");
                if (response != null)
                {
                    listViewEvents.ItemsSource = response;
                }
                else
                {
                    await DisplayAlert("Alert", "No Data Found", "OK");
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "OK");
            }
        }

        private async void btnSearch_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Each date is formatted with its own picker's Format string, so the text sent
                // changes if that format changes.
                List<Models.NewEvent> response = await Models.NewEvent.GetAllEventByDate(dateFromPicker.Date.ToString(dateFromPicker.Format), dateToPicker.Date.ToString(dateToPicker.Format));
                if (response != null)
                {
                    listViewEvents.ItemsSource = response;
                }
                else
                {
                    await DisplayAlert("Alert", "No Data Found", "OK");
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "OK");
            }
        }
        protected override bool OnBackButtonPressed()
        {

            // Replacing MainPage and returning true keeps the default back handling from running.
            Application.Current.MainPage = new Views.MainMenu.MenuMasterPage();
            return true;
        }
    }
}
