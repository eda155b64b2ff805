using Xunit;

namespace PotatoNotificationApp2.Tests
{
    public class MenuTests : PhoneTest
    {
        [Fact]
        public void MyProfileShowsTheUserAndKeepsAnUpdate()
        {
            LogIn(OtherAdmin);
            var profile = Send("tap My Profile");
            Assert.Contains("Entry txtUserName", profile);
            Assert.Contains(": Sunil Ghosh", profile);
            Assert.Contains(": Garbeta", profile);
            // A picker line shows its title in quotes, followed by the selected district.
            Assert.Contains("Picker districtPicker \"Select District\": Paschim Medinipur", profile);
            Assert.Contains(": sunil.ghosh@example.com", profile);
            Assert.Contains(": 4 Market Lane", profile);
            Assert.Contains(": 721127", profile);

            // UPDATE makes the fields editable and CONFIRM sends them. The server then holds
            // district id 3 for Bankura.
            Send("tap UPDATE", "type txtUserName Sunil Kumar Ghosh", "pick districtPicker Bankura", "tap CONFIRM");

            var user = Phone.Server.Store.UserById(2);
            Assert.Equal("Sunil Kumar Ghosh", user.UserName);
            Assert.Equal(3, user.DistrictId);
            // Reopening the page shows the saved values instead of the earlier ones.
            var again = Send("back", "tap My Profile");
            Assert.Contains(": Sunil Kumar Ghosh", again);
            Assert.Contains("Picker districtPicker \"Select District\": Bankura", again);
        }

        [Fact]
        public void FeedbackIsPostedAndListedInTheHistory()
        {
            LogIn(OtherAdmin);
            // rdbTechnical is the type stored as ComplanitType 3 below.
            Send("tap Feedback/Suggestions", "tap rdbTechnical", "type editor The rates page is slow");

            Assert.Contains("[alert] Alert: Your Feedback/Suggestion has been submitted successfully", Send("tap POST"));
            Assert.Contains("Editor editor", Send("answer OK"));
            // screen reprints the current page without acting on it; after a post the editor is
            // emptied.
            Assert.DoesNotContain("The rates page is slow", Send("screen"));
            // Single throws unless exactly one complaint exists, so the test expects the store to
            // start with none.
            var complaint = Phone.Server.Store.Complaints.Single();
            Assert.Equal(3, complaint.ComplanitType);
            Assert.Equal(2, complaint.ComplaintBy);

            var history = Send("tap History");
            Assert.Contains("List listViewHistory (1 rows)", history);
            // A new complaint is listed with the status Pending.
            Assert.Contains("The rates page is slow | Complaint Status: | Pending", history);
        }

        [Fact]
        public void FeedbackNeedsTextAndAType()
        {
            LogIn(OtherAdmin);
            Send("tap Feedback/Suggestions");

            Assert.Contains("[alert] Alert: Enter Your Feedback/Suggestions", Send("tap POST"));
            Assert.Contains("[alert] Alert: Please Select a Complain Type!", Send("answer OK", "type editor Good app", "tap POST"));
        }

        [Fact]
        public void NotificationsListTheHistoryAndAreMarkedRead()
        {
            LogIn(OtherAdmin);

            var screen = Send("tap Notifications");

            Assert.Contains("List listViewEvents (2 rows)", screen);
            Assert.Contains("20/11/2026 | W.B today's rate is updated", screen);
            // Opening the page marks every notification as read by user 2, so each ReadBy list
            // holds 2.
            Assert.All(Phone.Server.Store.Notifications, n => Assert.Contains(2, n.ReadBy));
        }

        [Fact]
        public void SpecialEventsListAllThenTheSearchedRange()
        {
            LogIn(OtherAdmin);
            Assert.Contains("List listViewEvents (3 rows)", Send("tap Special Event"));

            // The range from June to December 2026 keeps two of the three events and drops the
            // traders meet.
            var range = Send("date dateFromPicker 2026-06-01", "date dateToPicker 2026-12-31", "tap btnSearch");
            Assert.Contains("List listViewEvents (2 rows)", range);
            Assert.Contains("Cold Storage Expo", range);
            Assert.DoesNotContain("Potato Traders Meet", range);

            // A range with no events gives an alert instead of an empty list.
            Assert.Contains("[alert] Alert: No Data Found", Send("date dateFromPicker 2027-01-01", "date dateToPicker 2027-02-01", "tap btnSearch"));
        }

