/*
 * Builds the app's side menu and routes each tapped entry to a page, gating most pages on
 * subscription flags fetched for the stored user. A tap hands its destination key to ConnectApi.
 * ConnectApi shows a loader, reads the user id, mobile number and name from Preferences, and
 * awaits User.GetPermission. It then copies the returned flags into fields and picks one branch by
 * exact string match on the key. Each branch either swaps Detail for the requested page inside a
 * new NavigationPage and closes the menu, or shows a message, usually User.Msg, that can lead to
 * SubscriptionPayment.
 */
using Acr.UserDialogs;
using PotatoNotificationApp2.Models;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PotatoNotificationApp2.Views.MainMenu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuMasterPage : MasterDetailPage
    {

        /// <summary>
        /// Both are overwritten from Preferences at the start of every ConnectApi call, so they
        /// hold whatever was stored at the last tap; MobileNo is later handed to
        /// SubscriptionPayment.
        /// </summary>
        public String MobileNo;
        public String UserId;
        /// <summary>
        /// These permission flags are copied from the latest GetPermission result on each tap and
        /// are read only inside that same call, so no earlier tap's values are used for a decision.
        /// </summary>
        bool IsYearlySMSSubscriber;
        bool IsPortalMember;
        bool IsAdvertisement;
        /// <summary>
        /// Compared for exact equality against three fixed amounts rather than as a threshold, so a
        /// nearby value does not qualify.
        /// </summary>
        decimal PortalMemberAmt;

        /// <summary>
        /// InitializeComponent builds the XAML-defined menu and attaches the tap handlers below;
        /// nothing else is set up until a row is tapped.
        /// </summary>
        public MenuMasterPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each menu row passes its destination key as the tap's CommandParameter.
        /// </summary>
        private void MenuItem_Tapped(object sender, EventArgs e)
        {
            // The sender's args must be TappedEventArgs and the parameter a string, or the casts
            // throw; a null parameter passes through as null and then matches no destination
            // branch.
            ConnectApi((string)((TappedEventArgs)e).Parameter);
        }

        private void LanguageSettings_Tapped(object sender, EventArgs e)
        {
            // Replaces the application's whole MainPage, not just Detail, so this menu page is
            // discarded rather than kept behind the language page.
            Application.Current.MainPage = new LanguageChange(1);
        }

        /// <summary>
        /// Destinations are matched by exact, case-sensitive comparison, so a key must be spelled
        /// as in the XAML, including forms such as "Loding" or "UnitUiseLoding". As async void,
        /// exceptions escaping it are not returned to the tap handler.
        /// </summary>
        private async void ConnectApi(String Destination)
        {
            // The loader stays up across the network lookup; each branch that ends the flow calls
            // HideLoading itself, so any new branch needs the same call on every path.
            UserDialogs.Instance.ShowLoading("Loading Please Wait");

            // Stored under the key "Password" with an empty-string default; the value is only
            // forwarded to the subscription page.
            MobileNo = Xamarin.Essentials.Preferences.Get("Password", "");

            UserId = Preferences.Get("UserId", "");

            // The permission record is requested fresh on every tap, so a subscription change on
            // the server applies at the next menu tap without restarting the app.
            User User = await User.GetPermission(Convert.ToInt32(UserId));
            try
            {
                // A null result skips every destination and goes straight to the else at the end,
                // which only hides the loader.
                if (User != null)
                {
                    PortalMemberAmt = User.PortalMemberAmt;
                    IsYearlySMSSubscriber = User.IsYearlySMSSubscriber;
                    IsAdvertisement = User.IsAdvertisement;
                    IsPortalMember = User.IsPortalMember;

                    // Read here only so it can be passed to SubscriptionPayment in the denial
                    // paths.
                    String UserName = Preferences.Get("UserName", "");

                    // Unlike most destinations, this one is gated on the portal amount, not on the
                    // yearly subscription flag.
                    if (Destination == "AllIndia")
                    {
                        // Example: an amount of 534 opens the all-India page; 500 or 3 fall to the
                        // else and show the subscribe prompt.
                        if (PortalMemberAmt == Convert.ToDecimal(534) || PortalMemberAmt == Convert.ToDecimal(1) || PortalMemberAmt == Convert.ToDecimal(2))
                        {
                            UserDialogs.Instance.HideLoading();
                            Detail = new NavigationPage(new AllIndiaMarketRate(1));
                            IsPresented = false;
                        }
                        else
                        {
                            // DisplayAlert returns true when "Subscribe" is pressed and false for
                            // "Cancel"; the text comes from User.Msg.
                            bool result = await DisplayAlert("Message", User.Msg, "Subscribe", "Cancel");
                            UserDialogs.Instance.HideLoading();
                            if (result)
                            {
                                // Subscribing replaces Detail with the payment page; Cancel leaves
                                // the current Detail page in place.
                                Detail = new NavigationPage(new SubscriptionPayment(UserName, MobileNo));
                                IsPresented = false;
                            }
                        }
                    }

                    else if (Destination == "NewPotatoRate")
                    {
                        // The yearly flag alone decides access here; the remaining destinations
                        // below follow this same grant-or-prompt pattern unless noted.
                        if (IsYearlySMSSubscriber)
                        {
                            UserDialogs.Instance.HideLoading();
                            Detail = new NavigationPage(new NewPotatoMarket(1));
                            IsPresented = false;

                        }
                        else
                        {
                            bool result = await DisplayAlert("Message", User.Msg, "Subscribe", "Cancel");
                            UserDialogs.Instance.HideLoading();
                            if (result)
                            {
                                Detail = new NavigationPage(new SubscriptionPayment(UserName, MobileNo));
                                IsPresented = false;
                            }
                        }
                    }

                    else if (Destination == "UnitWise")
                    {

                        if (IsYearlySMSSubscriber)
                        {
                            UserDialogs.Instance.HideLoading();
                            Detail = new NavigationPage(new UnitWiseMarketRate(1));
                            IsPresented = false;
                        }
                        else
                        {
                            bool result = await DisplayAlert("Message", User.Msg, "Subscribe", "Cancel");
                            UserDialogs.Instance.HideLoading();
                            if (result)
                            {
                                Detail = new NavigationPage(new SubscriptionPayment(UserName, MobileNo));
                                IsPresented = false;
                            }
                        }
                    }
                    else if (Destination == "AddPotatoRateEntry")
                    {
                        // Either qualifying case only hides the loader and leaves the current page
                        // shown; the denied case shows a single-button alert with no subscribe
                        // option.
                        if (IsYearlySMSSubscriber)
                        {
                            UserDialogs.Instance.HideLoading();
                        }
                        else if (PortalMemberAmt == Convert.ToDecimal(534) || PortalMemberAmt == Convert.ToDecimal(1) || PortalMemberAmt == Convert.ToDecimal(2))
                        {
                            UserDialogs.Instance.HideLoading();
                        }
                        else
                        {
                            UserDialogs.Instance.HideLoading();
                            await DisplayAlert("Message", User.Msg, "OK");
                        }
                    }
                    else if (Destination == "AddUPPotatoRateEntry")
                    {
                        // Access rules match the entry above (yearly flag, or one of the three
                        // portal amounts), but here a denial offers the subscribe prompt.
                        if (IsYearlySMSSubscriber)
                        {
                            UserDialogs.Instance.HideLoading();
                        }
                        else if (PortalMemberAmt == Convert.ToDecimal(534) || PortalMemberAmt == Convert.ToDecimal(1) || PortalMemberAmt == Convert.ToDecimal(2))
                        {
                            UserDialogs.Instance.HideLoading();
                        }
                        else
                        {
                            bool result = await DisplayAlert("Message", User.Msg, "Subscribe", "Cancel");
                            UserDialogs.Instance.HideLoading();
                            if (result)
                            {
                                Detail = new NavigationPage(new SubscriptionPayment(UserName, MobileNo));
                                IsPresented = false;
                            }
                        }
                    }

                    else if (Destination == "U.P Market Rate")
                    {

                        // Needs both the yearly flag and at least one of portal membership or
                        // advertisement. Example: yearly true, portal false, advertisement true
                        // opens UPMarketRate; yearly true with both others false shows the fixed
                        // refusal below.
                        if (IsYearlySMSSubscriber)
                        {
                            if (!IsPortalMember && !IsAdvertisement)
                            {
                                // This refusal uses a fixed text rather than User.Msg but still
                                // offers the subscribe choice.
                                bool result = await DisplayAlert("Message", "You are not authorized to access this service", "Subscribe", "Cancel");
                                UserDialogs.Instance.HideLoading();

                                if (result)
                                {
                                    UserDialogs.Instance.HideLoading();
                                    Detail = new NavigationPage(new SubscriptionPayment(UserName, MobileNo));
                                    IsPresented = false;
                                }
                            }

                            else
                            {
                                UserDialogs.Instance.HideLoading();
                                Detail = new NavigationPage(new UPMarketRate(1));
                                IsPresented = false;

                            }
                        }


                        else
                        {
                            bool result = await DisplayAlert("Message", User.Msg, "Subscribe", "Cancel");
                            UserDialogs.Instance.HideLoading();
                            if (result)
                            {
                                UserDialogs.Instance.HideLoading();
                                Detail = new NavigationPage(new SubscriptionPayment(UserName, MobileNo));
                                IsPresented = false;
                            }
                        }

                    }

                    else if (Destination == "Today")
                    {
                        // Opens the West Bengal daily rate page when the yearly flag is set.
                        if (IsYearlySMSSubscriber)
                        {
                            UserDialogs.Instance.HideLoading();
                            Detail = new NavigationPage(new WestBengalTodayRate());
                            IsPresented = false;
                        }
                        else
                        {
                            bool result = await DisplayAlert("Message", User.Msg, "Subscribe", "Cancel");
                            UserDialogs.Instance.HideLoading();
                            if (result)
                            {
                                UserDialogs.Instance.HideLoading();
                                Detail = new NavigationPage(new SubscriptionPayment(UserName, MobileNo));
                                IsPresented = false;
                            }
                        }
                    }


                    else if (Destination == "Previous")
                    {
                        // Same yearly-flag gate, opening the previous-rate page.
                        if (IsYearlySMSSubscriber)
                        {

                            UserDialogs.Instance.HideLoading();
                            Detail = new NavigationPage(new WBPreviousRate());
                            IsPresented = false;
                        }
                        else
                        {
                            bool result = await DisplayAlert("Message", User.Msg, "Subscribe", "Cancel");
                            UserDialogs.Instance.HideLoading();
                            if (result)
                            {
                                UserDialogs.Instance.HideLoading();
                                Detail = new NavigationPage(new SubscriptionPayment(UserName, MobileNo));
                                IsPresented = false;
                            }
                        }
                    }
                    else if (Destination == "UpToday")
                    {
                    }

                    else if (Destination == "Market_Trend")
                    {

                        // Same yearly-flag gate for the market trend page.
                        if (IsYearlySMSSubscriber)
                        {

                            UserDialogs.Instance.HideLoading();
                            Detail = new NavigationPage(new MarketTrend(1));
                            IsPresented = false;
                        }
                        else
                        {

                            bool result = await DisplayAlert("Message", User.Msg, "Subscribe", "Cancel");
                            UserDialogs.Instance.HideLoading();
                            if (result)
                            {
                                UserDialogs.Instance.HideLoading();
                                Detail = new NavigationPage(new SubscriptionPayment(UserName, MobileNo));
                                IsPresented = false;
                            }
                        }
                    }

                    else if (Destination == "Loding")
                    {

                        // Same yearly-flag gate for the loading and unloading page.
                        if (IsYearlySMSSubscriber)
                        {
                            UserDialogs.Instance.HideLoading();
                            Detail = new NavigationPage(new WBLoadUnload(1));
                            IsPresented = false;
                        }
                        else
                        {

                            bool result = await DisplayAlert("Message", User.Msg, "Subscribe", "Cancel");
                            UserDialogs.Instance.HideLoading();
                            if (result)
                            {
                                UserDialogs.Instance.HideLoading();
                                Detail = new NavigationPage(new SubscriptionPayment(UserName, MobileNo));
                                IsPresented = false;
                            }
                        }

                    }
                    else if (Destination == "GujratLoding")
                    {

                        // Same yearly-flag gate for the Gujarat loading page.
                        if (IsYearlySMSSubscriber)
                        {
                            UserDialogs.Instance.HideLoading();
                            Detail = new NavigationPage(new GujratLoading(1));
                            IsPresented = false;
                        }
                        else
                        {

                            bool result = await DisplayAlert("Message", User.Msg, "Subscribe", "Cancel");
                            UserDialogs.Instance.HideLoading();
                            if (result)
                            {
                                UserDialogs.Instance.HideLoading();
                                Detail = new NavigationPage(new SubscriptionPayment(UserName, MobileNo));
                                IsPresented = false;
                            }
                        }

                    }

                    else if (Destination == "UnitUiseLoding")
                    {

                        // The same two-level check as the U.P market entry, but failing the second
                        // level gives an OK-only alert with no route to subscribing.
                        if (IsYearlySMSSubscriber)
                        {
                            // Example: yearly true, portal false, advertisement false reaches this
                            // alert; flipping either of the last two to true opens the unit-wise
                            // page instead.
                            if (!IsPortalMember && !IsAdvertisement)
                            {
                                UserDialogs.Instance.HideLoading();
                                await DisplayAlert("Alert", "You are not authorized to access this service", "OK");
                            }
                            else
                            {
                                UserDialogs.Instance.HideLoading();
                                Detail = new NavigationPage(new LoadingUnloadingUnitWise(1));
                                IsPresented = false;
                            }
                        }
                        else
                        {

                            bool result = await DisplayAlert("Message", User.Msg, "Subscribe", "Cancel");
                            UserDialogs.Instance.HideLoading();
                            if (result)
                            {
                                UserDialogs.Instance.HideLoading();
                                Detail = new NavigationPage(new SubscriptionPayment(UserName, MobileNo));
                                IsPresented = false;
                            }
                        }

                    }

                    else if (Destination == "UnitUiseCapacity")
                    {
                        // Same two-level check and OK-only refusal as the unit-wise loading entry,
                        // opening the capacity page when granted.
                        if (IsYearlySMSSubscriber)
                        {
                            if (!IsPortalMember && !IsAdvertisement)
                            {
                                UserDialogs.Instance.HideLoading();
                                await DisplayAlert("Alert", "You are not authorized to access this service", "OK");
                            }
                            else
                            {
                                UserDialogs.Instance.HideLoading();
                                Detail = new NavigationPage(new CapacityLoadingUnloading(1));
                                IsPresented = false;
                            }
                        }
                        else
                        {

                            bool result = await DisplayAlert("Message", User.Msg, "Subscribe", "Cancel");
                            UserDialogs.Instance.HideLoading();
                            if (result)
                            {
                                UserDialogs.Instance.HideLoading();
                                Detail = new NavigationPage(new SubscriptionPayment(UserName, MobileNo));
                                IsPresented = false;
                            }
                        }
                    }
                    else if (Destination == "Message")
                    {
                        // Yearly-flag gate for the message circular page.
                        if (IsYearlySMSSubscriber)
                        {
                            UserDialogs.Instance.HideLoading();
                            Detail = new NavigationPage(new MessageCircular());
                            IsPresented = false;
                        }
                        else
                        {

                            bool result = await DisplayAlert("Message", User.Msg, "Subscribe", "Cancel");
                            UserDialogs.Instance.HideLoading();
                            if (result)
                            {
                                UserDialogs.Instance.HideLoading();
                                Detail = new NavigationPage(new SubscriptionPayment(UserName, MobileNo));
                                IsPresented = false;
                            }
                        }
                    }
                    else if (Destination == "Merchant")
                    {
                        // Yearly-flag gate for the market details page.
                        if (IsYearlySMSSubscriber)
                        {
                            UserDialogs.Instance.HideLoading();
                            Detail = new NavigationPage(new MarketDetails());
                            IsPresented = false;
                        }
                        else
                        {

                            bool result = await DisplayAlert("Message", User.Msg, "Subscribe", "Cancel");
                            UserDialogs.Instance.HideLoading();
                            if (result)
                            {
                                UserDialogs.Instance.HideLoading();
                                Detail = new NavigationPage(new SubscriptionPayment(UserName, MobileNo));
                                IsPresented = false;
                            }
                        }
                    }
                    else if (Destination == "BusinessProfileList")
                    {
                        // Yearly-flag gate for the business profile page.
                        if (IsYearlySMSSubscriber)
                        {
                            UserDialogs.Instance.HideLoading();
                            Detail = new NavigationPage(new BusinessProfile());
                            IsPresented = false;
                        }
                        else
                        {

                            bool result = await DisplayAlert("Message", User.Msg, "Subscribe", "Cancel");
                            UserDialogs.Instance.HideLoading();
                            if (result)
                            {
                                UserDialogs.Instance.HideLoading();
                                Detail = new NavigationPage(new SubscriptionPayment(UserName, MobileNo));
                                IsPresented = false;
                            }
                        }
                    }
                    else if (Destination == "BondPrice")
                    {
                        // Yearly-flag gate for the bond price page.
                        if (IsYearlySMSSubscriber)
                        {
                            UserDialogs.Instance.HideLoading();
                            Detail = new NavigationPage(new WbBondPrice(1));
                            IsPresented = false;
                        }
                        else
                        {

                            bool result = await DisplayAlert("Message", User.Msg, "Subscribe", "Cancel");
                            UserDialogs.Instance.HideLoading();
                            if (result)
                            {
                                UserDialogs.Instance.HideLoading();
                                Detail = new NavigationPage(new SubscriptionPayment(UserName, MobileNo));
                                IsPresented = false;
                            }
                        }
                    }
                }
                else
                {
                    // With no permission record the loader is removed and the user stays on the
                    // current page without any message.
                    UserDialogs.Instance.HideLoading();
                }
            }
            catch(Exception)
            {
                // An exception thrown inside the branches, such as while building a page, is
                // swallowed after hiding the loader; no message is shown and Detail keeps whatever
                // it last held.
                UserDialogs.Instance.HideLoading();
            }
           
        }
    }

}
