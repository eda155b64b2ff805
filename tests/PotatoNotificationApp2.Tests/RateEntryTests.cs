/*
 * Exercises the rate entry pages for the West Bengal, UP, All India, unit and new potato rates
 * through the phone helpers. Most tests go through EnterRate, which saves a low and high rate and
 * then searches again, so the screen it returns shows what the server gave back rather than what
 * was typed. The store is read directly to confirm which kind and key each page saved under. Other
 * tests cover the missing-pick alerts, non-numeric unit input and a server made to fail at a
 * chosen point.
 */
using Xunit;

namespace PotatoNotificationApp2.Tests
{
    public class RateEntryTests : PhoneTest
    {
        /// <summary>Opens an entry tile, picks the block or market, searches, types the rates and saves;
        /// answers the screen of a second search.</summary>
        string EnterRate(string tile, string picker, string item, string save, string search = "search")
        {
            // Every caller enters rates as the employee admin, so the name in the "Entry By" label
            // checked below is always that admin's.
            LogIn(EmployeeAdmin);
            // The search has to come before the typing, because it loads the form for the picked
            // block or market, and typing first would be overwritten.
            Send("tap " + tile, $"pick {picker} {item}", "tap " + search, "type txtLowRate 1200", "type txtHighRate 1350");
            Assert.Contains("[alert] Message: Rate Saved Successfully", Send("tap " + save));
            // Answer OK closes the save alert so the second search can run, and the second search
            // refills the form from the server.
            return Send("answer OK", "tap " + search);
        }

        [Fact]
        public void WestBengalRateIsSavedAndShownAgainWithWhoEnteredIt()
        {
            var screen = EnterRate("Potato Market Rate Entry", "todayPicker", "Hooghly Jyoti", "SAVE");

            Assert.Contains("Entry txtLowRate \"Enter Low Rate\": 1200", screen);
            Assert.Contains("Entry txtHighRate \"Enter High Rate\": 1350", screen);
            Assert.Contains("Label: Entry By Ramesh Pal", screen);
            // Once a rate exists for the day, the save button reads UPDATE instead of SAVE.
            Assert.Contains("Button btnSave: UPDATE", screen);
        }

        [Fact]
        public void SearchWithoutABlockAsksForOne()
        {
            LogIn(EmployeeAdmin);

            // Searching before picking a market stops with an alert instead of calling the server.
            Assert.Contains("[alert] Message: Please select Market", Send("tap Potato Market Rate Entry", "tap search"));
        }

        [Fact]
        public void AFailingServerIsShownAndLeavesNoEntryPageLoading()
        {
            LogIn(EmployeeAdmin);
            // Each tuple gives the taps that reach a page, the search tap to make fail, and the
            // start of the alert that page shows; the unit page labels its failure "Message:"
            // where the others use "Error:".
            foreach (var (steps, search, alert) in new[]
            {
                (new[] { "tap Potato Market Rate Entry", "pick todayPicker Hooghly Jyoti" }, "tap search", "[alert] Error:"),
                (new[] { "tap UP Market Rate Entry", "pick todayPicker Agra 3797" }, "tap search", "[alert] Error:"),
                (new[] { "tap Unit Market Rate Entry", "pick districtPicker Hooghly", "pick unitPicker Arambagh Cold Storage" }, "tap SEARCH", "[alert] Message:")
            })
            {
                // A fresh start undoes the failing server of the previous round, so the steps
                // below load their pickers from a working server.
                Start();
                Send(steps);
                // The server is made to fail only after the pickers are filled, so the search is
                // the call that fails.
                ServerFails();
                var screen = Send(search);
                Assert.Contains(alert, screen);
                // No loading indicator may stay on screen after the failure.
                Assert.DoesNotContain("[loading", screen);
            }

            foreach (var tile in new[] { "Potato Market Rate Entry", "UP Market Rate Entry", "All India Market Rate Entry", "New Potato Market Rate Entry" })
            {
                Start();
                // Here the server fails before the tile is tapped, so the page's own first load is
                // the call that fails.
                ServerFails();
                var screen = Send("tap " + tile);
                Assert.Contains("[alert] Message: Something is Wrong! Try again!", screen);
                Assert.DoesNotContain("[loading", screen);
            }
        }

