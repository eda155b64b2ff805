// Part of the stand-in server: its one in-memory store, seeded from seed.json (master data only)
// when the state file does not exist yet, and saved to the state file after each change.
using System.Text.Json;

namespace Server
{
    public class Store
    {
        static readonly JsonSerializerOptions Json = new() { WriteIndented = true };

        string stateFile;

        public int NewestVersionCode { get; set; }
        public List<UserRecord> Users { get; set; } = new();
        public List<StateRecord> States { get; set; } = new();
        public List<DistrictRecord> Districts { get; set; } = new();
        public List<UnitRecord> Units { get; set; } = new();
        public List<MarketRecord> Markets { get; set; } = new();
        public List<BlockRecord> Blocks { get; set; } = new();
        public List<RateRecord> Rates { get; set; } = new();
        public List<BannerRecord> Banners { get; set; } = new();
        public List<EventRecord> Events { get; set; } = new();
        public List<CircularRecord> Circulars { get; set; } = new();
        public List<NotificationRecord> Notifications { get; set; } = new();
        public List<BusinessProfileRecord> BusinessProfiles { get; set; } = new();
        public List<LoadUnloadRecord> LoadUnload { get; set; } = new();
        public List<CapacityRecord> Capacity { get; set; } = new();
        public List<DateRangeTypeRecord> DateRangeTypes { get; set; } = new();
        public List<ComplaintRecord> Complaints { get; set; } = new();
        public List<TransactionRecord> Transactions { get; set; } = new();

        public static Store Load(string stateFile)
        {
            var seed = Path.Combine(AppContext.BaseDirectory, "seed.json");
            var store = JsonSerializer.Deserialize<Store>(File.ReadAllText(File.Exists(stateFile) ? stateFile : seed), Json);
            store.stateFile = stateFile;
            return store;
        }

        /// <summary>Runs a change under the store's lock and saves the state file.</summary>
        public T Change<T>(Func<T> change)
        {
            lock (this)
            {
                var result = change();
                var folder = Path.GetDirectoryName(Path.GetFullPath(stateFile));
                Directory.CreateDirectory(folder);
                File.WriteAllText(stateFile, JsonSerializer.Serialize(this, Json));
                return result;
            }
        }

        public T Read<T>(Func<T> read)
        {
            lock (this)
                return read();
        }

        public UserRecord UserById(int id) => Users.FirstOrDefault(u => u.UserId == id);

        public UserRecord UserByMobile(string mobile) =>
            Users.FirstOrDefault(u => !string.IsNullOrEmpty(mobile) && (u.MobileNo == mobile || u.LoginId == mobile));

        /// <summary>The users matching every filter given; an empty filter or district 0 matches all.</summary>
        public IEnumerable<UserRecord> Members(string contactNo, string name, string stateName, int districtId) => Users.Where(u =>
            (contactNo == "" || u.MobileNo == contactNo)
            && (name == "" || (u.UserName ?? "").Contains(name, StringComparison.OrdinalIgnoreCase))
            && (stateName == "" || StateOf(u.DistrictId) == stateName)
            && (districtId == 0 || u.DistrictId == districtId));

        public string DistrictName(int id) => Districts.FirstOrDefault(d => d.DistrictId == id)?.DistrictName ?? "";

        public string StateOf(int districtId) => Districts.FirstOrDefault(d => d.DistrictId == districtId)?.StateName ?? "";

        /// <summary>The rate of one block, unit or market on one day, if any was saved.</summary>
        public RateRecord Rate(string kind, int key, string date) =>
            Rates.FirstOrDefault(r => r.Kind == kind && r.Key == key && r.Date == date);

        /// <summary>Billing's part, for a test's own call only: marks a transaction paid, which makes
        /// its user a yearly SMS subscriber and lists the payment.</summary>
        public void MarkPaid(int transactionId) => Change(() =>
        {
            var transaction = Transactions.First(t => t.TransactionId == transactionId);
            transaction.Paid = true;
            UserById(transaction.UserId).IsYearlySMSSubscriber = true;
            return 0;
        });

