/*
 * Lets a user pick a district and then one of its units, loads that unit's current market and bond
 * rates into editable boxes, and saves the edited values. The constructor starts the district
 * load, and choosing a district loads its units. Button_Clicked checks the connection and both
 * selections, reveals the entry frame and calls SearchMarketRate, which fills the boxes and stores
 * the two record ids. btnSave_Clicked parses the boxes through CheckingRateField, and SaveRate
 * sends the parsed values with whatever ids the last search stored, so a search should come before
 * a save.
 */
using PotatoNotificationApp2.Models;
using System;
using System.Collections.Generic;
using Acr.UserDialogs;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;

namespace PotatoNotificationApp2.Views.Admin

{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class UnitWiseMarketEntry : ContentPage

    {

        /// <summary>
        /// Set from the chosen unit; SearchMarketRate puts it in the entry heading.
        /// </summary>
        public string unitname;

        /// <summary>
        /// Stays 0 while no unit is chosen; checkingfield refuses to search on 0, and SaveRate
        /// sends it as UnitId.
        /// </summary>
        public int unitid;

        /// <summary>
        /// Stays 0 until a district is chosen, which checkingfield treats as no selection.
        /// </summary>
        public int districtid;

        List<DistrictMaster> districts = new List<DistrictMaster>();

        List<Unit> units = new List<Unit>();

        int DistrictId;

        int UnitId;

        /// <summary>
        /// Rate record id from the last search; 0 means none was found, and SearchMarketRate then
        /// blanks the rate boxes.
        /// </summary>
        int UnitWiseMarketRateId;

        int dryingpkt;

        /// <summary>
        /// Bond price id from the last search, with 0 handled the same way for the bond boxes.
        /// </summary>
        int BondPriceId;

        /// <summary>
        /// Sent as CreatedBy on save.
        /// </summary>
        int userid;

        /// <summary>
        /// This and the next three decimals are written by CheckingRateField and read by SaveRate.
        /// </summary>
        decimal highrate;

        decimal lowrate;

        decimal bondhighrate;

        decimal bondlowrate;

        public UnitWiseMarketEntry()

        {

            InitializeComponent();

            // This loading dialog stays up until Districts hides it after the list arrives.
            UserDialogs.Instance.ShowLoading("Loading Please Wait");

            // A missing "UserId" preference falls back to "0", so userid becomes 0.
            userid = Convert.ToInt32(Preferences.Get("UserId", "0"));

            // The entry frame stays hidden until checkingfield accepts a district and unit.
            frmentry.IsVisible = false;

            // Districts is async void and is not awaited, so the constructor returns before the
            // list is bound.
            Districts();

        }

        /// <summary>
        /// Fetches every district, binds the picker, then hides the loading dialog the constructor
        /// opened.
        /// </summary>
        public async void Districts()

        {

            districts = await DistrictMaster.GetAllDistrictMaster();

            districtPicker.ItemsSource = districts;

            UserDialogs.Instance.HideLoading();

        }

        private void districtPicker_SelectedIndexChanged(object sender, EventArgs e)

        {

            // BindUnit hides this dialog on each of its paths.
            UserDialogs.Instance.ShowLoading("Loading Please Wait");

            DistrictMaster district = districtPicker.SelectedItem as DistrictMaster;

            districtid = district.DistrictId;

            BindUnit(district.DistrictId);

        }

        /// <summary>
        /// The catch here receives parse errors thrown by CheckingRateField. SaveRate is async void
        /// and handles its own errors.
        /// </summary>
        private void btnSave_Clicked(object sender, EventArgs e)

        {

            try

            {

                CheckingRateField();

            }

            catch (Exception ex)

            {

                DisplayAlert("Message", ex.Message, "OK");

            }

        }

        /// <summary>
        /// Replaces the unit list for the district. A non-empty result becomes the picker's source;
        /// every path ends by hiding the loading dialog.
        /// </summary>
        private async void BindUnit(int districtid)

        {

            try

            {

                units = await Unit.Unit_GetAll_ByDistrictId(districtid);


                if (units.Count > 0)

                {


                    unitPicker.ItemsSource = units;

                    UserDialogs.Instance.HideLoading();

                }

                else

                {

                    await DisplayAlert("error", "error", "error");

                    UserDialogs.Instance.HideLoading();

                }

            }

            catch (Exception ex)

            {

                await DisplayAlert("error", ex.Message, "ok");

                UserDialogs.Instance.HideLoading();

            }

        }

        private void unitPicker_SelectedIndexChanged(object sender, EventArgs e)

        {

            Unit unit = unitPicker.SelectedItem as Unit;

            if (unit != null)

            {

                unitid = unit.UnitId;

                unitname = unit.UnitName;

            }

            else

            {

                // A new district's list clears the selection, so no unit of the old district
                // stays chosen.
                unitid = 0;

            }

        }

        private void Button_Clicked(object sender, EventArgs e)

        {

            checkingfield();

        }


        /// <summary>
        /// Checks the connection first, then the district, then the unit, and shows one message for
        /// the first check that fails. Only when all three pass does it open the frame and start
        /// the search.
        /// </summary>
        private void checkingfield()

        {

            var connectivity = CrossConnectivity.Current;

            if (connectivity.IsConnected == false)

            {

                DisplayAlert("No Internet!!!", "Please Check Your Internet Connection", "ok");

            }

            else

            {

                if (districtid == 0)

                {

                    DisplayAlert("Message", "Please select district", "ok");

                }

                else if (unitid == 0)

                {

                    DisplayAlert("Message", "Please select Unit", "ok");

                }

                else

                {

                    UserDialogs.Instance.ShowLoading("Loading Please Wait");

                    frmentry.IsVisible = true;

                    DateTime date = DateTime.Today;

                    // "D" is the long date pattern of the current culture.
                    txtdate.Text = date.ToString("D");

                    // Not awaited; SearchMarketRate hides the loading dialog opened above.
                    SearchMarketRate(unitid);

                }

            }

        }


        /// <summary>
        /// Fills two independent groups: the rate boxes keyed by UnitWiseMarketRateId and the bond
        /// boxes keyed by BondPriceId, where an id of 0 blanks its group. The button reads "Save"
        /// only when both ids are 0, and "Update" otherwise. Example: rate id 5 and bond id 0 fill
        /// the rate boxes, blank the bond boxes and leave "Update".
        /// </summary>
        private async void SearchMarketRate(int unitId)

        {

            txt_marketrate_entry.Text = unitname + " Market Rate Entry";

            try

            {

                UnitWiseMarketRateViewModel unitratevm = await UnitWiseMarketRateViewModel.UnitWiseMarketRate_Get_ByUnitId(unitId);


                UnitWiseMarketRateId = unitratevm.UnitWiseMarketRateId;

                BondPriceId = unitratevm.BondPriceId;

                if (UnitWiseMarketRateId == 0)

                {

                    txtLowRate.Text = "";

                    txtHighRate.Text = "";

                    txtRealeasePckt.Text = "";

                    txtupdatedby.Text = "";

                    UserDialogs.Instance.HideLoading();

                }

                else

                {

                    txtHighRate.Text = unitratevm.TakeHighRate.ToString();

                    txtLowRate.Text = unitratevm.TakeLowRate.ToString();

                    // When both records exist, the bond branch below writes this box again from
                    // the same Msg.
                    txtupdatedby.Text = unitratevm.Msg.ToString();

                    txtRealeasePckt.Text = unitratevm.Drying_pkts.ToString();

                    btnSave.Text = "Update";

                    UserDialogs.Instance.HideLoading();

                }


                if (BondPriceId == 0)

                {

                    txtBondLowRate.Text = "";

                    txtBondHighRate.Text = "";

                    UserDialogs.Instance.HideLoading();

                }

                else

                {

                    txtBondHighRate.Text = unitratevm.TakeBondHighRate.ToString();

                    txtBondLowRate.Text = unitratevm.TakeBondLowRate.ToString();

                    txtupdatedby.Text = unitratevm.Msg.ToString();

                    btnSave.Text = "Update";

                    UserDialogs.Instance.HideLoading();

                }


                if (BondPriceId == 0 && UnitWiseMarketRateId == 0)

                {

                    btnSave.Text = "Save";

                    UserDialogs.Instance.HideLoading();

                    return;

                }


                btnSave.Text = "Update";

                UserDialogs.Instance.HideLoading();


            }

            catch (Exception ex)

            {

                UserDialogs.Instance.HideLoading();

                await DisplayAlert("Message", ex.Message, "OK");

            }

        }




        /// <summary>
        /// Parses all five boxes in order and then calls SaveRate. If one of them throws, SaveRate
        /// is skipped, but the fields parsed before it keep their new values.
        /// </summary>
        private void CheckingRateField()

        {


            string highrate1 = txtHighRate.Text;

            string lowrate1 = txtLowRate.Text;

            string highbond1 = txtBondHighRate.Text;

            string lowbond1 = txtBondLowRate.Text;

            string realeasepkt = txtRealeasePckt.Text;


            // A blank or null box counts as 0. Other text goes to Convert.ToDecimal with the
            // current culture, so "12.5" gives 12.5 and letters throw a FormatException, which
            // btnSave_Clicked shows instead of saving.
            highrate = (highrate1 == null || highrate1.Equals("")) ? 0 : Convert.ToDecimal(txtHighRate.Text);

            lowrate = (lowrate1 == null || lowrate1.Equals("")) ? 0 : Convert.ToDecimal(txtLowRate.Text);

            bondhighrate = (highbond1 == null || highbond1.Equals("")) ? 0 : Convert.ToDecimal(txtBondHighRate.Text);

            bondlowrate = (lowbond1 == null || lowbond1.Equals("")) ? 0 : Convert.ToDecimal(txtBondLowRate.Text);

            // Drying packets go through Convert.ToInt32, so a decimal such as "2.5" throws instead
            // of being rounded.
            dryingpkt = (realeasepkt == null || realeasepkt.Equals("")) ? 0 : Convert.ToInt32(txtRealeasePckt.Text);


            SaveRate();

        }


        /// <summary>
        /// Builds the view model from the parsed fields, the stored ids and userid, then shows the
        /// result returned by the save call.
        /// </summary>
        private async void SaveRate()

        {

            UserDialogs.Instance.ShowLoading("Loading Please Wait");

            UnitWiseMarketRateViewModel unitratevm = new UnitWiseMarketRateViewModel();


            unitratevm.HighRate = highrate;


            unitratevm.LowRate = lowrate;


            unitratevm.BondHighRate = bondhighrate;


            unitratevm.BondLowRate = bondlowrate;


            unitratevm.CreatedBy = userid;


            unitratevm.UnitId = unitid;


            // Both ids come from the last SearchMarketRate and are 0 when no record was found.
            unitratevm.UnitWiseMarketRateId = UnitWiseMarketRateId;


            unitratevm.BondPriceId = BondPriceId;


            unitratevm.Drying_pkts = dryingpkt;





            try

            {

                string status = await UnitWiseMarketRateViewModel.UnitWiseMarketRate_Save(unitratevm);


                // A non-null status is shown as the message, and the updated-by box then shows the
                // stored "UserName" preference, or blank if it is unset.
                if (status != null)

                {

                    UserDialogs.Instance.HideLoading();

                    await DisplayAlert("Message", status, "OK");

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

                UserDialogs.Instance.HideLoading();

                await DisplayAlert("Message", ex.Message, "OK");

            }

        }


    }

}
