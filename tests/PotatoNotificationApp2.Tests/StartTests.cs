/*
 * Covers the first screens of the app: choosing a language, the login page and back navigation.
 * Each test starts a phone on a fresh data folder, and the Language preference is read after a
 * restart to show what persists. The language choice is refused without a pick or without a
 * network, and then nothing is stored.
 */
using Xunit;

namespace PotatoNotificationApp2.Tests
{
    public class StartTests : PhoneTest
    {
        [Fact]
        public void FirstStartShowsTheLanguagePage()
        {
            // On a fresh data folder the app opens on the language page with all three checkboxes
            // off.
            var screen = Start();

            Assert.Contains("(LanguageChange)", screen);
            Assert.Contains("CheckBox chkEng: off", screen);
            Assert.Contains("CheckBox chkBng: off", screen);
            Assert.Contains("CheckBox chkHindi: off", screen);
            Assert.Contains("Button selectLanguage: Change Language", screen);
        }

        [Fact]
        public void ChoosingALanguageOpensLoginAndIsRememberedOnTheNextStart()
        {
            Start();

            var screen = Send("tap English", "tap Change Language");

            Assert.Contains("(Login)", screen);
            // After a language is chosen, the app's main page is a navigation page, so back can
            // pop the pages pushed later.
            Assert.IsType<Xamarin.Forms.NavigationPage>(Xamarin.Forms.Application.Current.MainPage);
            Assert.Equal("en", Pref("Language"));
            // Restarting on the same folder keeps the stored code "en".
            Start();
            Assert.Equal("en", Pref("Language"));
        }

        [Fact]
        public void TheLanguageTilesStoreTheirOwnCodes()
        {
            Start();
            // The Bengali tile stores "bng", not a two-letter code, and the Hindi tile stores
            // "hi".
            Send("tap Bengali", "tap Change Language");
            Assert.Equal("bng", Pref("Language"));

            Start();
            Send("tap Hindi", "tap Change Language");
            Assert.Equal("hi", Pref("Language"));
        }

        [Fact]
        public void ChangeLanguageWithoutAChoiceOrOfflineStaysAndSaysWhy()
        {
            Start();

            // The alert text is matched as the app spells it.
            Assert.Contains("[alert] ALert: Please select a language [ok]", Send("tap Change Language"));
            // English is picked before the network goes off, so only the connectivity check can
            // stop the change.
            Send("answer ok", "tap English", "network off");
            var screen = Send("tap Change Language");

            Assert.Contains("[alert] No Internet!!!: Please Check Your Internet Connection", screen);
            Assert.Contains("(LanguageChange)", screen);
            // Nothing is stored when the change fails offline.
            Assert.Null(Pref("Language"));
        }

        [Fact]
        public void ShowPasswordUnmasksAndMasksThePassword()
        {
            Start();
            Send("tap English", "tap Change Language", "type txtPassword secret");

            // The checkbox unmasks the password on the first tap and masks it again on the second.
            Assert.Contains("Entry txtPassword \"Password\": secret", Send("tap chkPassword"));
            Assert.Contains("Entry txtPassword \"Password\": ******", Send("tap chkPassword"));
        }

        [Fact]
        public void BackPopsThePushedPage()
        {
            Start();
            Send("tap English", "tap Change Language");

            Assert.Contains("(PhoneNumberRegistration)", Send("tap Create an Account"));
            // Back returns from registration to the login page that pushed it.
            Assert.Contains("(Login)", Send("back"));
        }

        [Fact]
        public void BackOnAPageThatOverridesItDoesWhatThePageSays()
        {
            LogIn(EmployeeAdmin);
            Assert.Contains("(AboutUs)", Send("tap About Us"));

            var screen = Send("back");

            // Back on About Us goes to the dashboard, and the main page is the menu page again
            // rather than a pop of a pushed page.
            Assert.Contains("== Dashboard (Dashboard)", screen);
            Assert.IsType<Views.MainMenu.MenuMasterPage>(Xamarin.Forms.Application.Current.MainPage);
        }
    }
}
