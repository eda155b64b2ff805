using Xunit;

namespace PotatoNotificationApp2.Tests
{
    public class BusinessTests : PhoneTest
    {
        void LogInAsSubscriber()
        {
            LogIn(OtherAdmin);
            // SetPaidFlags writes every paid flag, so all of user 2's other flags become false and
            // the amount 0. It saves the state file through Change.
            Phone.Server.Store.SetPaidFlags(2, yearlySms: true);
        }

        [Fact]
        public void BusinessProfilesAreBehindTheGate()
        {
            LogIn(OtherAdmin);

            Assert.Contains("[alert] Message: You are not subscribed", Send("tap Business Profile"));
            // Cancel dismisses the alert and stays on the dashboard, so the second gated tile gets
            // the same answer.
            Assert.Contains("[alert] Message: You are not subscribed", Send("answer Cancel", "tap Member List"));
        }

        [Fact]
        public void BusinessProfilesPageSearchAndOpen()
        {
            LogInAsSubscriber();
            var first = Send("tap Business Profile");
            // Seven profiles make two pages of five: page one shows 5 rows and "1 OFF 2", and page
            // two shows the last 2.
            Assert.Contains("List listView (5 rows)", first);
            Assert.Contains("Label: 1 OFF 2", first);

            var second = Send("tap NEXT");
            Assert.Contains("List listView (2 rows)", second);
            Assert.Contains("Label: 2 OFF 2", second);
            Assert.Contains("Label: 1 OFF 2", Send("tap PREV"));

            // enter search submits the typed text, and only one profile matches it.
            var found = Send("type search Deesa", "enter search");
            Assert.Contains("List listView (1 rows)", found);
            Assert.Contains("row 0: Deesa Tubers", found);

            var details = Send("tap row 0 listView");
            Assert.Contains("(BusinessProfileDetails)", details);
            Assert.Contains("Kiran Patel", details);
            Assert.Contains("9100000006", details);
            Assert.Contains("19ABCDE0006F1Z5", details);
        }

        [Fact]
        public void ASearchWithNoMatchSaysSoAndClearsTheFilters()
        {
            LogInAsSubscriber();
            Send("tap Business Profile", "tap REFINE", "pick statePicker Gujarat", "tap APPLY");

            var screen = Send("type search Nothing Like This", "enter search");

            // A search with no result also clears the refine choices, which are kept in the
            // preferences BpStatename and Bpmove.
            Assert.Contains("[alert] Alert: No Data found", screen);
            Assert.Null(Pref("BpStatename"));
            Assert.Null(Pref("Bpmove"));
        }

        [Fact]
        public void RefineListsOnlyTheMatchingProfiles()
        {
            LogInAsSubscriber();
            // State, district and phone number all apply at once, narrowing the list to one
            // profile.
            Send("tap Business Profile", "tap REFINE", "pick statePicker West Bengal", "pick districtPicker Hooghly", "type txtPhnNo 9100000007");

            var screen = Send("tap APPLY");

            Assert.Contains("List listView (1 rows)", screen);
            Assert.Contains("row 0: Hooghly Seeds", screen);
        }

        [Fact]
        public void MyBusinessProfileShowsTheServersForm()
        {
            LogInAsSubscriber();

            var screen = Send("tap Business Profile", "tap MY PROFILE");

            Assert.Contains("Web webview1: http://api.produce-portal.example/BusinessProfile/Index", screen);
            Assert.Contains("My business profile", screen);
        }

        [Fact]
        public void MemberSearchShowsTheMatchingMembers()
        {
            LogInAsSubscriber();
            Send("tap Member List");

            // The lower-case name still matches because Store.Members compares names while
            // ignoring case.
            var byName = Send("type txtUserName ramesh", "tap Search");
            Assert.Contains("| Ramesh Pal | 9000000001 | Hooghly | West Bengal", byName);
            Assert.DoesNotContain("Sunil Ghosh", byName);

            // Clearing the name leaves the district as the only filter, since an empty name in
            // Members matches every user.
            var byDistrict = Send("type txtUserName ", "pick statePicker West Bengal", "pick districtPicker Paschim Medinipur", "tap Search");
            Assert.Contains("| Sunil Ghosh | 9000000005 | Paschim Medinipur", byDistrict);
            Assert.DoesNotContain("Ramesh Pal", byDistrict);
        }

        [Fact]
        public void MemberSearchNeedsAFieldAndAWestBengalDistrict()
        {
            LogInAsSubscriber();
            Send("tap Member List");

            // A search with no name, phone or state is refused. Picking West Bengal alone then
            // asks for a district.
            Assert.Contains("[alert] Alert: Please Enter any field Merchant Name or Phone Number or select state field", Send("tap Search"));
            Assert.Contains("[alert] Alert: Please Select District..", Send("answer ok", "pick statePicker West Bengal", "tap Search"));
        }
    }
}
