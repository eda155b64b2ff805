/*
 * Shows a paged list of business profiles fetched through
 * BusinessProfileViewModel.GetBusinessProfileDetails. The results are filtered by a contact
 * number, state, district and a move flag read from Preferences at construction, plus a name typed
 * into the search box. Every load, whether from the constructor, the search button or the
 * prev/next buttons, goes through SearchUserList. That method records the loaded page in prevpage
 * and nextpage, reads the last page number from the first returned row, then rebuilds MyList and
 * binds it to the list view. When a search returns null, or the back button is pressed, the saved
 * filter preferences are removed.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using PotatoNotificationApp2.CustomControls;
using PotatoNotificationApp2.Models;
using System;
using System.Collections.Generic;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BusinessProfile : ContentPage
    {
      /// <summary>
      /// StateName and FilterContactNo come from the BpStatename and BpPhonenumber preferences,
      /// default to empty strings, and are passed unchanged to every search.
      /// </summary>
      private string DeviceId,StateName="",FilterContactNo="";
        /// <summary>
        /// DistrictId is parsed from the Bpdistrictid preference (default 0) and move from Bpmove
        /// (default 0); SearchUserList only fills the list when move is 0 or 1.
        /// </summary>
        private int DistrictId,move;
        List<District> districts = new List<District>();
        List<State> states = new List<State>();
        List<BusinessProfileViewModel> userobj = new List<BusinessProfileViewModel>();
        /// <summary>
        /// After each successful load, prevpage and nextpage both hold the page just shown, and
        /// tablenumber holds the TableNumber of the first returned row, which the next button
        /// treats as the last page.
        /// </summary>
        private int PageNumber, tablenumber, prevpage,nextpage;
        public System.Collections.ObjectModel.ObservableCollection<BusinessProfileViewModel> myList;
        public System.Collections.ObjectModel.ObservableCollection<BusinessProfileViewModel> MyList { get => myList; set => myList = value; }
        /// <summary>
        /// Name filter, empty until the search button copies the search box text into it; it then
        /// persists across page changes.
        /// </summary>
        private string Name="";
        public BusinessProfile()
        {
            InitializeComponent();
            StateName = Preferences.Get("BpStatename", "");
            DistrictId = Convert.ToInt32(Preferences.Get("Bpdistrictid", "0"));
            move= Convert.ToInt32(Preferences.Get("Bpmove", "0"));
            FilterContactNo = Preferences.Get("BpPhonenumber", "");
            this.BindingContext = this;
            MyList = new System.Collections.ObjectModel.ObservableCollection<BusinessProfileViewModel>();
            // SearchUserList is async void, so the constructor does not wait for it and the screen
            // unlock below runs while the first request is pending.
            SearchUserList(1);
            DependencyService.Get<IScreenLockService>().UnlockScreen();
        }

      

        private void search_SearchButtonPressed(object sender, EventArgs e)
        {
            // A new name always restarts at page 1; the other filters stay as loaded in the
            // constructor.
            Name = search.Text;
            SearchUserList(1);
        }

        private async void listView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var selectedItem = e.Item as BusinessProfileViewModel;
            var tappedList = sender as ListView;
            // Clearing the selection lets the same row be tapped again.
            if (tappedList != null)
                tappedList.SelectedItem = null;
            // Fields are passed as separate arguments; BusinessProfileId, CreateBy and Address are
            // not passed to the details page.
            await Navigation.PushAsync(new BusinessProfileDetails(selectedItem.Name, selectedItem.CompanyName, selectedItem.Establishment, selectedItem.SupplierType,
                selectedItem.State, selectedItem.DistrictName, selectedItem.Unit, selectedItem.City, selectedItem.Mobile, selectedItem.Email, 
                selectedItem.GSTNumber, selectedItem.TurnOver,selectedItem.ProfilePicturePath));
        }

        [Obsolete]
        private async void refine_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new refinedpage());
        }
        

        private void prev_Clicked(object sender, EventArgs e)
        {

            // Page 1 is the floor: on page 3, prevpage becomes 2 and page 2 is requested. The
            // label written here uses "  OFF" with no trailing space, and a successful load then
            // overwrites it in the " OFF " form.
            if (prevpage != 1)
            {
                txtpagenumber.Text = (prevpage - 1).ToString() + "  OFF" + tablenumber.ToString();
                prevpage = prevpage - 1;
                SearchUserList(prevpage);
            }

        }

        private void next_Clicked(object sender, EventArgs e)
        {
           
            // Stops at tablenumber: with tablenumber 5 and nextpage 4, page 5 loads, nextpage
            // becomes 5 and the button then does nothing. nextpage only advances when the load
            // succeeds.
            if (nextpage != tablenumber )
            {
                txtpagenumber.Text = (nextpage + 1).ToString() + "  OFF" + tablenumber.ToString();
                SearchUserList(nextpage + 1);
            }
        }

        private void profle_Tapped(object sender, EventArgs e)
        {
            // The push is not awaited, so the handler returns before navigation completes.
            Navigation.PushAsync(new MyBusinessProfileEntry());
        }

        private async void SearchUserList(int PageNumber)
        {
            UserDialogs.Instance.ShowLoading("Loading Please Wait");
            // Both branches below leave StateNameByUser equal to StateName.
            string StateNameByUser = "";
            if (StateName == "")
            {
                StateNameByUser =  "";
            }
            else
            {
                  StateNameByUser = StateName;
            }
     
            try
            {
                // A null result is treated as no data and handled by the else branch further down.
                userobj = await BusinessProfileViewModel.GetBusinessProfileDetails(FilterContactNo, Name, StateNameByUser, DistrictId, PageNumber);
                if (userobj != null)
                {
                    // The move 1 and move 0 branches do the same work; for any other value neither
                    // runs, and the list and label keep their previous contents.
                    if (move == 1)
                    {
                        nextpage = PageNumber;
                        prevpage = PageNumber;
                        // An empty but non-null result makes this index throw, which the catch
                        // below reports as an error alert.
                        tablenumber = userobj[0].TableNumber;
                        txtpagenumber.Text = PageNumber.ToString() + " OFF " + tablenumber.ToString();
                        this.BindingContext = this;
                        // A fresh collection is built on each load rather than cleared, and each
                        // row is copied field by field into a new object; TableNumber is not
                        // copied.
                        MyList = new System.Collections.ObjectModel.ObservableCollection<BusinessProfileViewModel>();
                        for (int i = 0; i < userobj.Count; i++)
                        {
                            MyList.Add(new BusinessProfileViewModel
                            {
                                BusinessProfileId = userobj[i].BusinessProfileId,
                                Name = userobj[i].Name,
                                CompanyName = userobj[i].CompanyName,
                                Establishment = userobj[i].Establishment,
                                SupplierType = userobj[i].SupplierType,
                                State = userobj[i].State,
                                City = userobj[i].City,
                                Unit = userobj[i].Unit,
                                Mobile = userobj[i].Mobile,
                                Email = userobj[i].Email,
                                GSTNumber = userobj[i].GSTNumber,
                                TurnOver = userobj[i].TurnOver,
                                CreateBy = userobj[i].CreateBy,
                                DistrictName = userobj[i].DistrictName,
                                ProfilePicturePath = userobj[i].ProfilePicturePath,
                                Address = userobj[i].Address
                            });



                        }

                        // Assigning ItemsSource directly makes the new collection show without
                        // depending on change notification for MyList.
                        listView.ItemsSource = MyList;
                        UserDialogs.Instance.HideLoading();
                    }
                    else if (move == 0)
                    {
                        nextpage = PageNumber;
                        prevpage = PageNumber;
                        tablenumber = userobj[0].TableNumber;
                        txtpagenumber.Text = PageNumber.ToString() + " OFF " + tablenumber.ToString();
                        this.BindingContext = this;
                        MyList = new System.Collections.ObjectModel.ObservableCollection<BusinessProfileViewModel>();
                        for (int i = 0; i < userobj.Count; i++)
                        {
                            MyList.Add(new BusinessProfileViewModel
                            {
                                BusinessProfileId = userobj[i].BusinessProfileId,
                                Name = userobj[i].Name,
                                CompanyName = userobj[i].CompanyName,
                                Establishment = userobj[i].Establishment,
                                SupplierType = userobj[i].SupplierType,
                                State = userobj[i].State,
                                City = userobj[i].City,
                                Unit = userobj[i].Unit,
                                Mobile = userobj[i].Mobile,
                                Email = userobj[i].Email,
                                GSTNumber = userobj[i].GSTNumber,
                                TurnOver = userobj[i].TurnOver,
                                CreateBy = userobj[i].CreateBy,
                                DistrictName = userobj[i].DistrictName,
                                ProfilePicturePath = userobj[i].ProfilePicturePath,
                                Address = userobj[i].Address
                            });



                        }

                        listView.ItemsSource = MyList;
                        UserDialogs.Instance.HideLoading();
                    }
                }
                else
                {
                    // Removing the stored filters means a newly created BusinessProfile page
                    // starts unfiltered, but this instance keeps its in-memory filter fields, so
                    // further searches here still use them.
                    Preferences.Remove("BpPhonenumber");
                    Preferences.Remove("Bpmove");
                    Preferences.Remove("Bpdistrictid");
                    Preferences.Remove("BpStatename");
                    await DisplayAlert("Alert", "No Data found","Ok");
                    // Clearing ItemsSource empties the list; the page counters keep their last
                    // values.
                    listView.ItemsSource = null;
                    UserDialogs.Instance.HideLoading();
                }
            }
            catch (Exception ex)
            {
                // Any failure, including the empty-result index above, shows the exception
                // message, and the list keeps what it showed before.
                await DisplayAlert("Error", ex.Message, "Ok");
                UserDialogs.Instance.HideLoading();
            }
        }

        
        protected override bool OnBackButtonPressed()
        {
            // These are the same keys the no-data branch removes, so the next visit starts without
            // the stored filters.
            Preferences.Remove("Bpmove");
            Preferences.Remove("BpPhonenumber");
            Preferences.Remove("Bpdistrictid");
            Preferences.Remove("BpStatename");
            // Replacing MainPage discards this navigation stack; returning true stops the
            // platform's default back handling.
            Application.Current.MainPage = new PotatoNotificationApp2.Views.MainMenu.MenuMasterPage();
            return true;
        }
    }
}
