// Stand-in for Xamarin.Essentials.Preferences (the served netstandard build throws off a phone):
// string values kept in preferences.json in the phone's data folder.
using System.Collections.Generic;
using System.IO;
using DeviceServices;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static string FilePath => Path.Combine(PhoneState.DataFolder, "preferences.json");

        static Dictionary<string, string> Load() => File.Exists(FilePath)
            ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();

        static void Save(Dictionary<string, string> values)
        {
            Directory.CreateDirectory(PhoneState.DataFolder);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
        }

        public static string Get(string key, string defaultValue) =>
            Load().TryGetValue(key, out var value) ? value : defaultValue;

        /// <summary>Setting null removes the key, as on a phone.</summary>
        public static void Set(string key, string value)
        {
            var values = Load();
            if (value == null)
                values.Remove(key);
            else
                values[key] = value;
            Save(values);
        }

        public static void Remove(string key) => Set(key, null);
    }
}
