using Xunit;

namespace PotatoNotificationApp2.Tests
{
    public class AccountTests : PhoneTest
    {
        [Fact]
        public void LogInWithMobileAndPasswordOpensTheMainMenuAndStoresTheUser()
        {
            // EmployeeAdmin is typed as both the user name and the password, so the stored
            // LoginId, MobileNo and Password below all equal it.
            var screen = LogIn(EmployeeAdmin);

            Assert.Contains("== Dashboard (Dashboard)", screen);
            // An admin login lands in MenuMasterPage. A registered user lands in a NavigationPage
            // showing UserFlyout instead, as the registration test checks.
            Assert.IsType<Views.MainMenu.MenuMasterPage>(Xamarin.Forms.Application.Current.MainPage);
            Assert.Equal("Ramesh Pal", Pref("UserName"));
            Assert.Equal("1", Pref("UserId"));
            Assert.Equal(EmployeeAdmin, Pref("Password"));
            Assert.Equal(EmployeeAdmin, Pref("LoginId"));
            Assert.Equal(EmployeeAdmin, Pref("MobileNo"));
        }

        [Fact]
        public void LogInMistakesShowWhyAndStay()
        {
            Start();
            // A fresh start shows the language page first, so each test that calls Start itself
            // picks English before it reaches the login page.
            Send("tap English", "tap Change Language");

            Assert.Contains("[alert] ALert: Please Enter Your username", Send("tap LOG IN"));
            // The previous alert is answered before typing, as every test here does before giving
            // a page more input.
            var screen = Send("answer ok", "type txtUserName " + EmployeeAdmin, "type txtPassword wrong", "tap LOG IN");

            Assert.Contains("[alert] Alert!!!: Invalid Login Id or Password", screen);
            Assert.Contains("(Login)", screen);
            // A failed login leaves no UserId behind; the test expects null here, the same as
            // after a logout.
            Assert.Null(Pref("UserId"));
        }

        [Fact]
        public void LogInWithOtpSendsTheCodeAndVerifiesIt()
        {
            Start();
            var sent = Send("tap English", "tap Change Language", "tap Login With OTP", "type txtUserName " + OtherAdmin, "tap SEND");
            // The OTP is read from the server's printed [sms] line, which shows up in the returned
            // screen text. 9000000005 is OtherAdmin's mobile, so the pattern only matches the code
            // sent to this user.
            var otp = System.Text.RegularExpressions.Regex.Match(sent, @"\[sms\] 9000000005: Your OTP is (\d{4})").Groups[1].Value;
            // A failed Match gives an empty group value, so this stops the test before a missing
            // code is typed.
            Assert.NotEqual("", otp);

            Assert.Contains("Entry txtOTP", Send("answer Ok"));
            // A wrong code raises this alert and leaves the OTP entry in place for another try.
            Assert.Contains("[alert] Alert!!!: Please Enter Correct OTP", Send("type txtOTP 0000", "tap VERIFY"));
            var screen = Send("answer ok", "type txtOTP " + otp, "tap VERIFY");

            Assert.Contains("== Dashboard (Dashboard)", screen);
            Assert.Equal("2", Pref("UserId"));
        }

        [Fact]
        public void RegisteringOpensTheUserShellAndTheServerHoldsTheUser()
        {
            // The server record is found by the new mobile through UserByMobile, so these checks
            // test what the server holds. The last check ties that record to the phone by id.
            var screen = Register("9123456789");

            Assert.Contains("== Dashboard (Dashboard)", screen);
            // Registered users get a NavigationPage whose current page is UserFlyout, unlike the
            // MenuMasterPage of an admin login.
            Assert.IsType<Views.UserFlyout>(((Xamarin.Forms.NavigationPage)Xamarin.Forms.Application.Current.MainPage).CurrentPage);
            var user = Phone.Server.Store.UserByMobile("9123456789");
            Assert.Equal("Bimal Roy", user.UserName);
            Assert.Equal("Singur", user.Block);
            Assert.Equal(1, user.DistrictId);
            Assert.Equal(user.UserId.ToString(), Pref("UserId"));
        }

        [Fact]
        public void RegisteringWithSkipOpensTheUserShellToo()
        {
            Start();
            // SKIP on the details step leaves the name unset, and the app then saves the
            // placeholder name checked below.
            var screen = Send("tap English", "tap Change Language", "tap Create an Account", "type txtmobileno 9123456780", "tap NEXT",
                "pick statePicker West Bengal", "pick districtPicker Bankura", "tap NEXT", "tap SKIP");

            Assert.Contains("== Dashboard (Dashboard)", screen);
            Assert.Equal("Unknown User", Pref("UserName"));
        }

