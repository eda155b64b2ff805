/*
 * Shows the signed-in user's complaint history: the constructor shows the activity indicator and
 * starts a load that is not awaited, which fetches complaints by the stored user id, binds them to
 * the list and then hides the indicator.
 */
using PotatoNotificationApp2.Models;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HistoryPage : ContentPage
	{
        public HistoryPage()
		{
			InitializeComponent();
            processbar.IsRunning = true;
            processbar.IsVisible = true;

			GetComplaintListGetByUser();
        }

        private async void GetComplaintListGetByUser()
        {
            List<ComplaintMasterModel> complaintMasterModels = new List<ComplaintMasterModel>();

            // A missing UserId preference gives null, which Convert.ToInt32 turns into 0, so the
            // query then runs for user id 0.
            complaintMasterModels = await ComplaintMasterModel.ComplaintMasterGetByUserId(Convert.ToInt32(Preferences.Get("UserId", null)));

            listViewHistory.ItemsSource = complaintMasterModels;

            processbar.IsRunning = false;
            processbar.IsVisible = false;
        }
    }
}
