namespace PotatoNotificationApp2
{
    /// <summary>
    /// Blocks and allows screenshots and screen recording; each platform registers its
    /// implementation with DependencyService.
    /// </summary>
    public interface IScreenLockService
    {
        void LockScreen();
        void UnlockScreen();
    }
}