        [Fact]
        public void WeatherShowsThePhonesLocationAfterTheDisclosure()
        {
            LogIn(OtherAdmin);
            Assert.Contains("(ProminentDisclosurePage)", Send("tap Weather Report"));

            // Agreeing on the disclosure page asks for the location, and the test phone reports
            // 22.57, 88.36.
            var screen = Send("tap I Understand and Agree");

            Assert.Contains("Web webView1: https://weather-portal.example/weather.aspx?latitude=22.57&longitude=88.36", screen);
            Assert.Contains("Latitude 22.57, longitude 88.36", screen);
        }

        [Fact]
        public void WeatherWithoutLocationSaysWhy()
        {
            LogIn(OtherAdmin);
            // Three ways to fail each show their own message: cancelling the disclosure, denying
            // the permission, and granting it while no location is available.
            Assert.Contains("Location permission is required", Send("tap Weather Report", "tap Cancel"));
            Assert.Contains("Please turn on the location option from your app info", Send("back", "permission deny", "tap Weather Report", "tap I Understand and Agree"));
            Assert.Contains("Please turn on the location option from settings", Send("back", "permission grant", "location none", "tap Weather Report", "tap I Understand and Agree"));
        }

        [Fact]
        public void SupportShowsTheBannersAndContactsAndDials()
        {
            LogIn(OtherAdmin);
            var screen = Send("tap Support/Contact");

            Assert.Contains("Label: support@contact.example", screen);
            // The carousel is reached through the page tree: MenuMasterPage, its Detail
            // NavigationPage, that page's current ContentPage, then the element named Carousel.
            // ItemsSource is a non-generic IEnumerable, so Cast<object> is needed to count it.
            var carousel = ((Xamarin.Forms.ContentPage)((Xamarin.Forms.NavigationPage)((Views.MainMenu.MenuMasterPage)Xamarin.Forms.Application.Current.MainPage).Detail).CurrentPage).FindByName("Carousel") as Xamarin.Forms.CarouselView;
            Assert.Equal(9, carousel.ItemsSource.Cast<object>().Count());
            Assert.Contains("[dialer] 5550100200", Send("tap Talk To Us"));
        }

        [Fact]
        public void RatingShareAndVideosHandOnToOtherApps()
        {
            LogIn(OtherAdmin);

            // Each hand-off shows up as a marker line, such as [browser] or [share], holding the
            // link or text passed on.
            Assert.Contains("[browser] https://play.google.com/store/apps/details?id=com.companyname.PotatoNotificationApp2&hl=en-IN", Send("tap App Rating"));
            Assert.Contains("[share] Welcome to our LannoTra- Daily Market Rate App.", Send("tap Share App"));
            Assert.Contains("[browser] vnd.youtube://@LannoTra", Send("tap Our Videos"));
        }

        [Fact]
        public void ChangingTheLanguageWhileSignedInRelabelsTheDashboard()
        {
            LogIn(OtherAdmin);
            Assert.Contains("(LanguageChange)", Send("menu", "tap Language Settings"));

            // Changing the language returns to the dashboard with its labels in the chosen
            // language.
            var bengali = Send("tap Bengali", "tap Change Language");
            Assert.Contains("== Dashboard (Dashboard)", bengali);
            Assert.Contains("Label: ইউনিট ওয়াইজ বাজার মূল্য", bengali);

            var hindi = Send("menu", "tap Language Settings", "tap Hindi", "tap Change Language");
            Assert.Contains("Label: यूनिट वाइज मार्केट रेट", hindi);
        }

        [Fact]
        public void ForgotPasswordShowsTheServersPasswordPage()
        {
            Start();

            var screen = Send("tap English", "tap Change Language", "tap Forget Password ?");

            // With no MobileNo in the query, GetPassword returns the form that asks for the
            // registered mobile number.
            Assert.Contains("Web webView1: https://api.service-portal.example/Home/GetPassword", screen);
            Assert.Contains("Enter your registered mobile number", screen);
        }

        [Fact]
        public void TheBannerShowsTheServersBannerPage()
        {
            var screen = LogIn(OtherAdmin);

            Assert.Contains("Web bannerImage: https://market-rates.example/bannerimages.aspx", screen);
            // The caption comes from the store's banner list, which bannerimages.aspx writes
            // beside each image.
            Assert.Contains("| Cold storage loading season is open", screen);
        }
    }
}
