/*
 * Routes dashboard taps to feature pages after checking the signed-in user's permission record,
 * and loads the dashboard's banner images through a file cache. ConnectApi shows a loading
 * overlay, reads the mobile number from preferences and fetches permissions for UserId. It then
 * copies the flags onto page fields and picks a branch by the destination string. Most branches
 * either push the feature page or show the server's message with a Subscribe choice that opens
 * SubscriptionPayment. Banner loading reuses a JSON cache file in the app data directory while it
 * is younger than RefreshIntervalDays, otherwise downloads and rewrites it, then turns each URL
 * into an ImageSource held in imageCache; the banner WebView resizes itself to its content height
 * after each navigation.
 */
using Acr.UserDialogs;
using PotatoNotificationApp2.Models;
using PotatoNotificationApp2.Models.Services;
using System;
using System.Collections.Generic;
using System.IO;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PotatoNotificationApp2.Views
{
    public partial class Dashboard : ContentPage
    {
        /// <summary>
        /// Takes a destination key that must match one of the literal strings below exactly, case
        /// included. Because the method is async void, callers such as tap handlers cannot await
        /// it, and errors raised inside the try are handled by the catch at the end.
        /// </summary>
        private async void ConnectApi(string Destination)
        {
            // The overlay stays up across the permission request and, in the refusal branches,
            // across the alert as well; each branch hides it itself.
            UserDialogs.Instance.ShowLoading("Loading Please Wait");
            // Preferences.Get returns the given default, an empty string, when the key was never
            // stored, which the empty check below catches; the result lands in the MobileNo field
            // and is later handed to SubscriptionPayment.
            MobileNo = Preferences.Get("MobileNo", "");
            if (MobileNo == "" || MobileNo == null)
            {
                // With no stored mobile number, the value saved under the Password key is used in
                // its place.
                MobileNo = Preferences.Get("Password", "");
            }
            try
            {
                // Convert.ToInt32 turns UserId into the numeric id, so a value it cannot convert
                // throws and lands in the catch below before any request is made.
                var Permission = await User.GetPermission(Convert.ToInt32(UserId));
                // A null record skips all routing and goes to the else branch at the end of the
                // try.
                if (Permission != null)
                {
                    // The flags are copied onto page fields so other members of the page see the
                    // most recently fetched permissions; each call overwrites them.
                    PortalMemberAmt = Permission.PortalMemberAmt;
                    IsYearlySMSSubscriber = Permission.IsYearlySMSSubscriber;
                    IsAdvertisement = Permission.IsAdvertisement;
                    IsPortalMember = Permission.IsPortalMember;
                    IsApplicable = Permission.IsApplicable;
                    // Read once here and passed, together with MobileNo, to every
                    // SubscriptionPayment page this method opens.
                    string UserName = Preferences.Get("UserName", "");
                    // Destinations are compared as plain strings in order; the first match wins
                    // and the rest are skipped.
                    if (Destination == "AllIndia")
                    {
                        // Only these three exact amounts open the all-India page, and the yearly
                        // SMS flag plays no part here. Decimal equality ignores scale, so an
                        // amount of 534.00 matches 534, while 0 or 500 falls through to the
                        // subscription prompt.
                        if (PortalMemberAmt == Convert.ToDecimal(534) || PortalMemberAmt == Convert.ToDecimal(1) || PortalMemberAmt == Convert.ToDecimal(2))
                        {
                            UserDialogs.Instance.HideLoading();
                            await Navigation.PushAsync(new AllIndiaMarketRate(1));
                        }
                        else
                        {
                            // DisplayAlert with two buttons returns true only when Subscribe is
                            // tapped; the overlay stays visible until the user answers, and Cancel
                            // leaves the user on the dashboard.
                            bool answer = await DisplayAlert("Message", Permission.Msg, "Subscribe", "Cancel");
                            UserDialogs.Instance.HideLoading();
                            if (answer)
                            {
                                UserDialogs.Instance.HideLoading();
                                await Navigation.PushAsync(new SubscriptionPayment(UserName, MobileNo));
                            }
                        }
                    }
                   
                    else if (Destination == "NewPotatoRate")
                    {
                        // This page, like most below, depends on the yearly SMS flag alone; the
                        // portal amount does not count.
                        if (IsYearlySMSSubscriber)
                        {
                            UserDialogs.Instance.HideLoading();
                            await Navigation.PushAsync(new NewPotatoMarket(1));
                        }
                        else
                        {
                            bool answer = await DisplayAlert("Message", Permission.Msg, "Subscribe", "Cancel");
                            UserDialogs.Instance.HideLoading();
                            if (answer)
                            {
                                UserDialogs.Instance.HideLoading();
                                await Navigation.PushAsync(new SubscriptionPayment(UserName, MobileNo));
                            }
                        }
                    }
                    else if (Destination == "UnitWise")
                    {
                        if (IsYearlySMSSubscriber)
                        {
                            UserDialogs.Instance.HideLoading();
                            await Navigation.PushAsync(new UnitWiseMarketRate(1));
                        }
                        else
                        {
                            bool answer = await DisplayAlert("Message", Permission.Msg, "Subscribe", "Cancel");
                            UserDialogs.Instance.HideLoading();
                            if (answer)
                            {
                                UserDialogs.Instance.HideLoading();
                                await Navigation.PushAsync(new SubscriptionPayment(UserName, MobileNo));
                            }
                        }
                    }
                    else if (Destination == "AddPotatoRateEntry")
                    {
                        // Here either gate is enough: the yearly SMS flag, or one of the same
                        // three portal amounts used for the all-India page.
                        if (IsYearlySMSSubscriber || PortalMemberAmt == Convert.ToDecimal(534) || PortalMemberAmt == Convert.ToDecimal(1) || PortalMemberAmt == Convert.ToDecimal(2))
                        {
                            UserDialogs.Instance.HideLoading();
                        }
                        else
                        {
                            UserDialogs.Instance.HideLoading();
                            // Refusal here offers only OK, with no route to the subscription page.
                            await DisplayAlert("Message", Permission.Msg, "OK");
                        }
                    }
                    else if (Destination == "AddUPPotatoRateEntry")
                    {
                        // Same gate as the entry above, but a refused user is offered the
                        // subscription page.
                        if (IsYearlySMSSubscriber || PortalMemberAmt == Convert.ToDecimal(534) || PortalMemberAmt == Convert.ToDecimal(1) || PortalMemberAmt == Convert.ToDecimal(2))
                        {
                            UserDialogs.Instance.HideLoading();
                        }
                        else
                        {
                            bool answer = await DisplayAlert("Message", Permission.Msg, "Subscribe", "Cancel");
                            UserDialogs.Instance.HideLoading();
                            if (answer)
                            {
                                UserDialogs.Instance.HideLoading();
                                await Navigation.PushAsync(new SubscriptionPayment(UserName, MobileNo));
                            }
                        }
                    }
                    else if (Destination == "U.P Market Rate")
                    {
                        // Two levels of checks: the yearly SMS flag first, then portal membership
                        // or advertisement. A subscriber with neither of the latter gets a fixed
                        // refusal text instead of the server message, still with a Subscribe
                        // choice.
                        if (IsYearlySMSSubscriber)
                        {
                            if (!IsPortalMember && !IsAdvertisement)
                            {
                                bool answer = await DisplayAlert("Message", "You are not authorized to access this service", "Subscribe", "Cancel");
                                UserDialogs.Instance.HideLoading();
                                if (answer)
                                {
                                    UserDialogs.Instance.HideLoading();
                                    await Navigation.PushAsync(new SubscriptionPayment(UserName, MobileNo));
                                }
                            }
                            else
                            {
                                UserDialogs.Instance.HideLoading();
                                await Navigation.PushAsync(new UPMarketRate(1));
                            }
                        }
                        else
                        {
                            // A non-subscriber sees the server's message rather than the fixed
                            // text used above.
                            bool answer = await DisplayAlert("Message", Permission.Msg, "Subscribe", "Cancel");
                            UserDialogs.Instance.HideLoading();
                            if (answer)
                            {
                                UserDialogs.Instance.HideLoading();
                                await Navigation.PushAsync(new SubscriptionPayment(UserName, MobileNo));
                            }
                        }
                    }
                    else if (Destination == "Today")
                    {
                        // Today's rate page and the previous-rate page below take no constructor
                        // argument and are gated on the yearly SMS flag only.
                        if (IsYearlySMSSubscriber)
                        {
                            UserDialogs.Instance.HideLoading();
                            await Navigation.PushAsync(new WestBengalTodayRate());
                        }
                        else
                        {
                            bool answer = await DisplayAlert("Message", Permission.Msg, "Subscribe", "Cancel");
                            UserDialogs.Instance.HideLoading();
                            if (answer)
                            {
                                UserDialogs.Instance.HideLoading();
                                await Navigation.PushAsync(new SubscriptionPayment(UserName, MobileNo));
                            }
                        }
                    }
                    else if (Destination == "Previous")
                    {
                        if (IsYearlySMSSubscriber)
                        {
                            UserDialogs.Instance.HideLoading();
                            await Navigation.PushAsync(new WBPreviousRate());
                        }
                        else
                        {
                            bool answer = await DisplayAlert("Message", Permission.Msg, "Subscribe", "Cancel");
                            UserDialogs.Instance.HideLoading();
                            if (answer)
                            {
                                UserDialogs.Instance.HideLoading();
                                await Navigation.PushAsync(new SubscriptionPayment(UserName, MobileNo));
                            }
                        }
                    }
                    else if (Destination == "UpToday")
                    {
                        UserDialogs.Instance.HideLoading();
                    }
                    else if (Destination == "Market_Trend")
                    {
                        // A subscriber also needs either the advertisement or the applicable flag;
                        // when both are false the server message is shown instead of the trend
                        // page.
                        if (IsYearlySMSSubscriber)
                        {
                            if (!IsAdvertisement && !IsApplicable)
                            {
                                bool answer = await DisplayAlert("Message", Permission.Msg, "Subscribe", "Cancel");
                                UserDialogs.Instance.HideLoading();
                            }
                            else
                            {
                                UserDialogs.Instance.HideLoading();
                                await Navigation.PushAsync(new MarketTrend(1));
                            }
                        }
                        else
                        {
                            bool answer = await DisplayAlert("Message", Permission.Msg, "Subscribe", "Cancel");
                            UserDialogs.Instance.HideLoading();
                            if (answer)
                            {
                                UserDialogs.Instance.HideLoading();
                                await Navigation.PushAsync(new SubscriptionPayment(UserName, MobileNo));
                            }
                        }
                    }
                    else if (Destination == "Loding")
                    {
                        // The two regional loading pages here and below follow the plain pattern:
                        // the yearly SMS flag opens the page, anything else offers the
                        // subscription.
                        if (IsYearlySMSSubscriber)
                        {
                            UserDialogs.Instance.HideLoading();
                            await Navigation.PushAsync(new WBLoadUnload(1));
                        }
                        else
                        {
                            bool answer = await DisplayAlert("Message", Permission.Msg, "Subscribe", "Cancel");
                            UserDialogs.Instance.HideLoading();
                            if (answer)
                            {
                                UserDialogs.Instance.HideLoading();
                                await Navigation.PushAsync(new SubscriptionPayment(UserName, MobileNo));
                            }
                        }
                    }
                    else if (Destination == "GujratLoding")
                    {
                        if (IsYearlySMSSubscriber)
                        {
                            UserDialogs.Instance.HideLoading();
                            await Navigation.PushAsync(new GujratLoading(1));
                        }
                        else
                        {
                            bool answer = await DisplayAlert("Message", Permission.Msg, "Subscribe", "Cancel");
                            UserDialogs.Instance.HideLoading();
                            if (answer)
                            {
                                UserDialogs.Instance.HideLoading();
                                await Navigation.PushAsync(new SubscriptionPayment(UserName, MobileNo));
                            }
                        }
                    }
                    else if (Destination == "UnitUiseLoding")
                    {
                        // For these two unit-wise pages, a subscriber without portal membership or
                        // advertisement gets an OK-only refusal with no subscription offer, while
                        // a non-subscriber is offered one; the second-level gate is the one used
                        // for the U.P market rate.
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
                                await Navigation.PushAsync(new LoadingUnloadingUnitWise(1));
                            }
                        }
                        else
                        {
                            bool answer = await DisplayAlert("Message", Permission.Msg, "Subscribe", "Cancel");
                            UserDialogs.Instance.HideLoading();
                            if (answer)
                            {
                                UserDialogs.Instance.HideLoading();
                                await Navigation.PushAsync(new SubscriptionPayment(UserName, MobileNo));
                            }
                        }
                    }
                    else if (Destination == "UnitUiseCapacity")
                    {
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
                                await Navigation.PushAsync(new CapacityLoadingUnloading(1));
                            }
                        }
                        else
                        {
                            bool answer = await DisplayAlert("Message", Permission.Msg, "Subscribe", "Cancel");
                            UserDialogs.Instance.HideLoading();
                            if (answer)
                            {
                                UserDialogs.Instance.HideLoading();
                                await Navigation.PushAsync(new SubscriptionPayment(UserName, MobileNo));
                            }
                        }
                    }
                    else if (Destination == "Message")
                    {
                        // Messages, merchant details, business profiles and bond prices all use
                        // the plain yearly SMS gate.
                        if (IsYearlySMSSubscriber)
                        {
                            UserDialogs.Instance.HideLoading();
                            await Navigation.PushAsync(new MessageCircular());
                        }
                        else
                        {
                            bool answer = await DisplayAlert("Message", Permission.Msg, "Subscribe", "Cancel");
                            UserDialogs.Instance.HideLoading();
                            if (answer)
                            {
                                UserDialogs.Instance.HideLoading();
                                await Navigation.PushAsync(new SubscriptionPayment(UserName, MobileNo));
                            }
                        }
                    }
                    else if (Destination == "Merchant")
                    {
                        if (IsYearlySMSSubscriber)
                        {
                            UserDialogs.Instance.HideLoading();
                            await Navigation.PushAsync(new MarketDetails());
                        }
                        else
                        {
                            bool answer = await DisplayAlert("Message", Permission.Msg, "Subscribe", "Cancel");
                            UserDialogs.Instance.HideLoading();
                            if (answer)
                            {
                                UserDialogs.Instance.HideLoading();
                                await Navigation.PushAsync(new SubscriptionPayment(UserName, MobileNo));
                            }
                        }
                    }
                    else if (Destination == "BusinessProfileList")
                    {
                        if (IsYearlySMSSubscriber)
                        {
                            UserDialogs.Instance.HideLoading();
                            await Navigation.PushAsync(new BusinessProfile());
                        }
                        else
                        {
                            bool answer = await DisplayAlert("Message", Permission.Msg, "Subscribe", "Cancel");
                            UserDialogs.Instance.HideLoading();
                            if (answer)
                            {
                                UserDialogs.Instance.HideLoading();
                                await Navigation.PushAsync(new SubscriptionPayment(UserName, MobileNo));
                            }
                        }
                    }
                    else if (Destination == "BondPrice")
                    {
                        if (IsYearlySMSSubscriber)
                        {
                            UserDialogs.Instance.HideLoading();
                            await Navigation.PushAsync(new WbBondPrice(1));
                        }
                        else
                        {
                            bool answer = await DisplayAlert("Message", Permission.Msg, "Subscribe", "Cancel");
                            UserDialogs.Instance.HideLoading();
                            if (answer)
                            {
                                UserDialogs.Instance.HideLoading();
                                await Navigation.PushAsync(new SubscriptionPayment(UserName, MobileNo));
                            }
                        }
                    }
                    else if (Destination == "HistoryLoading")
                    {
                        // Same two-level gate as the market trend entry, but here a subscriber
                        // refused at the second level is also offered the subscription page.
                        if (IsYearlySMSSubscriber)
                        {
                            if (!IsAdvertisement && !IsApplicable)
                            {
                                bool answer = await DisplayAlert("Message", Permission.Msg, "Subscribe", "Cancel");
                                UserDialogs.Instance.HideLoading();
                                if (answer)
                                {
                                    UserDialogs.Instance.HideLoading();
                                    await Navigation.PushAsync(new SubscriptionPayment(UserName, MobileNo));
                                }
                            }
                            else
                            {
                                UserDialogs.Instance.HideLoading();
                                // Instead of pushing a page, the chart opens in a browser;
                                // SystemPreferred asks the platform for its in-app browser view
                                // where it offers one, otherwise the system browser.
                                await Browser.OpenAsync("https://market-portal.example/graph.aspx", Xamarin.Essentials.BrowserLaunchMode.SystemPreferred);
                            }
                        }
                        else
                        {
                            bool answer = await DisplayAlert("Message", Permission.Msg, "Subscribe", "Cancel");
                            UserDialogs.Instance.HideLoading();
                            if (answer)
                            {
                                UserDialogs.Instance.HideLoading();
                                await Navigation.PushAsync(new SubscriptionPayment(UserName, MobileNo));
                            }
                        }
                    }
                }
                else
                {
                    // A missing permission record ends the call quietly: the overlay is cleared
                    // and no message is shown.
                    UserDialogs.Instance.HideLoading();
                }
            }
            catch (Exception ex)
            {
                // Every failure inside the routing ends here, so the overlay is always cleared
                // even when a navigation or alert call throws, and the failure is shown.
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Message", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Chooses between the network and the cache file by file age only. A failed download,
        /// write, read or URL conversion is caught below and only clears any loading overlay, so
        /// imageCache keeps whatever entries were added before the failure.
        /// </summary>
        public async void GetBannerImages()
        {
            try
            {
                List<BannerImages> images;

                if (!IsCacheValid())
                {
                    images = await BannerImages.GetAllBannerImages();
                    // Saving right after the download rewrites the file, which resets its
                    // last-write time and so starts a new cache period.
                    SaveToCache(images);
                }
                else
                {
                    // The cached list is reused unchanged until the file ages past the interval.
                    images = LoadFromCache();
                }

                UpdateCarousel(images);
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        private bool IsCacheValid()
        {
            // A missing file, as before the first save, counts as stale and forces a download.
            if (!File.Exists(GetCacheFilePath()))
            {
                return false;
            }

            // Both times are local clock times, so the age is measured on one clock. Example: with
            // an interval of 7 days, a file written 6.5 days ago gives 6.5 and stays valid, while
            // one written exactly 7 days ago fails the strict comparison and is refreshed.
            DateTime lastWriteTime = File.GetLastWriteTime(GetCacheFilePath());
            TimeSpan cacheDuration = DateTime.Now - lastWriteTime;
            return cacheDuration.TotalDays < RefreshIntervalDays;
        }

        private void SaveToCache(List<BannerImages> images)
        {
            // The whole list is stored as one JSON array; WriteAllText creates the file or
            // replaces its contents.
            string jsonData = Newtonsoft.Json.JsonConvert.SerializeObject(images);
            File.WriteAllText(GetCacheFilePath(), jsonData);
        }

        private List<BannerImages> LoadFromCache()
        {
            // Reads back the array written by SaveToCache into the same type, so BannerImages must
            // stay serializable by Newtonsoft for the cache to round-trip.
            string jsonData = File.ReadAllText(GetCacheFilePath());
            return Newtonsoft.Json.JsonConvert.DeserializeObject<List<BannerImages>>(jsonData);
        }

        private async void bannerImage_Navigated(object sender, WebNavigatedEventArgs e)
        {
            try
            {
                // Runs after each page load in the banner WebView and asks the page for its full
                // content height, which comes back as a string.
                var height = await bannerImage.EvaluateJavaScriptAsync("document.body.scrollHeight;");
                // Only a whole number is applied; a null, decimal or otherwise unparsable reply
                // leaves the current height untouched.
                if (int.TryParse(height, out int webViewHeight))
                {
                    // Set the HeightRequest to the calculated height
                    bannerImage.HeightRequest = webViewHeight;
                }
            }
            catch (Exception ex)
            {
                // Handle any exceptions that occur while setting the height
                Console.WriteLine("Error setting WebView height: " + ex.Message);
            }
        }

        /// <summary>
        /// Every cache access rebuilds this path, so the age check, the reader and the writer all
        /// point at the same file in the app's private data directory.
        /// </summary>
        private string GetCacheFilePath()
        {
            return Path.Combine(FileSystem.AppDataDirectory, CacheFileName);
        }

        /// <summary>
        /// Builds one URI image source per distinct URL and keeps it in imageCache across calls.
        /// The ContainsKey check stops Add from throwing on a URL seen before, such as the same
        /// banner listed twice or a second load. A URL that is not absolute makes the Uri
        /// constructor throw, which ends the loop and is caught by GetBannerImages.
        /// </summary>
        private void UpdateCarousel(List<BannerImages> images)
        {
            foreach (BannerImages image in images)
            {
                if (!imageCache.ContainsKey(image.ImageUrl))
                {
                    ImageSource src = ImageSource.FromUri(new Uri(image.ImageUrl));
                    imageCache.Add(image.ImageUrl, src);
                }
            }

            Device.StartTimer(TimeSpan.FromSeconds(4), () =>
            {
                return true;
            });
        }

        /// <summary>
        /// Keeps a loading overlay up for the whole download done by bannerImagesManager; the
        /// overlay is cleared only after that awaited call returns.
        /// </summary>
        private async void LoadBannerImages()
        {
            UserDialogs.Instance.ShowLoading("Downloading Banner Images Please Wait ...");
            await bannerImagesManager.GetBannerImages();
            Device.StartTimer(TimeSpan.FromSeconds(4), () =>
            {
                return true;
            });
            UserDialogs.Instance.HideLoading();
        }
        /// <summary>
        /// Tap handler that goes through the HistoryLoading branch of ConnectApi, so the permission
        /// checks run before any browser opens.
        /// </summary>
        private void TapGestureRecognizer_Tapped_31(object sender, EventArgs e)
        {
            ConnectApi("HistoryLoading");
        }
    }
}
