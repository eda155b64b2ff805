/*
 * Page for entering new-potato market rates. The constructor reads the user id from preferences,
 * hides the entry frame and loads markets into the picker. A pick stores the market id. The search
 * button checks connectivity and that a market is picked, then looks up the stored rate to fill
 * both rate fields and to label the button Save or Update. The save button copies the two fields
 * into highrate and lowrate and posts them with the user id and the rate id from the last lookup,
 * so a lookup must run first or NEWPOTATORATEID stays 0.
 */
using Acr.UserDialogs;
using Plugin.Connectivity;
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
    public partial class NewPotatoMarketRateEntry : ContentPage
    {

        int MarketId;
        string UserId;
        string MesAleart;
        string MarketName;
        string NewPotatoMarketEntry;
        int userid;
        int NEWPOTATORATEID;
        string UserName;
        string MobileNo;
        string Password;
        string highrate;
        string lowrate;
        List<Market> markets = new List<Market>();
        public NewPotatoMarketRateEntry()
        {
            InitializeComponent();
            // The loading dialog is hidden once the market list call ends; a null list or an
            // exception is shown as a failure.
            UserDialogs.Instance.ShowLoading("Loading Please Wait");
            // A missing UserId preference falls back to "0", giving a creator id of 0.
            userid = Convert.ToInt32(Preferences.Get("UserId", "0"));
            // The entry frame stays hidden until a market has been searched.
            frmentry.IsVisible = false;
            BindMarket();


        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            checkingfield();
        }

        private void marketPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            var SelectedItem = marketPicker.SelectedItem as Market;

            // MarketId stays 0 until a market is picked, and checkingfield treats 0 as no
            // selection.
            MarketId = SelectedItem.MarketId;
            MarketName = SelectedItem.MarketName;
        }
        private async void BindMarket()
        {

            try
            {
                markets = await Market.GetAllMarket();

                if (markets != null)
                {
                    marketPicker.ItemsSource = markets;
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                    await DisplayAlert("Message", "Something is Wrong! Try again!", "OK");
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Message", ex.Message, "OK");
            }

        }

        private void checkingfield()
        {
            if (CrossConnectivity.Current.IsConnected == true)
            {
                if(MarketId == 0)
                {
                    DisplayAlert("Message", "Please select Market", "ok");
                    return;
                }
                // The loading dialog shown here is hidden inside SearchMarketRate, on each of its
                // paths.
                UserDialogs.Instance.ShowLoading("Loading Please Wait");
                frmentry.IsVisible = true;
                DateTime date = DateTime.Today;
                // Format "D" gives the current culture's long date pattern for today.
                txtdate.Text = date.ToString("D");

                SearchMarketRate(MarketId);
            }
            else
            {
                DisplayAlert("No Internet!!!", "Please Check Your Internet Connection", "ok");
            }
        }

        private async void SearchMarketRate(int MarketId)
        {
            try
            {
                frmentry.IsVisible = true;
                var rate = await NewPotatoMarketRate.NewPotatoMarketRate_Get_ByMarketId(MarketId);
                // The record's MarketId is taken as the rate id; a value of 0 or less skips
                // filling the fields.
                NEWPOTATORATEID = rate.MarketId;
                string lowRate = rate.NewPotatoBond;
                string AvgRate = rate.NewPotatoAvg;
                if (NEWPOTATORATEID > 0)
                {
                    // A rate counts as present when it is neither null nor "000". For example, a
                    // bond of "000" with an average of "250" takes the Update branch. Both "000"
                    // or null take the Save branch, which still copies the raw values into the
                    // fields.
                    if ((lowRate != "000" && lowRate != null) || (AvgRate != "000" && AvgRate != null))
                    {
                        // The high-rate field shows NewPotatoAvg and the low-rate field shows
                        // NewPotatoBond, the same mapping SaveRate uses when writing back.
                        txtHighRate.Text = AvgRate;
                        txtLowRate.Text = lowRate;
                        txtupdatedby.Text = "Entry By " + rate.MemberName;
                        btnSave.Text = "Update";
                        UserDialogs.Instance.HideLoading();
                    }
                    else
                    {
                        txtHighRate.Text = AvgRate;
                        txtLowRate.Text = lowRate;
                        btnSave.Text = "Save";
                        UserDialogs.Instance.HideLoading();
                        txtupdatedby.Text = "";

                    }
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                }

            }
            catch (Exception ex)
            {
                await DisplayAlert("Message!!!", ex.Message, "ok");
                UserDialogs.Instance.HideLoading();

            }


        }

        private void btnSave_Clicked(object sender, EventArgs e)
        {
            CheckingRateField();
        }

        private void CheckingRateField()
        {
            var highrateentry = txtHighRate.Text;
            var lowrateentry = txtLowRate.Text;
            // Null and empty text both become "", so the saved record never carries a null rate.
            // Any other text is passed on unchanged, with no numeric check.
            if (highrateentry == null || highrateentry == "")
            {
                highrate = "";
            }
            else
            {
                highrate = highrateentry;
            }
            if (lowrateentry == null || lowrateentry == "")
            {
                lowrate = "";
            }
            else
            {
                lowrate = lowrateentry;
            }
            SaveRate();
        }

        private async void SaveRate()
        {
            UserDialogs.Instance.ShowLoading("Loading Please Wait");
            // NEWPOTATORATEID holds whatever the most recent lookup returned, so saving right
            // after looking up a market reuses that id.
            var data = new NewPotatoMarketRate
            {
                NewPotatoBond = lowrate,
                NewPotatoAvg = highrate,
                CreatedBy = userid,
                MarketId = MarketId,
                NewPotatoRateId = NEWPOTATORATEID
            };


            try
            {

                var Status = await NewPotatoMarketRate.NewPotatoMarketRate_Save(data);
                // A non-null status string from the save call is shown to the user as it is.
                if (Status != null)
                {
                    UserDialogs.Instance.HideLoading();
                    await DisplayAlert("Message", Status, "OK");
                    // After a save, the entry label shows the UserName preference, or blank if
                    // none is stored.
                    txtupdatedby.Text = Preferences.Get("UserName", "");
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                    await DisplayAlert("Message", "Something is Wrong! Try again!", "OK");
                }
            }
            catch (Exception ex)
            {
                // Any exception from the save call is shown as its message, after the loading
                // dialog is hidden.
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Message", ex.Message, "OK");
            }
        }
    }
}
