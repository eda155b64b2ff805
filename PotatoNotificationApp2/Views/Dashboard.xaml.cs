/*
 * Builds the app's main dashboard page. The constructor hides five rate-entry frames, and only
 * when a connection is available does it run the startup checks: label localization, admin rights,
 * device token upload, single-device login check and app version check. Language runs
 * synchronously, but the other four are async void and not awaited, so they interleave and finish
 * after the constructor has already hidden the loading dialog. IsAdminChecking is the only code
 * that shows the entry frames again, and DeviceCheckingForApp can clear the stored login and
 * replace the app's main page with Login. Every remaining method is a tap or toolbar handler that
 * pushes a page, opens an external URI, browser or share sheet, or passes a fixed key string to
 * ConnectApi.
 */
using PotatoNotificationApp2.Models;
using PotatoNotificationApp2.Views.Admin;
using Acr.UserDialogs;
using Plugin.Connectivity;
using Plugin.DeviceInfo;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PotatoNotificationApp2.Models.Services;

namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Dashboard : ContentPage
    {
        /// <summary>
        /// Filled by IsAdminChecking from preferences. MobileNo is read from the "Password" key and
        /// UserId is kept as the raw string that was stored.
        /// </summary>
        public string MobileNo, UserId;
        private bool IsYearlySMSSubscriber, IsPortalMember, IsAdvertisement, IsApplicable;
        private decimal PortalMemberAmt;
        private readonly BannerImagesManager bannerImagesManager = new BannerImagesManager();
        private Dictionary<string, ImageSource> imageCache = new Dictionary<string, ImageSource>();

        const string CacheFileName = "banner_images_cache.json";
        const double RefreshIntervalDays = 1;

        public Dashboard()
        {
            InitializeComponent();
            UserDialogs.Instance.ShowLoading("Loading Please Wait");

            // An absolute http URL assigned as a string is converted by Xamarin.Forms into a URI
            // image source, so the banner is fetched over the network each time the page is built.
            bannerImage.Source = "https://market-rates.example/bannerimages.aspx";
            // All five entry frames start hidden. If the admin check fails, throws, or never runs
            // because the device is offline, they stay hidden.
            frmUnitMarketRate.IsVisible = false;
            frmNewPotatoRate.IsVisible = false;
            frmAllIndiaMarketRate.IsVisible = false;
            frmPotatoRate.IsVisible = false;
            frmUPRate.IsVisible = false;
            // When offline, the alert is shown without being awaited and none of the startup
            // checks run. Nothing on this page retries them later.
            if (!CrossConnectivity.Current.IsConnected)
            {
                DisplayAlert("No Internet!!!", "Please Check Your Internet Connection", "ok");
                UserDialogs.Instance.HideLoading();
            }
            else
            {
                // Each async call returns to this point at its first await, so the server requests
                // overlap. Their results change labels, frames or the main page in whatever order
                // the replies arrive.
                Language();
                IsAdminChecking();
                SaveTocken();
                DeviceCheckingForApp();
                CheckAppVersion();

                // This runs before any server reply has come back. The async methods call
                // HideLoading again on their own success or error paths.
                UserDialogs.Instance.HideLoading();
            }
            // Runs in both the online and offline branches. It uses the platform implementation
            // registered with DependencyService.
            var screenLockService = DependencyService.Get<IScreenLockService>();
            screenLockService.UnlockScreen();
        }

        public async void DeviceCheckingForApp()
        {
            try
            {
                // The device id from the device-info plugin is sent with the stored number so the
                // server can compare this device against the account's registered one.
                string DeviceId = CrossDeviceInfo.Current.Id;
                var Number = Preferences.Get("MobileNo", "");
                // Preferences.Get returns the "" default when the key is missing. In that case the
                // number stored under "Password" is used, which is the same key IsAdminChecking
                // reads as the mobile number.
                if (Number == "" || Number == null)
                {
                    Number = Preferences.Get("Password", "");
                }
                var Response = await User.DeviceCheckingForApp(DeviceId, Number);
                // A reply of 0 is handled as the account being active on another device. Any other
                // value leaves the session untouched.
                if (Response == 0)
                {
                    await DisplayAlert("Alert", "Another Device has been logged in . Please log out from that device or Login With OTP for getting access of your account.", "Ok");
                    // Only these five login keys are removed. Language and the device token stay
                    // stored for the next login.
                    Preferences.Remove("UserName");
                    Preferences.Remove("UserId");
                    Preferences.Remove("Password");
                    Preferences.Remove("LoginId");
                    Preferences.Remove("MobileNo");
                    // Login replaces the main page, so this page can't be reached again with back.
                    Application.Current.MainPage = new NavigationPage(new Login());
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a network error, is swallowed. The user stays on the
                // dashboard.
                UserDialogs.Instance.HideLoading();
            }
        }
        public async void CheckAppVersion()
        {
            try
            {
                var Response = await User.CheckUpdateAppVersioncode(161);//Here you given apps version code 
                // Any reply other than 0, or an exception, shows nothing. The check runs again
                // only when a new Dashboard is constructed.
                if (Response == 0)
                {
                    // This two-button DisplayAlert returns true only when the accept button
                    // ("Update") is pressed. Cancel just closes the prompt.
                    if (await DisplayAlert("Alert", "There is a new update !!! Please Update Your App", "Update", "Cancel"))
                    {
                        await Browser.OpenAsync("https://play.google.com/store/apps/details?id=com.companyname.PotatoNotificationApp2&hl=en-IN", BrowserLaunchMode.SystemPreferred);
                    }
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
            }
        }



        public void Language()
        {
            // Defaults to "en" when no language has been saved.
            var Language = Preferences.Get("Language", "en");
            // Only "bng" and "hi" have branches. "en" and any other code leave every label with
            // the text defined in the XAML.
            if (Language == "bng")
            {
                unitwise.Text = "ইউনিট ওয়াইজ বাজার মূল্য";
                todayrate.Text = "W.B আজকের দাম";
                allindia.Text = "অল ইন্ডিয়া বাজার মূল্য";
                bondprice.Text = "W.B বন্ডের দাম";
                previousrate.Text = "W.B পূর্ববর্তী দাম";
                uprate.Text = "U.P বাজার দর";
                wbloadunload.Text = "W.B লোড/আনলোড";
                capacityloadunload.Text = "ক্ষমতা/লোড ইউনিট অনুযায়ী";
                loadingunloading.Text = "ইউনিট অনুযায়ী লোড/আনলোড";
                newpotato.Text = "নতুন আলুর রেট";
                businessprofile.Text = "ব্যবসা প্রোফাইল";
                merchant.Text = "সদস্য তালিকা";
                profile.Text = "আমার প্রোফাইল";
                videos.Text = "আমাদের ভিডিও";
                markettrend.Text = "মার্কেট ট্রেন্ড";
                messagecircular.Text = "বার্তা বা সার্কুলা";
                payment.Text = "অনলাইন পেমেন্ট";
                paymentdetails.Text = "অর্থ প্রদানের বিবরণ";
                supportcontact.Text = "সমর্থন / যোগাযোগ";
                aboutus.Text = "আমাদের সম্পর্কে";
                apprating.Text = "অ্যাপ রেটিং";
                shareapp.Text = "অ্যাপ শেয়ার করুন";
                feedback.Text = "প্রতিক্রিয়া/পরামর্শ";
                weather.Text = "আবহাওয়া প্রতিবেদন";
                special.Text = "বিশেষ অনুষ্ঠান";
                gujrat.Text = "গুজরাট লোড/আনলোড";
                AddUnitMarketRate.Text = "ইউনিট মার্কেট এন্ট্রি রেট";
                AddNewPotatoRate.Text = "নতুন আলু বাজারে প্রবেশের হার";
                AddAllIndia.Text = "অল ইন্ডিয়া মার্কেট এন্ট্রি রেট";
                AddPotatoRate.Text = "আলু মার্কেট এন্ট্রি রেট";
                AddUpRate.Text = "ইউ পি মার্কেট এন্ট্রি রেট";
                HistoryData.Text = "ইতিহাস ডেটা";
            }
            else if (Language == "hi")
            {
                // Sets the same 32 labels as the Bengali branch, so adding a label means adding it
                // to both branches.
                unitwise.Text = "यूनिट वाइज मार्केट रेट";
                todayrate.Text = "W.B आज की दर";
                allindia.Text = "ऑल इंडिया मार्केट रेट";
                bondprice.Text = "W.B संबंध दर";
                previousrate.Text = "W.B पिछला दर";
                uprate.Text = "U.P बाज़ार दर";
                wbloadunload.Text = "W.B लोड/अनलोड";
                capacityloadunload.Text = "क्षमता/लोडिंग यूनिट वार";
                loadingunloading.Text = "लोडिंग/अनलोडिंग यूनिट वार";
                newpotato.Text = "नई आलू की दर";
                businessprofile.Text = "व्यापार प्रोफ़ाइल";
                merchant.Text = "सदस्य सूची";
                profile.Text = "मेरी प्रोफाइल";
                videos.Text = "हमारे वीडियो";
                markettrend.Text = "बाजार का रुख";
                messagecircular.Text = "संदेश/परिपत्र";
                payment.Text = "ऑनलाइन भुगतान";
                paymentdetails.Text = "भुगतान विवरण";
                supportcontact.Text = "समर्थन/संपर्क";
                aboutus.Text = "हमारे बारे में";
                apprating.Text = "ऐप रेटिंग";
                shareapp.Text = "शेयर ऐप";
                feedback.Text = "फीडबैक/सुझाव :";
                weather.Text = "मौसम की रिपोर्ट";
                special.Text = "विशेष आयोजन";
                gujrat.Text = "गुजरात लोड/अनलोड";
                AddUnitMarketRate.Text = "यूनिट वाइज मार्केट प्रवेश रेट";
                AddNewPotatoRate.Text = "नए आलू बाज़ार में प्रवेश की दर";
                AddAllIndia.Text = "ऑल इंडिया बाज़ार प्रवेश दर";
                AddPotatoRate.Text = "आलू बाजार प्रवेश दर";
                AddUpRate.Text = "यूपी मार्केट प्रवेश दर";
                HistoryData.Text = "इतिहास डेटा";
            }
        }
        public async void SaveTocken()
        {
            try
            {
                // An empty token is still sent when none has been stored.
                var Token = Preferences.Get("IndiaPotatoTocken", "");
                // A missing UserId becomes 0. A non-numeric stored value makes Convert.ToInt32
                // throw a FormatException, which lands in the catch, so no token is sent.
                await User.SaveDeviceTokenFromMobile(Convert.ToInt32(Preferences.Get("UserId", "0")), Token);
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
            }
        }
        public async void IsAdminChecking()
        {
            try
            {
                // The mobile number is read from the "Password" preference key, not from
                // "MobileNo".
                MobileNo = Preferences.Get("Password", "");
                UserId = Preferences.Get("UserId", "");
                // The default "" makes Convert.ToInt32 throw a FormatException, so a user with no
                // stored id jumps straight to the catch and the entry frames stay hidden. The two
                // requests run one after the other, and both finish before any frame is touched.
                var IsAdminResponse = await User.GetPermission(Convert.ToInt32(UserId));
                var ValidationForUpdate=await User.GetValidationForEmployee(MobileNo);
                
                // The IsAdmin test comes first, so the employee validation result and the number
                // comparison only matter for admins.
                if (IsAdminResponse.IsAdmin == 0)
                {
                    UserDialogs.Instance.HideLoading();
                }
                else if(ValidationForUpdate==1 || MobileNo=="9000000001")
                {
                    // Reached by admins whose employee validation returned 1 or whose stored
                    // number equals the literal. They get all five entry frames.
                    UserDialogs.Instance.HideLoading();
                    frmUnitMarketRate.IsVisible = true;
                    frmNewPotatoRate.IsVisible = true;
                    frmAllIndiaMarketRate.IsVisible = true;
                    frmPotatoRate.IsVisible = true;
                    frmUPRate.IsVisible = true;
                }
                else
                {
                    // All other admins get only the unit-wise and new-potato entry frames.
                    UserDialogs.Instance.HideLoading();
                    frmUnitMarketRate.IsVisible = true;
                    frmNewPotatoRate.IsVisible = true;
                }
               
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
            }
        }
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Each of these handlers passes a fixed string to ConnectApi exactly as written,
            // spelling included, so a key must not be changed here alone.
            ConnectApi("UnitWise");
        }
        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            ConnectApi("Today");
        }
        private void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            ConnectApi("AllIndia");
        }
        private void TapGestureRecognizer_Tapped_3(object sender, EventArgs e)
        {
            ConnectApi("BondPrice");
        }
        private void TapGestureRecognizer_Tapped_4(object sender, EventArgs e)
        {
            ConnectApi("Previous");
        }
        private void TapGestureRecognizer_Tapped_5(object sender, EventArgs e)
        {
            ConnectApi("U.P Market Rate");
        }
        private void TapGestureRecognizer_Tapped_6(object sender, EventArgs e)
        {
            ConnectApi("Loding");
        }
        private void TapGestureRecognizer_Tapped_7(object sender, EventArgs e)
        {
            ConnectApi("UnitUiseCapacity");
        }
        private void TapGestureRecognizer_Tapped_8(object sender, EventArgs e)
        {
            ConnectApi("UnitUiseLoding");
        }
        private void TapGestureRecognizer_Tapped_9(object sender, EventArgs e)
        {
            ConnectApi("NewPotatoRate");
        }

        private void TapGestureRecognizer_Tapped_10(object sender, EventArgs e)
        {
            ConnectApi("BusinessProfileList");
        }
        private void TapGestureRecognizer_Tapped_11(object sender, EventArgs e)
        {
            ConnectApi("Merchant");
        }
        private void TapGestureRecognizer_Tapped_12(object sender, EventArgs e)
        {
            // These pushes are not awaited. They need the dashboard to sit inside a
            // NavigationPage, because Navigation.PushAsync is unsupported on Android without one.
            Navigation.PushAsync(new MyProfile());
        }
        /// <summary>
        /// Device.OpenUri is marked obsolete in Xamarin.Forms. Marking the calling handler obsolete
        /// as well stops the compiler from warning about the call.
        /// </summary>
        [Obsolete]
        private void TapGestureRecognizer_Tapped_13(object sender, EventArgs e)
        {
            // Uses a custom URI scheme, so the result depends on whether a handler for that scheme
            // is installed on the device.
            Device.OpenUri(new Uri("vnd.youtube://@LannoTra"));
        }
        private void TapGestureRecognizer_Tapped_14(object sender, EventArgs e)
        {
            ConnectApi("Market_Trend");
        }
        private void TapGestureRecognizer_Tapped_15(object sender, EventArgs e)
        {
            ConnectApi("Message");
        }
        private void TapGestureRecognizer_Tapped_16(object sender, EventArgs e)
        {
            Navigation.PushAsync(new OnlinePayment());
        }
        private void TapGestureRecognizer_Tapped_17(object sender, EventArgs e)
        {
            Navigation.PushAsync(new SupportContact());
        }
        private void TapGestureRecognizer_Tapped_18(object sender, EventArgs e)
        {
            Navigation.PushAsync(new AboutUs());
        }
        private async void TapGestureRecognizer_Tapped_19(object sender, EventArgs e)
        {
            // Opens the store listing with a language parameter in the browser the platform
            // prefers.
            await Browser.OpenAsync("https://play.google.com/store/apps/details?id=com.companyname.PotatoNotificationApp2&hl=en-IN", BrowserLaunchMode.SystemPreferred);
        }
        /// <summary>
        /// Opens the platform share sheet with the fixed text as the title. It returns a Task so
        /// callers can await the sheet being opened.
        /// </summary>
        public async Task ShareUri(string uri)
        {
            await Share.RequestAsync(new ShareTextRequest
            {
                Title = "Welcome to our LannoTra- Daily Market Rate App.\nPlease click this link and download our app and get daily market rate\nThank you.\n",
                Uri = uri
            });
        }
        private async void TapGestureRecognizer_Tapped_20(object sender, EventArgs e)
        {
            // Shares the store link without the language parameter that the rating handler adds.
            await ShareUri("https://play.google.com/store/apps/details?id=com.companyname.PotatoNotificationApp2");
        }
        private void TapGestureRecognizer_Tapped_21(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Feedback());
        }
        private void TapGestureRecognizer_Tapped_22(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Weather());
        }

        private void TapGestureRecognizer_Tapped_25(object sender, EventArgs e)
        {
            // Each of these entry handlers opens a new page instance on every tap. The pages come
            // from the Admin views namespace imported above.
            Navigation.PushAsync(new UnitWiseMarketEntry());
        }

        private void TapGestureRecognizer_Tapped_26(object sender, EventArgs e)
        {
            Navigation.PushAsync(new NewPotatoMarketRateEntry());
        }

        private void TapGestureRecognizer_Tapped_27(object sender, EventArgs e)
        {
            Navigation.PushAsync(new AllIndiaMarketRateEntry());
        }

        private void TapGestureRecognizer_Tapped_28(object sender, EventArgs e)
        {
            Navigation.PushAsync(new PotatoRateEntry());
        }
        private void TapGestureRecognizer_Tapped_29(object sender, EventArgs e)
        {
            ConnectApi("GujratLoding");
        }
        private void TapGestureRecognizer_Tapped_30(object sender, EventArgs e)
        {
            Navigation.PushAsync(new PaymentDetails());
        }
        private async void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            // Unlike most handlers here, this one awaits the push, so an exception from it is
            // raised inside the handler itself.
            await Navigation.PushAsync(new Notifications());
        }

        private void TapGestureRecognizer_Tapped_23(object sender, EventArgs e)
        {
            Navigation.PushAsync(new SpecialEvent());
        }
        private async void TapGestureRecognizer_Tapped_24(object sender, EventArgs e)
        {
            // Also awaited, and it opens the U.P. rate entry page that belongs to the frmUPRate
            // frame group shown by IsAdminChecking.
            await Navigation.PushAsync(new UPRateEntry());
        }
    }
}
