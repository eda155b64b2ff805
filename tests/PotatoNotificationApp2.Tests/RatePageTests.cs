/*
 * Checks the rate and report pages that sit behind the subscription gate, from the side that reads
 * them. A user without paid flags sees the same subscribe alert on every gated tile and side menu
 * row, and Subscribe opens the payment page. LogInAsSubscriber sets the flags in the server store
 * after login, and the later taps then pass the gate. Data comes either from the entry pages or
 * from records added straight to the store, and Start is called between pages to return to the
 * dashboard.
 */
using Xunit;

namespace PotatoNotificationApp2.Tests
{
    public class RatePageTests : PhoneTest
    {
        /// <summary>
        /// Fourteen dashboard tiles that each show the subscribe alert to a user without paid
        /// flags.
        /// </summary>
        static readonly string[] GatedTiles =
        {
            "W.B Today Rate", "W.B Previous Rate", "W.B Bond Price", "Unit Wise Market Rate", "New Potato Rate",
            "All India Market Rate", "U.P Market Rate", "W.B Load/Unload", "Gujrat Load/Unload", "Loading/Unloading Unit Wise",
            "Capacity/Loading Unit Wise", "Market Trend", "Message/Circular", "History Data"
        };

        /// <summary>
        /// The whole alert, including the Subscribe and Cancel answers it offers, must match.
        /// </summary>
        const string NotSubscribed = "[alert] Message: You are not subscribed to this service. Please subscribe to get daily market rates. [Subscribe | Cancel]";

        /// <summary>Logs the employee admin in with every paid flag the gate asks for, set by the
        /// store as only billing could.</summary>
        void LogInAsSubscriber()
        {
            LogIn(EmployeeAdmin);
            // The flags are set after login, and the tile taps that follow already pass the gate.
            Phone.Server.Store.SetPaidFlags(1, yearlySms: true, portalMember: true, advertisement: true, applicable: true, portalMemberAmt: 534);
        }

        [Fact]
        public void EveryRateTileAsksANewUserToSubscribe()
        {
            Register("9123456789");

            foreach (var tile in GatedTiles)
            {
                Assert.Contains(NotSubscribed, Send("tap " + tile));
                // Cancel dismisses the alert and leaves the user on the dashboard, ready for the
                // next tile.
                Assert.Contains("== Dashboard (Dashboard)", Send("answer Cancel"));
            }
            // The loop ends with every alert cancelled, so this tap raises a new one for Subscribe
            // to answer.
            Send("tap W.B Today Rate");
            var screen = Send("answer Subscribe");

            Assert.Contains("(SubscriptionPayment)", screen);
            Assert.Contains("Label: Bimal Roy", screen);
        }

        [Fact]
        public void EverySideMenuRowAsksToSubscribeToo()
        {
            LogIn(OtherAdmin);

            // The side menu has no History Data row but gates Member List and Business Profile as
            // well; "menu" opens it again before each row.
            foreach (var row in GatedTiles.Where(t => t != "History Data").Append("Member List").Append("Business Profile"))
            {
                Assert.Contains(NotSubscribed, Send("menu", "tap " + row));
                Send("answer Cancel");
            }
            Send("menu", "tap W.B Bond Price");

            Assert.Contains("(SubscriptionPayment)", Send("answer Subscribe"));
        }

        [Fact]
        public void TodaysRatePageShowsWhatWasSavedToday()
        {
            LogInAsSubscriber();
            // The rate is saved through the entry page, then back returns to the dashboard.
            Send("tap Potato Market Rate Entry", "pick todayPicker Medinipur Jyoti", "tap search", "type txtLowRate 1210", "type txtHighRate 1340", "tap SAVE", "answer OK", "back");

            var screen = Send("tap W.B Today Rate");

            Assert.Contains("(WestBengalTodayRate)", screen);
            // Today's page lists each market with its low and high rate.
            Assert.Contains("| Medinipur Jyoti | 1210 | 1340", screen);
        }

        [Fact]
        public void DatedRatePagesShowThatDaysRatesOrSayThereAreNone()
        {
            LogInAsSubscriber();
            var store = Phone.Server.Store;
            // Records are added inside Change; the lambda returns a value because Change takes one
            // that does, and the 0 is not checked here.
            store.Change(() =>
            {
                // The same dated low and high go under four kinds, each with its own key.
                foreach (var (kind, key) in new[] { ("WB", 2), ("UP", 12), ("AllIndia", 21), ("NewPotato", 3) })
                    store.Rates.Add(new Server.RateRecord { Kind = kind, Key = key, Date = "2026-03-02", Low = "701", High = "799", CreatedBy = 1 });
                // The unit record also carries bond rates and a packet count, which the bond and
                // unit pages show.
                store.Rates.Add(new Server.RateRecord { Kind = "Unit", Key = 4, Date = "2026-03-02", Low = "650", High = "720", BondLow = "88", BondHigh = "95", Packets = 300, CreatedBy = 1 });
                return 0;
            });

            // Each tuple gives the tile to tap, the page name expected in parentheses and the row
            // expected for the seeded date.
            foreach (var (tile, page, shown) in new[]
            {
                ("W.B Previous Rate", "WBPreviousRate", "Medinipur Jyoti | 701 | 799"), ("W.B Bond Price", "WbBondPrice", "Vishnupur Cold Storage | 88 | 95"),
                ("Unit Wise Market Rate", "UnitWiseMarketRate", "Vishnupur Cold Storage | 650 | 720 | 300"), ("New Potato Rate", "NewPotatoMarket", "Kotulpur | 701 | 799"),
                ("All India Market Rate", "AllIndiaMarketRate", "Deesa | 701 | 799"), ("U.P Market Rate", "UPMarketRate", "Farrukhabad Pukhraj | 701 | 799")
            })
            {
                Assert.Contains($"({page})", Send("tap " + tile));
                // Each page but W.B Previous Rate opens on today's rates; back shows its date picker.
                if (page != "WBPreviousRate")
                    Assert.Contains("DatePicker datePicker", Send("back"));
                // The bond page shows the unit record's bond low and high (88 and 95), while the
                // unit page shows its low, high and packets (650, 720, 300).
                Assert.Contains(shown, Send("date datePicker 2026-03-02", "tap btnSearch"));
                // A fresh start returns to the dashboard for the next tile.
                Start();
            }
            Send("tap W.B Previous Rate", "date datePicker 2026-03-02", "tap btnSearch");
            // Searching a date with no seeded rate shows a message that names that date.
            Assert.Contains("No rate has been entered for 03/03/2026.", Send("date datePicker 2026-03-03", "tap btnSearch"));
        }