        [Fact]
        public void RegistrationMistakesShowWhyAndStay()
        {
            Start();
            // 912345678 has nine digits, which the mobile check turns down; the ten-digit number
            // typed next gets past it.
            Send("tap English", "tap Change Language", "tap Create an Account", "type txtmobileno 912345678");

            Assert.Contains("[alert] Message: Please enter valid Mobile No", Send("tap NEXT"));
            // The second NEXT is tapped on the state page with no state picked.
            Assert.Contains("[alert] Alert: Please select State", Send("answer ok", "type txtmobileno 9123456789", "tap NEXT", "tap NEXT"));
            // back returns to the mobile step. EmployeeAdmin's number already belongs to user 1,
            // so it is refused.
            Assert.Contains("[alert] Error: This mobile number is already registered",
                Send("answer OK", "back", "type txtmobileno " + EmployeeAdmin, "tap NEXT"));

            Send("answer Ok", "type txtmobileno 9123456781", "tap NEXT", "pick statePicker West Bengal", "pick districtPicker Hooghly", "tap NEXT", "type txtusername Bimal Roy");
            var store = Phone.Server.Store;
            // Change runs the removal under the store's lock and rewrites the state file, so the
            // next step's request finds no user for 9123456781.
            store.Change(() => store.Users.Remove(store.UserByMobile("9123456781")));
            var details = Send("tap next");
            Assert.Contains("[alert] Message: User not found", details);
            // The failure must clear the loading marker as well as raise the alert.
            Assert.DoesNotContain("[loading", details);
        }

        [Fact]
        public void LogoutFromTheUserShellOpensLoginAndForgetsTheUser()
        {
            Register("9123456789");

            var screen = Send("menu", "tap Logout");

            Assert.Contains("(Login)", screen);
            Assert.Null(Pref("UserId"));
            Assert.Null(Pref("UserName"));
        }

        [Fact]
        public void ASecondStartOpensTheMainMenuWithoutLoggingIn()
        {
            LogIn(EmployeeAdmin);

            // The second Start reuses the login saved by the first and skips the login page.
            Assert.Contains("== Dashboard (Dashboard)", Start());
        }

        [Fact]
        public void LoggingInOnAnotherDeviceSignsTheFirstOneOut()
        {
            LogIn(OtherAdmin, "first");
            // IndiaPotatoTocken is the preference holding the device token. After the first login
            // it equals the DeviceToken the server saved for the user.
            var token = Pref("IndiaPotatoTocken");
            Assert.Equal(token, Phone.Server.Store.UserByMobile(OtherAdmin).DeviceToken);
            // Logging in again from "second" replaces the server's token, so the token saved on
            // "first" no longer matches.
            LogIn(OtherAdmin, "second");

            // Restarting "first" with its stale token raises the alert, and answering it signs
            // that phone out.
            var screen = Start("first");

            Assert.Contains("[alert] Alert: Another Device has been logged in", screen);
            Assert.Contains("(Login)", Send("answer Ok"));
            Assert.Null(Pref("UserId"));
        }

        [Fact]
        public void ANewerVersionOnTheServerOffersTheStore()
        {
            LogIn(EmployeeAdmin);
            // Change also saves the state file. The test expects 162 to count as newer than the
            // app's own version on the next Start.
            Phone.Server.Store.Change(() => Phone.Server.Store.NewestVersionCode = 162);

            var screen = Start();

            Assert.Contains("[alert] Alert: There is a new update !!! Please Update Your App [Update | Cancel]", screen);
            // Answering Update opens the store page, which shows up as a [browser] line.
            Assert.Contains("[browser] https://play.google.com/store/apps/details?id=com.companyname.PotatoNotificationApp2&hl=en-IN", Send("answer Update"));
        }

        [Fact]
        public void AFailingServerWhenTheMenuOpensNeitherOffersAnUpdateNorSignsOut()
        {
            LogIn(OtherAdmin);
            Send("tap Online Payment");
            // The server is made to fail while the payment page is open, so going back meets the
            // failing server as the menu reappears. The test expects no alert, no update offer and
            // no sign-out.
            ServerFails();

            var screen = Send("back");

            Assert.Contains("== Dashboard (Dashboard)", screen);
            Assert.DoesNotContain("[alert]", screen);
            Assert.Equal("2", Pref("UserId"));
        }

        [Fact]
        public void AdminsSeeTheRateEntryTilesTheirRoleAllows()
        {
            // EmployeeAdmin sees all five rate-entry tiles, OtherAdmin only the unit and
            // new-potato ones, and a registered user none.
            var employee = LogIn(EmployeeAdmin);
            Assert.Contains("Label: Potato Market Rate Entry", employee);
            Assert.Contains("Label: UP Market Rate Entry", employee);
            Assert.Contains("Label: All India Market Rate Entry", employee);
            Assert.Contains("Label: Unit Market Rate Entry", employee);
            Assert.Contains("Label: New Potato Market Rate Entry", employee);

            var other = LogIn(OtherAdmin, "other");
            Assert.Contains("Label: Unit Market Rate Entry", other);
            Assert.Contains("Label: New Potato Market Rate Entry", other);
            Assert.DoesNotContain("Label: Potato Market Rate Entry", other);

            var user = Register("9123456789", data: "user");
            Assert.DoesNotContain("Rate Entry", user);
        }
    }
}
