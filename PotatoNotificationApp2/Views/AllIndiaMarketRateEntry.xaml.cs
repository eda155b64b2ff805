/*
 * Lets a user pick a market from a picker, look up that market's stored low and high rates, and
 * save or update them. The constructor shows a loading dialog and starts BindBlocks, which fills
 * the picker. Choosing an item stores its BlockWithStateId, which the search and the save both
 * read. Search shows the entry frame and fetches the current rates, which set the button to SAVE
 * or UPDATE. Saving copies the two text fields into highrate and lowrate, then SaveRate posts
 * them. Each async step hides the loading dialog on every path it takes.
 */
using PotatoNotificationApp2.CustomControls;
using PotatoNotificationApp2.Models;
using PotatoNotificationApp2.Models.Services;
using System;
using System.Collections.Generic;
using Acr.UserDialogs;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AllIndiaMarketRateEntry : ContentPage
    {
        string UserId, MesAleart, BlockName, NewPotatoMarketEntry;

        int BlockWithStateId;

        string BlockNames;
        int userid, NEWPOTATORATEID;

        string UserName, MobileNo, Password;
        string highrate, lowrate;
        /// <summary>
        /// Holds the picker's items; replaced by the awaited result in BindBlocks.
        /// </summary>
        List<BlockMaster> blocks = new List<BlockMaster>();
        /// <summary>
        /// Rates returned for the selected market; only the first element is read.
        /// </summary>
        List<BlockMaster> blockmarkets = new List<BlockMaster>();
        public AllIndiaMarketRateEntry()
        {
            InitializeComponent();
            UserDialogs.Instance.ShowLoading("Loading Please Wait");
            frmentry.IsVisible = false;
            // With no stored preference, UserId is "0", so SaveRate then sends CreatedBy as 0.
            UserId = Preferences.Get("UserId", "0");

            BindBlocks();
        }


        /// <summary>
        /// Runs from the constructor without being awaited. If GetAllBlocks returns null or throws,
        /// the loading dialog shown in the constructor is hidden and the failure is shown.
        /// </summary>
        private async void BindBlocks()
        {
            try
            {
                blocks = await BlockMaster.GetAllBlocks();
                if (blocks != null)
                {
                    blockPicker.ItemsSource = blocks;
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


        private void blockPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            var selected = blockPicker.SelectedItem as BlockMaster;
            // Kept in a field so search_Clicked and SaveRate use the last market chosen.
            BlockWithStateId = selected.BlockWithStateId;
            BlockNames = selected.BlockName;
        }

        private void search_Clicked(object sender, EventArgs e)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // BlockWithStateId keeps the int default 0 until the picker fires, so 0 means no
                // market has been chosen yet.
                if (BlockWithStateId == 0)
                {
                    DisplayAlert("Message", "Please select Market", "ok");
                }
                else
                {
                    UserDialogs.Instance.ShowLoading("Loading Please Wait");
                    // The entry frame becomes visible before the rates arrive, and the fields stay
                    // empty until SearchBlockMasterRate fills them.
                    frmentry.IsVisible = true;
                    DateTime dt = System.DateTime.Today;
                    // "D" is the long date pattern of the current culture, so the text follows the
                    // device's language settings.
                    txtdate.Text = dt.ToString("D");
                    // Not awaited; the loading dialog shown just above is hidden inside
                    // SearchBlockMasterRate.
                    SearchBlockMasterRate(BlockWithStateId);
                }
            }
            else
            {
                DisplayAlert("No Internet!!!", "Please Check Your Internet Connection", "ok");
            }
        }

        private async void SearchBlockMasterRate(int BlockWithStateId)
        {
            try
            {
                blockmarkets = await MemberHttpServices.BlockMasterMarketRate_Get_ByBlockId(BlockWithStateId);
                // A null or empty result makes this indexing throw, which the catch turns into an
                // alert that shows the exception message.
                var blkstatid = blockmarkets[0].BlockWithStateId;
                var bondRate = blockmarkets[0].Bond;
                var avgRate = blockmarkets[0].Avg;
                var ename = blockmarkets[0].MemberName;
                if (blkstatid > 0)
                {
                    // A single non-empty rate counts as an existing entry. For example, Bond
                    // "1200" with Avg "" leads to UPDATE, while both "" leads to SAVE.
                    if (bondRate != "" || avgRate != "")
                    {
                        // Bond goes in the low-rate field and Avg in the high-rate field, the same
                        // mapping SaveRate uses when it writes them back.
                        txtLowRate.Text = bondRate;
                        txtHighRate.Text = avgRate;

                        txtupdatedby.IsVisible = true;
                        txtupdatedby.Text = "Entry By " + ename;
                        // Only the label changes; btnSave_Clicked calls the same save method for
                        // SAVE and UPDATE.
                        btnSave.Text = "UPDATE";
                        UserDialogs.Instance.HideLoading();
                    }
                    else
                    {
                        txtLowRate.Text = bondRate;
                        txtHighRate.Text = avgRate;


                        // The label is hidden here; the other branch shows it again.
                        txtupdatedby.IsVisible = false;
                        txtupdatedby.Text = "";

                        btnSave.Text = "SAVE";
                        UserDialogs.Instance.HideLoading();
                    }
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                    await DisplayAlert("Error", "Error occured.Please try again later!", "OK");
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Error", ex.Message, "OK");
            }
        }

        private void btnSave_Clicked(object sender, EventArgs e)
        {
            var highratetxt = txtHighRate.Text;
            var lowratetxt = txtLowRate.Text;
            // A null or empty field is stored as "", so an untouched field is sent as an empty
            // rate.
            highrate = (string.IsNullOrEmpty(highratetxt) ? "" : txtHighRate.Text);
            lowrate = (string.IsNullOrEmpty(lowratetxt) ? "" : txtLowRate.Text);

            SaveRate();
        }

        private async void SaveRate()
        {
            UserDialogs.Instance.ShowLoading("Loading Please Wait");
            BlockMaster blockMasterRate = new BlockMaster();
            blockMasterRate.Bond = lowrate;
            blockMasterRate.Avg = highrate;
            blockMasterRate.BlockWithStateId = BlockWithStateId;
            // UserId is the string read from Preferences in the constructor, converted back to an
            // int for the request.
            blockMasterRate.CreatedBy = int.Parse(UserId);

            try
            {
                var result = await MemberHttpServices.BlockMasterMarketRate_Save(blockMasterRate);
                if (result != null)
                {
                    UserDialogs.Instance.HideLoading();
                    // Any non-null reply from the service is shown to the user as it is.
                    await DisplayAlert("Message", result, "OK");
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
