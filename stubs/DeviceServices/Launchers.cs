// Stand-in for Xamarin.Essentials' Browser, Launcher, PhoneDialer and Share: each prints the
// device action on the phone instead of handing it to another app.
using System;
using System.Threading.Tasks;
using DeviceServices;

namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode
    {
        SystemPreferred,
        External
    }

    public static class Browser
    {
        /// <summary>
        /// The launch mode is ignored; Xamarin.Essentials uses it to pick an in-app or an external
        /// browser.
        /// </summary>
        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode = BrowserLaunchMode.SystemPreferred)
        {
            PhoneState.Print("[browser] " + uri);
            return Task.CompletedTask;
        }

        public static Task OpenAsync(Uri uri, BrowserLaunchMode launchMode) => OpenAsync(uri.OriginalString, launchMode);
    }

    public static class Launcher
    {
        public static Task OpenAsync(Uri uri)
        {
            PhoneState.Print("[launcher] " + uri);
            return Task.CompletedTask;
        }
    }

    public static class PhoneDialer
    {
        public static void Open(string number) => PhoneState.Print("[dialer] " + number);
    }

    public class ShareTextRequest
    {
        public string Title { get; set; }
        public string Uri { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            PhoneState.Print("[share] " + request.Title + " " + request.Uri);
            return Task.CompletedTask;
        }
    }
}
