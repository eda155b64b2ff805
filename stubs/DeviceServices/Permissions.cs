// Stand-in for Xamarin.Essentials.Permissions: the phone's answer to a permission request.
using System;
using System.Threading.Tasks;
using DeviceServices;

namespace Xamarin.Essentials
{
    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Disabled,
        Granted,
        Restricted
    }

    public static class Permissions
    {
        public abstract class BasePermission
        {
        }

        public class LocationWhenInUse : BasePermission
        {
        }

        /// <summary>
        /// Every permission type gets the same phone-wide answer, only ever Granted or Denied.
        /// </summary>
        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() =>
            Task.FromResult(PhoneState.PermissionGranted ? PermissionStatus.Granted : PermissionStatus.Denied);
    }

    public class PermissionException : UnauthorizedAccessException
    {
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
    }

    public class FeatureNotEnabledException : InvalidOperationException
    {
    }
}