        /// <summary>For a test's own call only: sets a user's paid flags.</summary>
        public void SetPaidFlags(int userId, bool yearlySms, bool portalMember = false, bool advertisement = false,
            bool applicable = false, decimal portalMemberAmt = 0) => Change(() =>
        {
            var user = UserById(userId);
            user.IsYearlySMSSubscriber = yearlySms;
            user.IsPortalMember = portalMember;
            user.IsAdvertisement = advertisement;
            user.IsApplicable = applicable;
            user.PortalMemberAmt = portalMemberAmt;
            return 0;
        });
    }

    public class UserRecord
    {
        public int UserId { get; set; }
        public string UserName { get; set; }
        public string LoginId { get; set; }
        public string MobileNo { get; set; }
        public string Password { get; set; }
        public string DeviceId { get; set; }
        public string DeviceToken { get; set; }
        public string Email { get; set; }
        public string Address { get; set; }
        public string Block { get; set; }
        public int DistrictId { get; set; }
        public string PinCode { get; set; }
        public int IsAdmin { get; set; }
        public bool IsEmployee { get; set; }
        public bool IsYearlySMSSubscriber { get; set; }
        public bool IsPortalMember { get; set; }
        public bool IsAdvertisement { get; set; }
        public bool IsApplicable { get; set; }
        public decimal PortalMemberAmt { get; set; }
    }

    public record StateRecord(string Id, string Name);
    public record DistrictRecord(int DistrictId, string DistrictName, string StateName);
    public record UnitRecord(int UnitId, string UnitName, int DistrictId, string BlockName);
    public record MarketRecord(int MarketId, string MarketName, int DistrictId);

    /// <summary>A block of one rate-entry family: "WB", "UP" or "AllIndia".</summary>
    public record BlockRecord(int BlockWithStateId, string BlockName, string Family);

    /// <summary>A rate saved on one day (yyyy-MM-dd). Kind is a block family, "Unit" or
    /// "NewPotato"; Key the block, unit or market id.</summary>
    public class RateRecord
    {
        public string Kind { get; set; }
        public int Key { get; set; }
        public string Date { get; set; }
        public string Low { get; set; }
        public string High { get; set; }
        public string BondLow { get; set; }
        public string BondHigh { get; set; }
        public int Packets { get; set; }
        public int CreatedBy { get; set; }
    }

    public record BannerRecord(int BannerImageId, string BannerImageName, string ImageUrl, string Caption);
    public record EventRecord(int EventId, string EventName, string EventDescription, string EventVenue, string EventDate);
    public record CircularRecord(string Date, string Title, string Body);

    public class NotificationRecord
    {
        public int NotificationId { get; set; }
        public string NotificationTitle { get; set; }
        public string CreatedOn { get; set; }
        public List<int> ReadBy { get; set; } = new();
    }

    public record BusinessProfileRecord(int BusinessProfileId, string Name, string CompanyName, string Establishment,
        string SupplierType, string State, string City, string Unit, string Mobile, string Email, string GSTNumber,
        string TurnOver, int DistrictId, string Address);

    /// <summary>Loading and unloading of one day (yyyy-MM-dd); Kind "WB", "Gujrat" or "Unit".</summary>
    public record LoadUnloadRecord(string Kind, string Place, string Date, int Loading, int Unloading);
    public record CapacityRecord(string UnitName, int Year, int Capacity, int Loading);
    public record DateRangeTypeRecord(int TypeId, int TypeRange, string TypeRangeName);

    public class ComplaintRecord
    {
        public int ComplaintId { get; set; }
        public int ComplaintBy { get; set; }
        public string ComplaintDate { get; set; }
        public int ComplanitType { get; set; }
        public string ComplaintBody { get; set; }
        public string Status { get; set; }
        public string Remarks { get; set; }
    }

    public class TransactionRecord
    {
        public int TransactionId { get; set; }
        public int UserId { get; set; }
        public int SubscriptionCategoryId { get; set; }
        public decimal Amount { get; set; }
        public string Date { get; set; }
        public bool Paid { get; set; }
    }
}