        [Fact]
        public void PreviousRateSearchTakesTheDateShown()
        {
            LogInAsSubscriber();

            // Searching without touching the picker sends the date it shows, which is today in
            // yyyy-MM-dd form; the screen prints the request it made.
            Assert.Contains($"GetHTMLMessageByDate?deviceId=1&Date={Today}&", Send("tap W.B Previous Rate", "tap btnSearch"));
        }

        [Fact]
        public void SearchWithoutADateAsksForOne()
        {
            LogInAsSubscriber();

            // Back leaves the opened page for its picker, and searching with no date picked gives
            // an alert.
            Assert.Contains("[alert] Alert: Please select date", Send("tap W.B Bond Price", "back", "tap btnSearch"));
        }

        [Fact]
        public void LoadingReportsShowLastMonthAtOnceAndThePickedMonth()
        {
            LogInAsSubscriber();
            // AddMonths(-1) carries across the year, so a run in January 2026 expects "December
            // 2025".
            var last = DateTime.Today.AddMonths(-1);
            // The month name comes from the invariant culture, so the expected title is in English
            // whatever the machine's culture.
            var lastMonth = System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat.GetMonthName(last.Month) + " " + last.Year;

            foreach (var (tile, page) in new[] { ("W.B Load/Unload", "WBLoadUnload"), ("Gujrat Load/Unload", "GujratLoading"), ("Loading/Unloading Unit Wise", "LoadingUnloadingUnitWise") })
            {
                var screen = Send("tap " + tile);
                Assert.Contains($"({page})", screen);
                // Each loading report opens straight on last month's figures, with a Total row,
                // before any search.
                Assert.Contains("loading/unloading of " + lastMonth, screen);
                Assert.Contains("| Total |", screen);
                Start();
            }
            // Picking March 2025 and searching shows that month's title and the rows the server
            // holds for it.
            var picked = Send("tap W.B Load/Unload", "back", "pick monthPicker March", "pick yearPicker 2025", "tap btnSearch");
            Assert.Contains("W.B loading/unloading of March 2025", picked);
            Assert.Contains("Hooghly | 1555 | 1235", picked);
        }

        [Fact]
        public void CapacityReportShowsThePickedYear()
        {
            LogInAsSubscriber();
            Send("tap Capacity/Loading Unit Wise");

            // The capacity report opens first; back shows its year picker.
            var screen = Send("back", "pick yearPicker 2024", "tap btnSearch");

            Assert.Contains("Unit wise capacity and loading of 2024", screen);
            Assert.Contains("Tarakeswar Cold Storage | 200000 | 151000", screen);
        }

        [Fact]
        public void SearchWithoutAMonthAsksForOne()
        {
            LogInAsSubscriber();

            // A month is needed before the search runs.
            Assert.Contains("Please select month", Send("tap W.B Load/Unload", "back", "tap btnSearch"));
        }

        [Fact]
        public void TrendCircularsAndHistoryShowTheirPages()
        {
            LogInAsSubscriber();
            // Today's rate is saved through the entry page so that the trend has a point.
            Send("tap Potato Market Rate Entry", "pick todayPicker Hooghly Jyoti", "tap search", "type txtLowRate 1000", "type txtHighRate 1100", "tap SAVE", "answer OK", "back");

            // The trend row gives today in dd/MM/yyyy form with the low and high just saved.
            Assert.Contains($"| {DateTime.Today:dd/MM/yyyy} | 1000 | 1100", Send("tap Market Trend"));
            Start();
            Assert.Contains("Cold storage unloading schedule", Send("tap Message/Circular"));
            Start();
            // History Data is not an in-app page; it opens the browser.
            Assert.Contains("[browser] https://market-portal.example/graph.aspx", Send("tap History Data"));
        }

        [Fact]
        public void ATappedNotificationOpensItsRatePageOnlyForAStoredUser()
        {
            Start();
            // Before any login a tapped notification opens no rate page, only the language page.
            Assert.Contains("(LanguageChange)", Send("notify title=Rates body=\"New rates\" link=\"WB Today Rate\""));

            LogIn(EmployeeAdmin);
            // A notification with a link but no body leaves the user on the dashboard.
            Assert.Contains("== Dashboard", Send("notify title=Rates link=\"WB Today Rate\""));
            // Each link text opens its own page, whatever its case or spelling, as "up market" and
            // "WBbondprice" show.
            foreach (var (link, page) in new[] { ("WB Today Rate", "WestBengalTodayRate"), ("New Potato Market Rate", "NewPotatoMarket"), ("Unit Wise", "UnitWiseMarketRate"),
                ("All India Market Rate", "AllIndiaMarketRate"), ("up market", "UPMarketRate"), ("w.b load", "WBLoadUnload"), ("WBbondprice", "WbBondPrice") })
                Assert.Contains($"({page})", Send($"notify title=Rates body=\"New rates\" link=\"{link}\""));
        }
    }
}
