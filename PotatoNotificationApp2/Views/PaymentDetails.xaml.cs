/*
 * Shows the signed-in user's payment records in a list and opens a billing web page for a tapped
 * record. The constructor shows a loading overlay, checks connectivity, then starts the fetch,
 * which fills the list from the user id stored in preferences and hides the overlay on each path.
 * A tapped row's transaction id goes into a URL opened in the system browser. The back button
 * swaps the main page for the menu.
 */
using PotatoNotificationApp2.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Plugin.Connectivity;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PaymentDetails : ContentPage
	{
        /// <summary>
        /// Starts as an empty list until the fetch assigns its result, which can be null.
        /// </summary>
        List<PaymentDetailsViewModel> paymentobj = new List<PaymentDetailsViewModel>();
        public PaymentDetails()
        {
            InitializeComponent();
            UserDialogs.Instance.ShowLoading("Loading Please Wait");
            if (!CrossConnectivity.Current.IsConnected)
            {
                DisplayAlert("No Internet!!!", "Please Check Your Internet Connection", "ok");
                UserDialogs.Instance.HideLoading();
                return;
            }
            // Runs as async void, so the constructor returns before data arrives and the overlay
            // stays up until the fetch hides it.
            SearchPaymentDetailsList();
        }

        async void SearchPaymentDetailsList()
        {
            try
            {
                // A missing "UserId" falls back to "0", giving id 0; a non-numeric value makes
                // Convert throw, which the catch shows as an alert.
                paymentobj = await PaymentDetailsViewModel.PaymentDetailsGetByUserId(Convert.ToInt32(Preferences.Get("UserId", "0")));
                if (paymentobj != null)
                {
                    listViewEvents.ItemsSource = paymentobj;
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    await DisplayAlert("Message", "No Data Found", "Ok");
                    UserDialogs.Instance.HideLoading();
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Message", ex.Message, "Ok");
                UserDialogs.Instance.HideLoading();
            }
        }

        void listViewEvents_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                var item = e.Item as PaymentDetailsViewModel;
                var listview = sender as ListView;
                if (listview != null)
                {
                    // Clearing the selection drops the highlight and lets the same row be tapped
                    // again.
                    listview.SelectedItem = null;
                }
                // If the tapped item is not a PaymentDetailsViewModel, item is null and this
                // throws, ending in the generic error alert.
                OpenPaymentUrl(item.TransactionId);
            }
            catch (Exception)
            {
                DisplayAlert("Error", "Something went wrong", "Ok");
                return;
            }
        }

        private async void OpenPaymentUrl(int TransactionId)
        {
            try
            {
                var url = new Uri("https://billing.example/MemberBill.aspx?txnid=" + TransactionId);
                await OpenBrowser(url);
            }
            catch (Exception)
            {
                await DisplayAlert("Error", "Please install chrome Os", "Ok");
                return;
            }
        }

        public async Task OpenBrowser(Uri uri)
        {
            try
            {
                // Any failure to launch is swallowed here, so callers never see an exception from
                // this call.
                await Browser.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception)
            {
            }
        }

        protected override bool OnBackButtonPressed()
        {
            Application.Current.MainPage = new MainMenu.MenuMasterPage();
            // Returning true marks the press as handled, so the default back navigation does not
            // also run.
            return true;
        }
    }
}
