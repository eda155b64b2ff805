using Phone;
using Xamarin.Essentials;
using Xunit;

namespace PotatoNotificationApp2.Tests
{
    /// <summary>Starts the app on a phone stand-in with a fresh data folder and server state.</summary>
    public abstract class PhoneTest : IDisposable
    {
        protected readonly string Folder = Path.Combine(Path.GetTempPath(), "potato-tests", Guid.NewGuid().ToString("N"));
        protected PhoneDevice Phone;

        protected string StateFile => Path.Combine(Folder, "server.json");

        /// <summary>Starts (or restarts) a phone on the given data folder; answers the first screen.</summary>
        protected string Start(string data = "phone")
        {
            Phone?.Dispose();
            Phone = new PhoneDevice(Path.Combine(Folder, data), StateFile);
            return Checked(Phone.Render());
        }

        /// <summary>Sends commands one after another and answers what the last one printed.</summary>
        protected string Send(params string[] commands)
        {
            string output = "";
            foreach (var command in commands)
                output = Checked(Phone.Send(command));
            return output;
        }

        /// <summary>The seeded admin who is an employee, and the one who is not.</summary>
        protected const string EmployeeAdmin = "9000000001", OtherAdmin = "9000000005";

        /// <summary>Starts a phone, picks English and logs in with mobile and password (= mobile).</summary>
        protected string LogIn(string mobile, string data = "phone")
        {
            Start(data);
            return Send("tap English", "tap Change Language", "type txtUserName " + mobile, "type txtPassword " + mobile, "tap LOG IN");
        }

        /// <summary>Registers a new user through the three registration pages; answers the last screen.</summary>
        protected string Register(string mobile, string name = "Bimal Roy", string data = "phone")
        {
            Start(data);
            return Send("tap English", "tap Change Language", "tap Create an Account", "type txtmobileno " + mobile, "tap NEXT",
                "pick statePicker West Bengal", "pick districtPicker Hooghly", "type tvUnit Singur", "tap NEXT",
                "type txtusername " + name, "tap next");
        }

        /// <summary>The day rates are saved under, as the server keeps it.</summary>
        protected static string Today => DateTime.Today.ToString("yyyy-MM-dd");

        protected static string Pref(string key) => Preferences.Get(key, null);

        /// <summary>From now until the next start, every API call of the app fails, as when the
        /// server is down.</summary>
        protected void ServerFails() => Preferences.Set("BaseUrl", Phone.Server.Url + "/down/");

        static string Checked(string output)
        {
            Assert.DoesNotContain("[crash]", output);
            return output;
        }

        public void Dispose()
        {
            Phone?.Dispose();
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }
}
