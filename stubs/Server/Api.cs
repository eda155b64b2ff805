// Part of the stand-in server: the app's HTTP API under api/apimain/, with the request and reply
// shapes MemberHttpServices and LoginHttpServices use.
using System.Globalization;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Server
{
    static class Api
    {
        static readonly JsonSerializerOptions Out = new() { PropertyNamingPolicy = null };
        static readonly JsonSerializerOptions In = new(JsonSerializerDefaults.Web) { NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowReadingFromString };

        public static string Today => DateTime.Today.ToString("yyyy-MM-dd");

        static readonly Dictionary<int, string> Plans = new() { [1] = "Standard", [6] = "Prime", [3] = "Premium", [5] = "VIP" };

        public static void Map(WebApplication app, Store store, Action<string> print)
        {
            void Get(string name, Func<Func<string, string>, object> answer) =>
                app.MapGet("api/apimain/" + name, ctx => Reply(ctx, answer(key => ctx.Request.Query[key].ToString())));
            void Post<T>(string name, Func<T, object> answer) =>
                app.MapPost("api/apimain/" + name, async ctx => await Reply(ctx, answer(await JsonSerializer.DeserializeAsync<T>(ctx.Request.Body, In))));
            int Int(string value) => int.TryParse(value, out var n) ? n : 0;
            object ListOrNull<T>(IEnumerable<T> items) { var list = items.ToList(); return list.Count == 0 ? null : list; }
            // Today's rate of a block, unit or market: the day's first save adds it, a later one updates it.
            string SaveRate(string kind, int key, int createdBy, Action<RateRecord> fill) => store.Change(() =>
            {
                var rate = store.Rate(kind, key, Today);
                bool update = rate != null;
                if (!update)
                    store.Rates.Add(rate = new RateRecord { Kind = kind, Key = key, Date = Today });
                fill(rate);
                rate.CreatedBy = createdBy;
                return update ? "Rate Updated Successfully" : "Rate Saved Successfully";
            });

            // Signing in, registering, the device and the push token.
            Post<UserBody>("OTPLogin", body => store.Change<object>(() =>
            {
                var user = store.UserByMobile(body.LoginId);
                if (user == null || (body.flag == 1 && user.Password != body.Password))
                    return new { UserId = 0, Msg = body.flag == 1 ? "Invalid Login Id or Password" : "Mobile number is not registered" };
                user.DeviceId = body.DeviceId;
                return Profile(store, user);
            }));
            Get("GetOTP", q => store.Read<object>(() =>
            {
                var user = store.UserByMobile(q("MobileNo"));
                if (user == null)
                    return new { UserId = 0, Msg = "Mobile number is not registered" };
                var otp = Random.Shared.Next(1000, 10000).ToString();
                print($"[sms] {user.MobileNo}: Your OTP is {otp}");
                return new { user.UserId, Msg = "OTP has been sent to your mobile number", OTP = otp };
            }));
            Get("DeviceCheckingForApp", q => store.Read(() =>
                store.UserByMobile(q("MobileNo")) is UserRecord u && u.DeviceId == q("DeviceId") ? 1 : 0));
            Post<UserBody>("SaveDeviceTokenFromMobile", body => store.Change(() =>
            {
                if (store.UserById(body.UserId) is UserRecord user)
                    user.DeviceToken = body.DeviceToken;
                return "Token Saved Successfully";
            }));
            Post<UserBody>("UserPhoneNumberRegistration", body => store.Change<object>(() =>
            {
                if (store.UserByMobile(body.PrimaryContactNo) != null)
                    return new { UserId = 0, Msg = "This mobile number is already registered" };
                var user = new UserRecord
                {
                    UserId = store.Users.Max(u => u.UserId) + 1,
                    LoginId = body.PrimaryContactNo,
                    MobileNo = body.PrimaryContactNo,
                    Password = body.PrimaryContactNo,
                    DeviceId = body.DeviceId,
                    UserName = ""
                };
                store.Users.Add(user);
                return new { user.UserId, Msg = "Mobile number registered" };
            }));
            Post<UserBody>("UserAddressRegistration", body => store.Change<object>(() =>
            {
                if (store.UserById(body.UserId) is not UserRecord user)
                    return new { UserId = 0, Msg = "User not found" };
                user.Block = body.Block;
                user.DistrictId = body.DistrictId;
                return new { user.UserId, Msg = "Address saved" };
            }));
            Post<UserBody>("UserDetailsRegistration", body => store.Change<object>(() =>
            {
                if (store.UserById(body.UserId) is not UserRecord user)
                    return new { UserId = 0, Msg = "User not found" };
                user.UserName = body.UserName;
                return new { user.UserId, user.UserName, user.Password };
            }));

            // The user's profile, permissions and other members.
            Get("GetPermission", q => store.Read(() => store.UserById(Int(q("UserID"))) is UserRecord u ? (object)new
            {
                u.UserId, u.IsAdmin, u.IsYearlySMSSubscriber, u.IsPortalMember, u.IsAdvertisement, u.IsApplicable, u.PortalMemberAmt,
                Msg = u.IsYearlySMSSubscriber ? "Your subscription does not include this service. Please subscribe to get it."
                    : "You are not subscribed to this service. Please subscribe to get daily market rates."
            } : null));
            Get("GetValidationForEmployee", q => store.Read(() => store.UserByMobile(q("MobileNo"))?.IsEmployee == true ? 1 : 0));
            Get("GetProfileDetails", q => store.Read(() => store.UserById(Int(q("UserID"))) is UserRecord u ? Profile(store, u) : null));
            Post<UserBody>("UpdateUserProfile", body => store.Change(() =>
            {
                if (store.UserById(body.UserId) is not UserRecord user)
                    return null;
                user.UserName = body.UserName;
                user.DistrictId = body.DistrictId;
                user.Block = body.Block;
                user.Address = body.Address;
                user.LoginId = body.PrimaryContactNo;
                user.Email = body.Email;
                user.PinCode = body.PinCode;
                return Profile(store, user);
            }));
            Get("UserDetailsGetByContactNo", q => store.Read(() => ListOrNull(store.Members(q("ContactNo"), q("Name"), q("StateName"), Int(q("DistrictId")))
                .Select(u => Profile(store, u)))));

            // Places.
            Get("GetAllStates", q => store.Read(() => store.States.Select(s => new { id = s.Id, state = s.Name }).ToList()));
            Get("GetAllDistrictsByStateName", q => store.Read(() => ListOrNull(store.Districts.Where(d => d.StateName == q("StateName")).Select(District))));
            Get("GetAllDistricts", q => store.Read(() => store.Districts.Select(District).ToList()));
            Get("getDistrictByUnitId", q => store.Read(() => store.Districts.Where(d => store.Units.Any(u => u.DistrictId == d.DistrictId)).Select(District).ToList()));
            Get("Unit_GetAll_ByDistrictId", q => store.Read(() => store.Units.Where(u => u.DistrictId == Int(q("DistrictId")))
                .Select(u => new { u.UnitId, u.UnitName, Blockname = u.BlockName }).ToList()));
            Get("GetAllMarkets", q => store.Read(() => store.Markets.Select(m => new { m.MarketId, m.MarketName, m.DistrictId }).ToList()));
            Get("GetAllDateRangeType", q => store.Read(() => store.DateRangeTypes));

            // Rates of the three block families: id 0 lists the blocks, a block's id answers its rate today.
            foreach (var (family, get, save) in new[] { ("WB", "GetAllPotatoRate", "PotatoRateSave"), ("UP", "GetAllUPPotatoRate", "UPPotatoRateSave"), ("AllIndia", "GetAllBlocks", "AllIndiaMarketRateSave") })
            {
                Get(get, q => store.Read<object>(() =>
                {
                    var id = Int(q("BlockWithStateId"));
                    if (id == 0)
                        return store.Blocks.Where(b => b.Family == family).Select(b => new { b.BlockWithStateId, b.BlockName }).ToList();
                    var block = store.Blocks.FirstOrDefault(b => b.Family == family && b.BlockWithStateId == id);
                    if (block == null)
                        return null;
                    var rate = store.Rate(family, id, Today);
                    return new[] { new { block.BlockWithStateId, block.BlockName, Bond = rate?.Low ?? "", Avg = rate?.High ?? "",
                        CreatedBy = rate?.CreatedBy ?? 0, MemberName = rate == null ? "" : store.UserById(rate.CreatedBy)?.UserName } };
                }));
                Post<BlockBody>(save, body => SaveRate(family, body.BlockWithStateId, body.CreatedBy, rate =>
                {
                    rate.Low = body.Bond;
                    rate.High = body.Avg;
                }));
            }
            Get("UnitWiseMarketRate_Get_ByUnitId", q => store.Read(() =>
            {
                var unitId = Int(q("UnitId"));
                var rate = store.Rate("Unit", unitId, Today);
                return new
                {
                    UnitWiseMarketRateId = rate?.High != null ? unitId : 0,
                    BondPriceId = rate?.BondHigh != null ? unitId : 0,
                    UnitId = unitId,
                    TakeHighRate = rate?.High ?? "", TakeLowRate = rate?.Low ?? "",
                    TakeBondHighRate = rate?.BondHigh ?? "", TakeBondLowRate = rate?.BondLow ?? "",
                    Drying_pkts = rate?.Packets ?? 0,
                    CreatedOn = DateTime.Today, UpdatedOn = DateTime.Today,
                    CreatedBy = rate?.CreatedBy ?? 0,
                    Msg = rate == null ? "" : "Updated By " + store.UserById(rate.CreatedBy)?.UserName
                };
            }));
            Post<UnitRateBody>("UnitWiseMarketRate_Save", body => SaveRate("Unit", body.UnitId, body.CreatedBy, rate =>
            {
                rate.High = Number(body.HighRate);
                rate.Low = Number(body.LowRate);
                rate.BondHigh = Number(body.BondHighRate);
                rate.BondLow = Number(body.BondLowRate);
                rate.Packets = body.Drying_pkts;
            }));
            Get("NewPotatoMarketRate_Get_ByMarketId", q => store.Read(() =>
            {
                var marketId = Int(q("MarketId"));
                var rate = store.Rate("NewPotato", marketId, Today);
                var name = rate == null ? "" : store.UserById(rate.CreatedBy)?.UserName;
                return new
                {
                    MarketId = marketId, NewPotatoRateId = marketId, NewPotatoDate = Today,
                    NewPotatoBond = rate?.Low ?? "000", NewPotatoAvg = rate?.High ?? "000", NewPotatoDala = "000",
                    CreatedBy = rate?.CreatedBy ?? 0, MemberName = name, Msg = rate == null ? "" : "Updated By " + name
                };
            }));
            Post<NewPotatoBody>("NewPotatoMarketRate_Save", body => SaveRate("NewPotato", body.MarketId, body.CreatedBy, rate =>
            {
                rate.Low = body.NewPotatoBond;
                rate.High = body.NewPotatoAvg;
            }));

            // Payments: the billing stand-in records a transaction and never marks it paid.
            Post<SubscriptionBody>("InitiateTransaction", body => store.Change(() =>
            {
                var transaction = new TransactionRecord
                {
                    TransactionId = store.Transactions.Select(t => t.TransactionId).DefaultIfEmpty(1000).Max() + 1,
                    UserId = body.MerchantId, SubscriptionCategoryId = body.SubscriptionCategoryId,
                    Amount = body.TotalAmount, Date = Today
                };
                store.Transactions.Add(transaction);
                return new { transaction.TransactionId, Message = "Transaction initiated" };
            }));
            Get("PaymentDetailsGetByUserId", q => store.Read(() => ListOrNull(store.Transactions
                .Where(t => t.Paid && t.UserId == Int(q("UserId")))
                .Select(t => new
                {
                    t.TransactionId, FinancialYear = FinancialYear(t.Date),
                    SubscriptionCategoryName = Plans.GetValueOrDefault(t.SubscriptionCategoryId, "Subscription"),
                    t.Amount, TransactionDate = t.Date
                }))));

            // Feedback, events, notifications, banners, business profiles and the app version.
            Post<ComplaintBody>("PostComplaint", body => store.Change(() =>
            {
                store.Complaints.Add(new ComplaintRecord
                {
                    ComplaintId = store.Complaints.Count + 1, ComplaintBy = body.ComplaintBy, ComplaintDate = Today,
                    ComplanitType = body.ComplanitType, ComplaintBody = body.Text, Status = "Pending", Remarks = ""
                });
                return "Your Feedback/Suggestion has been submitted successfully";
            }));
            Get("ComplaintMasterGetByUserId", q => store.Read(() => ListOrNull(store.Complaints.Where(c => c.ComplaintBy == Int(q("UserId")))
                .Select(c => new
                {
                    c.ComplaintId, ComplaintNo = "C" + c.ComplaintId, c.ComplaintBy, c.ComplaintDate, ComplaintDateFormat = Display(c.ComplaintDate),
                    c.ComplaintBody, ComplaintStatusName = c.Status, c.ComplanitType, c.Remarks
                }))));
            Get("GetAllEvent", q => store.Read(() =>
            {
                var from = ParseDay(q("FromDate"));
                var to = ParseDay(q("ToDate"));
                return ListOrNull(store.Events.Where(e => (from == null || string.CompareOrdinal(e.EventDate, from) >= 0) && (to == null || string.CompareOrdinal(e.EventDate, to) <= 0))
                    .Select(e => new { e.EventId, e.EventName, e.EventDescription, e.EventVenue, EventDate = Display(e.EventDate), CreatedOn = Display(e.EventDate) }));
            }));
            Get("NotificationHistoryGetAll", q => store.Read(() => ListOrNull(store.Notifications
                .Select(n => new { n.NotificationId, n.NotificationTitle, CreatedOn = Display(n.CreatedOn) }))));
            Get("UpdateNotificationHistory", q => store.Change(() =>
            {
                var userId = Int(q("UserId"));
                foreach (var n in store.Notifications.Where(n => !n.ReadBy.Contains(userId)))
                    n.ReadBy.Add(userId);
                return store.Notifications.Count;
            }));
            Get("NotificationCount", q => store.Read(() => store.Notifications.Count(n => !n.ReadBy.Contains(Int(q("UserId"))))));
            Get("BannerImageGetAll", q => store.Read(() => ListOrNull(store.Banners)));
            Get("CheckUpdateAppVersioncode", q => store.Read(() => Int(q("Versioncode")) >= store.NewestVersionCode ? 1 : 0));
            Get("BusinessDetailsGetByContactNo", q => store.Read(() =>
            {
                const int pageSize = 5;
                var found = store.BusinessProfiles.Where(b =>
                    (q("ContactNo") == "" || b.Mobile == q("ContactNo"))
                    && (q("Name") == "" || b.CompanyName.Contains(q("Name"), StringComparison.OrdinalIgnoreCase))
                    && (q("StateName") == "" || b.State == q("StateName"))
                    && (Int(q("DistrictId")) == 0 || b.DistrictId == Int(q("DistrictId")))).ToList();
                var pages = (found.Count + pageSize - 1) / pageSize;
                return ListOrNull(found.Skip((Math.Max(Int(q("PageNumber")), 1) - 1) * pageSize).Take(pageSize).Select(b => new
                {
                    b.BusinessProfileId, b.Name, b.CompanyName, b.Establishment, b.SupplierType, b.State, b.City, b.Unit, b.Mobile,
                    b.Email, b.GSTNumber, b.TurnOver, b.DistrictId, DistrictName = store.DistrictName(b.DistrictId), b.Address, TableNumber = pages
                }));
            }));
        }

        static Task Reply(HttpContext ctx, object value)
        {
            ctx.Response.ContentType = "application/json";
            return ctx.Response.WriteAsync(JsonSerializer.Serialize(value, Out));
        }

        static object District(DistrictRecord d) => new { d.DistrictId, d.DistrictName, id = d.DistrictId.ToString(), name = d.DistrictName };

        static object Profile(Store store, UserRecord u) => new
        {
            u.UserId, u.UserName, u.LoginId, u.MobileNo, u.Password, u.Email, u.Address, u.Block, u.DistrictId, u.PinCode,
            PrimaryContactNo = u.MobileNo, District = store.DistrictName(u.DistrictId), State = store.StateOf(u.DistrictId), Msg = "Success"
        };

        static string Number(decimal value) => value == 0 ? null : value.ToString(CultureInfo.InvariantCulture);

        /// <summary>A yyyy-MM-dd date as the app shows it, dd/MM/yyyy.</summary>
        public static string Display(string date) =>
            DateTime.TryParseExact(date, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) : date;

        /// <summary>A date the app sends (dd/MM/yyyy, dd-MM-yyyy or yyyy-MM-dd) as yyyy-MM-dd; null when empty.</summary>
        public static string ParseDay(string date) =>
            DateTime.TryParseExact(date, new[] { "dd/MM/yyyy", "dd-MM-yyyy", "yyyy-MM-dd", "d/M/yyyy", "MM/dd/yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d)
                ? d.ToString("yyyy-MM-dd") : null;

        static string FinancialYear(string date)
        {
            var d = DateTime.ParseExact(date, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            var start = d.Month >= 4 ? d.Year : d.Year - 1;
            return $"{start}-{start + 1}";
        }

        record UserBody(int UserId, string UserName, string LoginId, string Password, string DeviceId, int flag, string DeviceToken,
            string PrimaryContactNo, string Block, int DistrictId, string Address, string Email, string PinCode);
        record BlockBody(int BlockWithStateId, string Bond, string Avg, int CreatedBy);
        record UnitRateBody(int UnitId, decimal HighRate, decimal LowRate, decimal BondHighRate, decimal BondLowRate, int Drying_pkts, int CreatedBy);
        record NewPotatoBody(int MarketId, string NewPotatoBond, string NewPotatoAvg, int CreatedBy);
        record SubscriptionBody(int SubscriptionCategoryId, decimal TotalAmount, int MerchantId);
        record ComplaintBody(int ComplaintBy, int ComplanitType, [property: System.Text.Json.Serialization.JsonPropertyName("ComplaintBody")] string Text);
    }
}
