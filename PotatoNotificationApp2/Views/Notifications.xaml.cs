/*
 * Page that lists the user's notification history and then updates that history for the stored
 * user; both steps start from the constructor without being awaited.
 */
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using PotatoNotificationApp2.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class Notifications : ContentPage
    {

        public Notifications()
        {
            InitializeComponent();
            // Both calls are async void, so the constructor returns before either finishes, and
            // the fetch and the update can overlap in any order.
            ConnectApi();
            UpdateNotificationid();
        }
        public async void ConnectApi()
        {
            try
            {
                List<NotificationHistory> notifications = await NotificationHistory.NotificationGetAll();
                // An empty list still becomes the source; only null shows the alert.
                if (notifications != null)
                {
                    listViewEvents.ItemsSource = notifications;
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
        public async void UpdateNotificationid()
        {
            // Falls back to "0" when no UserId is stored; a non-numeric value makes the conversion
            // throw, and that is dropped by the empty catch.
            string UserId = Preferences.Get("UserId", "0");

            try
            {
                await NotificationHistory.UpdateNotificationHistory(Convert.ToInt32(UserId));
            }
            catch (Exception)
            {

            }

        }
    }
}
