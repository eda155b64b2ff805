// Part of the phone stand-in: the app's platform service IScreenLockService, as the Android head
// registers it.
namespace Phone
{
    /// <summary>The app's IScreenLockService on this phone: the screen line says when capture is blocked.</summary>
    sealed class ScreenLockService : PotatoNotificationApp2.IScreenLockService
    {
        public bool Locked { get; private set; }

        public void LockScreen() => Locked = true;

        public void UnlockScreen() => Locked = false;
    }
}
