// Stand-in for Xamarin.Essentials.FileSystem and FilePicker: the app's data folder is the
// phone's data folder; FilePicker is only imported by the app, never called.
using DeviceServices;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        public static string AppDataDirectory => PhoneState.DataFolder;
    }

    public static class FilePicker
    {
    }
}
