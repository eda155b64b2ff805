// Stand-in for Acr.UserDialogs (not served by NuGet here): the loading overlay the phone shows.
using DeviceServices;

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        void ShowLoading(string title = null);
        void HideLoading();
    }

    public class UserDialogs : IUserDialogs
    {
        public static IUserDialogs Instance { get; } = new UserDialogs();

        public void ShowLoading(string title = null) => PhoneState.Loading = title ?? "";

        public void HideLoading() => PhoneState.Loading = null;
    }
}
