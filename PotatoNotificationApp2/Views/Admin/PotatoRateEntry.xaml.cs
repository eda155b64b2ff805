/*
 * An admin Xamarin.Forms page for entering one market's high and low potato rates. The constructor
 * loads the market list into a picker under a loading dialog, and choosing a market stores its id
 * and name in fields. Search checks the connection and that a market was chosen, then shows the
 * entry frame with today's date. It looks up that market's stored rate to fill the boxes and to
 * label the button SAVE or UPDATE. Save copies the boxes into fields and sends a new BlockMaster
 * built from them, the stored market id and the user id from preferences, then shows the returned
 * message.
 */
using System;
using System.Collections.Generic;
using PotatoNotificationApp2.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using Plugin.Connectivity;

namespace PotatoNotificationApp2.Views.Admin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PotatoRateEntry : ContentPage
    {

        /// <summary>
        /// Stays 0 until a market is picked, and search_Clicked treats 0 as no selection.
        /// </summary>
        int BlockWithStateId;
        string UserId;
        string MesAleart;
        string BlockName;
        string NewPotatoMarketEntry;
        int userid;
        int NEWPOTATORATEID;
        string UserName;
        string MobileNo;
        string Password;
        string highrate;
        string lowrate;

        /// <summary>
        /// blocks holds the picker's list, and blockmarkets holds the rows returned for the chosen
        /// market.
        /// </summary>
        List<BlockMaster> blocks = new List<BlockMaster>();
        List<BlockMaster> blockmarkets = new List<BlockMaster>();
        public PotatoRateEntry()
        {
            InitializeComponent();
            // The loading dialog opened here is hidden once the block list call ends; a failed
            // call says so.
            UserDialogs.Instance.ShowLoading("Loading Please Wait");
            frmentry.IsVisible = false;
            // Falls back to "0" when no user id has been stored; SaveRate later parses this text
            // as an int.
            UserId = Xamarin.Essentials.Preferences.Get("UserId", "0");
            BindBlocks();
        }

        private async void BindBlocks()
        {
            try
            {
                // Passing 0 fetches the full list that fills the picker.
                blocks = await BlockMaster.GetAllPotatoRateBlocks(0);
                if (blocks != null)
                {
                    todayPicker.ItemsSource = blocks;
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

        private void todayPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            BlockMaster selectedblock = todayPicker.SelectedItem as BlockMaster;
            // Id and name are kept in fields so later search and save calls use the last picked
            // market.
            BlockWithStateId = selectedblock.BlockWithStateId;
            BlockName = selectedblock.BlockName;
        }

        private void btnSave_Clicked_1(object sender, EventArgs e)
        {
            CheckingRateField();
        }

        private async void search_Clicked(object sender, EventArgs e)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                if (BlockWithStateId == 0)
                {
                    await DisplayAlert("Message", "Please select Market", "ok");
                }
                else
                {
                    UserDialogs.Instance.ShowLoading("Loading Please Wait");
                    frmentry.IsVisible = true;
                    DateTime today = DateTime.Today;
                    // "D" is the current culture's long date pattern; the date is only displayed
                    // and is not part of the saved rate.
                    txtdate.Text = today.ToString("D");
                    SearchBlockMasterRate(BlockWithStateId);
                }

            }
            else
            {
                await DisplayAlert("No Internet!!!", "Please Check Your Internet Connection", "ok");
            }
        }

        private void CheckingRateField()
        {
            string b = txtHighRate.Text;
            string bb = txtLowRate.Text;
            // Null or empty text becomes "", so both fields always hold a string before SaveRate
            // reads them.
            highrate = (b == null || b.Equals("")) ? "" : txtHighRate.Text;
            lowrate = (bb == null || bb.Equals("")) ? "" : txtLowRate.Text;
            SaveRate();
        }

        private async void SearchBlockMasterRate(int BlockWithStateId)
        {
            try
            {
                blockmarkets = await BlockMaster.GetAllPotatoRateBlocks(BlockWithStateId);
                // Assumes the lookup returns at least one row; a failed lookup or an empty list
                // throws here, and the catch below reports it.
                int bid = blockmarkets[0].BlockWithStateId;
                // These locals hide the fields of the same names; Bond carries the low rate and
                // Avg the high rate, the same mapping SaveRate writes.
                var lowrate = blockmarkets[0].Bond;
                var highrate = blockmarkets[0].Avg;
                var updatedby = blockmarkets[0].MemberName;
                // The boxes and button are only updated when the returned row has a positive id.
                if (bid > 0)
                {

                    // Either rate being non-empty counts as an existing entry, for example Bond
                    // "1200" with Avg "" still shows the entry author and the UPDATE label.
                    if (lowrate != "" || highrate != "")
                    {

                        txtLowRate.Text = lowrate;
                        txtHighRate.Text = highrate;
                        txtupdatedby.Text = "Entry By " + updatedby;
                        btnSave.Text = "UPDATE";
                        UserDialogs.Instance.HideLoading();
                    }
                    else
                    {

                        txtLowRate.Text = lowrate;
                        txtHighRate.Text = highrate;
                        txtupdatedby.Text = " ";
                        btnSave.Text = "SAVE";
                        UserDialogs.Instance.HideLoading();
                    }
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Error", ex.Message, "OK");
            }
        }

        private async void SaveRate()
        {
            UserDialogs.Instance.ShowLoading("Loading Please Wait");
            BlockMaster PotatoRate = new BlockMaster();
            PotatoRate.Bond = lowrate;
            PotatoRate.Avg = highrate;
            PotatoRate.BlockWithStateId = BlockWithStateId;
            // CreatedBy comes from the preference value read in the constructor.
            PotatoRate.CreatedBy = int.Parse(UserId);
            try
            {
                var msg = await BlockMaster.AddPotatoRate_Save(PotatoRate);
                // A null reply is shown as a generic failure, and any other string is shown to the
                // user as it is.
                if (msg != null)
                {
                    UserDialogs.Instance.HideLoading();
                    await DisplayAlert("Message", msg, "OK");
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
    }
}
