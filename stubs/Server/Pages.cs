// Part of the stand-in server: the maker's web pages that the app's WebViews show, rendered from
// the store as plain HTML. The phone asks for them by path and query, whatever host the app names.
using System.Globalization;
using System.Net;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Server
{
    static class Pages
    {
        public static void Map(WebApplication app, Store store, Action<string> print)
        {
            void Page(string path, Func<Func<string, string>, string> body) =>
                app.MapGet(path, ctx =>
                {
                    ctx.Response.ContentType = "text/html; charset=utf-8";
                    return ctx.Response.WriteAsync("<html><body>" + store.Read(() => body(key => ctx.Request.Query[key].ToString())) + "</body></html>");
                });

            // Block-family rates of one day: W.B (today or a date), U.P and All-India.
            string BlockRates(string family, string title, string date)
            {
                var rows = store.Blocks.Where(b => b.Family == family)
                    .Select(b => (Block: b, Rate: store.Rate(family, b.BlockWithStateId, date)))
                    .Where(r => r.Rate != null)
                    .Select(r => new[] { r.Block.BlockName, r.Rate.Low, r.Rate.High });
                return Report($"{title} {Api.Display(date)}", new[] { "Market", "Bond (Low)", "Avg (High)" }, rows, date);
            }
            string UnitRates(string title, string date, bool bond) =>
                Report($"{title} {Api.Display(date)}", bond ? new[] { "Unit", "Bond Low", "Bond High" } : new[] { "Unit", "Low", "High", "Packets" },
                    store.Units.Select(u => (Unit: u, Rate: store.Rate("Unit", u.UnitId, date)))
                        .Where(r => r.Rate != null && (bond ? r.Rate.BondHigh ?? r.Rate.BondLow : r.Rate.High ?? r.Rate.Low) != null)
                        .Select(r => bond ? new[] { r.Unit.UnitName, r.Rate.BondLow, r.Rate.BondHigh }
                            : new[] { r.Unit.UnitName, r.Rate.Low, r.Rate.High, r.Rate.Packets.ToString() }), date);

            Page("home/GetHTMLMessageToday", q => BlockRates("WB", "W.B potato rates of", Api.Today));
            Page("home/GetHTMLMessageByDate", q => BlockRates("WB", "W.B potato rates of", Day(q("Date"))));
            Page("Home/GetUpPotatoRate", q => BlockRates("UP", "U.P potato rates of", Day(q("date"))));
            Page("Home/GetAIndiaMarketRate", q => BlockRates("AllIndia", "All India market rates of", Day(q("Date"))));
            Page("Home/bondprice", q => UnitRates("W.B bond prices of", Day(q("Date")), true));
            Page("Home/GetUnitWiseMarketRate", q => UnitRates("Unit wise market rates of", Day(q("Date")), false));
            Page("Home/BindNewPotatoMarketRate", q =>
            {
                var date = Day(q("Date"));
                return Report($"New potato rates of {Api.Display(date)}", new[] { "Market", "Bond", "Avg" },
                    store.Markets.Select(m => (Market: m, Rate: store.Rate("NewPotato", m.MarketId, date))).Where(r => r.Rate != null)
                        .Select(r => new[] { r.Market.MarketName, r.Rate.Low, r.Rate.High }), date);
            });

            // Loading/unloading of a month, and capacity against loading of a year.
            foreach (var (path, kind, title) in new[] { ("Home/GetTestLoadingUnloadingByMonth", "WB", "W.B loading/unloading"),
                ("Home/GetGujratLoadingUnloadingByMonth", "Gujrat", "Gujrat loading/unloading"), ("Home/GetUnitLoadingUnloadingByMonth", "Unit", "Unit wise loading/unloading") })
            {
                Page(path, q =>
                {
                    int.TryParse(q("Month"), out var month);
                    int.TryParse(q("Year"), out var year);
                    var prefix = $"{year:D4}-{month:D2}-";
                    var records = store.LoadUnload.Where(r => r.Kind == kind && r.Date.StartsWith(prefix)).ToList();
                    var heading = $"{title} of {CultureInfo.InvariantCulture.DateTimeFormat.GetMonthName(Math.Clamp(month, 1, 12))} {year}";
                    if (records.Count == 0)
                        return $"<h3>{heading}</h3><p>No data found for this month.</p>";
                    var rows = records.GroupBy(r => r.Place).Select(g => new[] { g.Key, g.Sum(r => r.Loading).ToString(), g.Sum(r => r.Unloading).ToString() }).ToList();
                    rows.Add(new[] { "Total", records.Sum(r => r.Loading).ToString(), records.Sum(r => r.Unloading).ToString() });
                    return $"<h3>{heading}</h3>" + Table(new[] { "Place", "Loading (packets)", "Unloading (packets)" }, rows);
                });
            }
            Page("Home/GetUnitCapacityLoadingByYear", q =>
            {
                int.TryParse(q("Year"), out var year);
                var rows = store.Capacity.Where(c => c.Year == year).Select(c => new[] { c.UnitName, c.Capacity.ToString(), c.Loading.ToString(), $"{100.0 * c.Loading / c.Capacity:0.#}%" }).ToList();
                return $"<h3>Unit wise capacity and loading of {year}</h3>"
                    + (rows.Count == 0 ? "<p>No data found for this year.</p>" : Table(new[] { "Unit", "Capacity", "Loading", "Loaded" }, rows));
            });

            // Members, circulars, the market graph and banners.
            Page("Home/GetUserDetails", q =>
            {
                int.TryParse(q("DistrictId"), out var districtId);
                var rows = store.Members(q("ContactNo"), q("Name"), q("StateName"), districtId).Where(u => !string.IsNullOrEmpty(u.UserName))
                    .Select(u => new[] { u.UserName, u.MobileNo, store.DistrictName(u.DistrictId), store.StateOf(u.DistrictId) }).ToList();
                return "<h3>Member list</h3>" + (rows.Count == 0 ? "<p>No member found.</p>" : Table(new[] { "Name", "Mobile", "District", "State" }, rows));
            });
            Page("Home/Circular", q => "<h3>Message/Circular</h3>" + (store.Circulars.Count == 0 ? "<p>No circular found.</p>"
                : Table(new[] { "Date", "Subject", "Message" }, store.Circulars.Select(c => new[] { Api.Display(c.Date), c.Title, c.Body }))));
            Page("graph.aspx", q =>
            {
                var rows = store.Rates.Where(r => r.Kind == "WB").GroupBy(r => r.Date).OrderBy(g => g.Key)
                    .Select(g => new[] { Api.Display(g.Key), Average(g.Select(r => r.Low)), Average(g.Select(r => r.High)) }).ToList();
                return "<h3>Market trend: W.B average rates day by day</h3>"
                    + (rows.Count == 0 ? "<p>No rate has been entered yet.</p>" : Table(new[] { "Date", "Average Bond (Low)", "Average Avg (High)" }, rows));
            });
            Page("bannerimages.aspx", q => string.Concat(store.Banners.Select(b => $"<div><img src=\"{Encode(b.ImageUrl)}\" alt=\"\"/>{Encode(b.Caption)}</div>")));

            // The password, business profile and weather stand-ins.
            Page("Home/GetPassword", q =>
            {
                var mobile = q("MobileNo");
                if (mobile == "")
                    return "<h3>Forgot password</h3><form><p>Enter your registered mobile number</p><input name=\"MobileNo\"/><button>Send Password</button></form>";
                if (store.UserByMobile(mobile) is not UserRecord user)
                    return "<h3>Forgot password</h3><p>This mobile number is not registered.</p>";
                print($"[sms] {user.MobileNo}: Your password is {user.Password}");
                return "<h3>Forgot password</h3><p>Your password has been sent to your mobile number.</p>";
            });
            Page("BusinessProfile/Index", q => "<h3>My business profile</h3><form><p>Company name</p><input name=\"CompanyName\"/>"
                + "<p>Name</p><input name=\"Name\"/><p>Mobile</p><input name=\"Mobile\"/><p>City</p><input name=\"City\"/><button>Save</button></form>");
            Page("weather.aspx", q => $"<h3>Weather report</h3><p>Latitude {Encode(q("latitude"))}, longitude {Encode(q("longitude"))}</p>"
                + "<p>No forecast service is available here.</p>");
        }

        /// <summary>A yyyy-MM-dd date from the query, else today.</summary>
        static string Day(string date) => Api.ParseDay(date) ?? Api.Today;

        static string Report(string heading, string[] columns, IEnumerable<string[]> rows, string date)
        {
            var list = rows.ToList();
            return $"<h3>{Encode(heading)}</h3>" + (list.Count == 0 ? $"<p>No rate has been entered for {Api.Display(date)}.</p>" : Table(columns, list));
        }

        static string Table(string[] columns, IEnumerable<string[]> rows) =>
            "<table><tr>" + string.Concat(columns.Select(c => $"<th>{Encode(c)}</th>")) + "</tr>"
            + string.Concat(rows.Select(r => "<tr>" + string.Concat(r.Select(c => $"<td>{Encode(c)}</td>")) + "</tr>")) + "</table>";

        static string Average(IEnumerable<string> values)
        {
            var numbers = values.Select(v => decimal.TryParse(v, NumberStyles.Number, CultureInfo.InvariantCulture, out var d) ? d : (decimal?)null).Where(d => d != null).ToList();
            return numbers.Count == 0 ? "" : Math.Round(numbers.Average().Value, 2).ToString(CultureInfo.InvariantCulture);
        }

        static string Encode(string text) => WebUtility.HtmlEncode(text ?? "");
    }
}