        [Fact]
        public void UttarPradeshRateIsSavedOnItsOwnEndpoints()
        {
            var screen = EnterRate("UP Market Rate Entry", "todayPicker", "Agra 3797", "btnSave");

            Assert.Contains("Label: Entry By Ramesh Pal", screen);
            // The UP page saves under kind UP, and nothing is written under kind WB for the same
            // key and day.
            Assert.NotNull(Phone.Server.Store.Rate("UP", 11, Today));
            Assert.Null(Phone.Server.Store.Rate("WB", 11, Today));
        }

        [Fact]
        public void AllIndiaRateIsSavedOnItsOwnEndpoints()
        {
            var screen = EnterRate("All India Market Rate Entry", "blockPicker", "Indore", "btnSave");

            Assert.Contains("Entry txtHighRate \"Enter High Rate\": 1350", screen);
            Assert.Contains("Label: Entry By Ramesh Pal", screen);
            // The store keeps the low rate as the text that was typed, "1200", not as a number.
            Assert.Equal("1200", Phone.Server.Store.Rate("AllIndia", 22, Today).Low);
        }

        [Fact]
        public void UnitRatesBondRatesAndPacketsAreSavedAndShownAgain()
        {
            // Unit rates are entered here as the admin who is not an employee, so the "Updated By"
            // label names that admin.
            LogIn(OtherAdmin);
            // Searching before picking a district stops with an alert; answer ok below dismisses
            // it.
            Assert.Contains("[alert] Message: Please select district", Send("tap Unit Market Rate Entry", "tap SEARCH"));
            Send("answer ok", "pick districtPicker Hooghly", "pick unitPicker Arambagh Cold Storage", "tap SEARCH",
                "type txtLowRate 1100", "type txtHighRate 1250", "type txtBondLowRate 90", "type txtBondHighRate 110", "type txtRealeasePckt 400");
            // Only some alert is required after saving; its wording is not checked.
            Assert.Contains("[alert]", Send("tap btnSave"));

            var screen = Send("answer OK", "tap SEARCH");

            Assert.Contains("1250", screen);
            Assert.Contains("110", screen);
            Assert.Contains("400", screen);
            Assert.Contains("Updated By Sunil Ghosh", screen);
            // The unit page labels the button "Update", not "UPDATE" as the West Bengal page does.
            Assert.Contains("Button btnSave: Update", screen);
        }

        [Fact]
        public void UnitRatesThatAreNotNumbersAreShownAndNotSaved()
        {
            LogIn(OtherAdmin);
            Send("tap Unit Market Rate Entry", "pick districtPicker Hooghly", "pick unitPicker Arambagh Cold Storage", "tap SEARCH");

            // Text that is not a number is refused with the parse error's own message.
            Assert.Contains("[alert] Message: The input string 'abc' was not in a correct format.", Send("type txtLowRate abc", "tap btnSave"));
            // A decimal packet count such as 12.5 is refused too, so packets must be a whole
            // number.
            Assert.Contains("[alert] Message: The input string '12.5' was not in a correct format.", Send("answer OK", "type txtLowRate 1100", "type txtRealeasePckt 12.5", "tap btnSave"));
            // Neither refused save may leave a unit rate in the store for today.
            Assert.Null(Phone.Server.Store.Rate("Unit", 2, Today));
        }

        [Fact]
        public void NewPotatoRateOfAMarketIsSavedAndShownAgain()
        {
            // The new potato page's search button reads SEARCH, so it is passed in place of the
            // default.
            var screen = EnterRate("New Potato Market Rate Entry", "marketPicker", "Chandrakona", "btnSave", "SEARCH");

            Assert.Contains("Entry txtLowRate \"Enter Low Rate\": 1200", screen);
            Assert.Contains("Label: Entry By Ramesh Pal", screen);
            Assert.Contains("Button btnSave: Update", screen);
        }
    }
}
