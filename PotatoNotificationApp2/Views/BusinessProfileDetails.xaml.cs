/*
 * Shows one business profile as a read-only page built from values the caller passes in. The
 * constructor copies its thirteen strings into a view-model field, then calls BindData, which
 * writes those fields onto the page's image and labels. Each step wraps its work in a loading
 * indicator and turns any exception into an alert dialog instead of letting it escape.
 */
using PotatoNotificationApp2.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Acr.UserDialogs.UserDialogs;
using static Xamarin.Essentials.Permissions;
using static Xamarin.Essentials.FilePicker;
using Acr.UserDialogs;
using System.Net.Http.Headers;
using System.Net.Http;
using Newtonsoft.Json;

namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BusinessProfileDetails : ContentPage
    {
        /// <summary>
        /// Shared state between the constructor, which fills it, and BindData, which reads it; it
        /// is created with the page, so BindData never sees it null.
        /// </summary>
        BusinessProfileViewModel obj = new BusinessProfileViewModel();
        public BusinessProfileDetails(String Name, String CompanyName, String Establishment, String SupplierType, String State, String DistrictName, String Unit, String City, String Mobile, String Email, String GSTNumber, String TurnOver,String ProfilePicturePath)
        {
            // Must run before BindData, because the labels and the image it writes to are created
            // here.
            InitializeComponent();

            try
            {

                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Loading Please Wait");
                {
                    // Order within this block does not matter, since nothing reads the model until
                    // BindData runs.
                    obj.ProfilePicture = ProfilePicturePath;
                    obj.Name = Name;
                    obj.CompanyName = CompanyName;
                    obj.Establishment = Establishment;
                    obj.SupplierType = SupplierType;
                    obj.State = State;
                    obj.DistrictName = DistrictName;
                    obj.Unit = Unit;
                    obj.City = City;
                    obj.Mobile = Mobile;
                    obj.Email = Email;
                    obj.GSTNumber = GSTNumber;
                    obj.TurnOver = TurnOver;

                    // Hidden before BindData, which shows and hides the loading indicator again
                    // itself.
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                    BindData();
                }




            }
            catch (Exception ex)
            {

                // Not awaited because a constructor cannot await, so construction finishes while
                // the alert is still showing.
                DisplayAlert("Alert", ex.Message, "OK");

            }
        }

        /// <summary>
        /// Declared async void only so the catch can await the alert; the constructor cannot await
        /// it, so errors reach the user only through that alert.
        /// </summary>
        private async void BindData()
        {
            try
            {

                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Loading Please Wait");
                {
                    // The string path becomes an ImageSource through the implicit conversion
                    // Xamarin.Forms defines for strings.
                    prflimage.Source =  obj.ProfilePicture;
                    txtName.Text = obj.Name;
                    txtCmpName.Text = obj.CompanyName;
                    txtestablish.Text = obj.Establishment;
                    txtsuppliertype.Text = obj.SupplierType;
                    txtState.Text = obj.State;
                    txtDistrict.Text = obj.DistrictName;
                    txtUnit.Text = obj.Unit;
                    txtCity.Text = obj.City;
                    txtMObileNo.Text = obj.Mobile;
                    txtemail.Text = obj.Email;
                    txtGST.Text = obj.GSTNumber;
                    txtTurnOver.Text = obj.TurnOver;


                } Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {

                await DisplayAlert("Alert", ex.Message, "OK");

            }

        }

      
    }


}
