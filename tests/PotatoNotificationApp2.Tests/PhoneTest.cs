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

        protected static string Pref(string key) => Preferences.Get(key, null);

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
