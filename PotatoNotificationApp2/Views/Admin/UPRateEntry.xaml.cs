/*
 * Lets an admin pick a market, load its current UP potato rates and save or update them. The
 * constructor opens a loading dialog and starts BindBlocks, which fills the picker. Picking an
 * item stores its BlockWithStateId in a field. The search button requires that id to be nonzero,
 * then reveals the entry frame with today's date and loads that market's rates. The save button
 * copies both rate boxes into fields, and SaveRate sends them with the stored id and the UserId
 * preference.
 */
using PotatoNotificationApp2.Models;
using System;
using System.Collections.Generic;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Plugin.Connectivity;
using Acr.UserDialogs;
using Newtonsoft.Json;
using PotatoNotificationApp2.CustomControls;

namespace PotatoNotificationApp2.Views.Admin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UPRateEntry : ContentPage
    {
        string UserId, MesAleart, BlockName, NewPotatoMarketEntry;
        /// <summary>
        /// BlockWithStateId stays 0 until a picker item is chosen, and search_Clicked treats 0 as
        /// no selection; highrate and lowrate are written by CheckingRateField just before SaveRate
        /// reads them.
        /// </summary>
        int BlockWithStateId = 0; string highrate, lowrate;
        List<BlockMaster> blocks = new List<BlockMaster>();
        List<BlockMaster> blockmarkets = new List<BlockMaster>();
        public UPRateEntry()
        {
            InitializeComponent();
            UserDialogs.Instance.ShowLoading("Loading Please Wait");
            frmentry.IsVisible = false;
            // Defaults to "0" when no UserId preference is stored; SaveRate later parses this
            // value into CreatedBy.
            UserId = Preferences.Get("UserId", "0");
            // Not awaited: BindBlocks is async void, so the constructor returns while the list
            // loads, and the loading dialog stays up until BindBlocks hides it.
            BindBlocks();
        }
        async void BindBlocks()
        {
            try
            {
                // The same lookup is called with 0 here to fill the picker, and with the chosen
                // market's id in SearchBlockMasterRate.
                blocks = await BlockMaster.GetAllUPPotatoRateBlocks(0);
                if (blocks != null)
                {
                    todayPicker.ItemsSource = blocks;
                    // The loading dialog opened in the constructor is hidden once the call ends;
                    // a null list or an exception is shown as a failure.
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
            // Kept in a field so search_Clicked can check that a market was chosen and SaveRate
            // can send its id.
            BlockWithStateId = selectedblock.BlockWithStateId;
            BlockName = selectedblock.BlockName;
        }
        async void search_Clicked(object sender, EventArgs e)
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
                    txtdate.Text = today.ToString("D");
                    // Not awaited; SearchBlockMasterRate hides the loading dialog itself when the
                    // rates arrive or the lookup fails.
                    SearchBlockMasterRate(BlockWithStateId);
                }
            }
            else
            {
                await DisplayAlert("No Internet!!!", "Please Check Your Internet Connection", "ok");
            }

        }
        async void SearchBlockMasterRate(int BlockWithStateId)
        {
            try
            {
                
                blockmarkets = await BlockMaster.GetAllUPPotatoRateBlocks(BlockWithStateId);
                // Only the first returned row is read; a failed lookup or an empty list throws
                // here, and the catch reports it.
                int blockWithStateId = blockmarkets[0].BlockWithStateId;
                string bond = blockmarkets[0].Bond; string avg = blockmarkets[0].Avg;
                string memberName = blockmarkets[0].MemberName;

                if (blockWithStateId > 0)
                {

                    // The button reads UPDATE when either rate already has text, e.g. bond "1200"
                    // with avg "" still counts as an existing entry; only when both are empty does
                    // it read SAVE.
                    if (bond != "" || avg != "")
                    {
                        // Bond goes to the low-rate box and Avg to the high-rate box; SaveRate
                        // maps them back the same way.
                        txtLowRate.Text = bond;
                        txtHighRate.Text = avg;
                        txtupdatedby.Text = "Entry By " + memberName;
                        btnSave.Text = "UPDATE";
                        UserDialogs.Instance.HideLoading();
                    }
                    else
                    {
                        txtLowRate.Text = bond;
                        txtHighRate.Text = avg;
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
        private void CheckingRateField()
        {
            string highRateText = txtHighRate.Text; string lowRateText = txtLowRate.Text;
            // A null or empty box becomes "", so SaveRate sends empty strings rather than null for
            // the two rates.
            highrate = string.IsNullOrEmpty(highRateText) ? "" : txtHighRate.Text;
            lowrate = string.IsNullOrEmpty(lowRateText) ? "" : txtLowRate.Text;
            // SaveRate is async void and not awaited, so the click handler returns before the save
            // finishes.
            SaveRate();
        }
        private void btnSave_Clicked(object sender, EventArgs e)
        {
            CheckingRateField();
        }
        async void SaveRate()
        {
            UserDialogs.Instance.ShowLoading("Loading Please Wait");
            BlockMaster PotatoRate = new BlockMaster();
            PotatoRate.Bond = lowrate;
            PotatoRate.Avg = highrate;
            PotatoRate.BlockWithStateId = BlockWithStateId;
            // The UserId preference read in the constructor becomes CreatedBy; the default "0"
            // parses to 0.
            PotatoRate.CreatedBy = int.Parse(UserId);
            try
            {
                string success = await BlockMaster.AddUPPotatoRate_Save(PotatoRate);
                // A non-null reply from the save call is shown to the user as it is; null is
                // reported as a generic failure.
                if (success != null)
                {
                    UserDialogs.Instance.HideLoading();
                    await DisplayAlert("Message", success, "OK");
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
