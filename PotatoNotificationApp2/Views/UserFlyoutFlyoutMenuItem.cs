/*
 * Plain data record for one flyout menu entry, whose TargetType defaults to this class until a
 * caller sets it.
 */
using System;

namespace PotatoNotificationApp2.Views
{
    public class UserFlyoutFlyoutMenuItem
    {
        public UserFlyoutFlyoutMenuItem()
        {
            TargetType = typeof(UserFlyoutFlyoutMenuItem);
        }

        public int Id { get; set; }
        public string Title { get; set; }
        public string IconSource { get; set; }
        public Type TargetType { get; set; }
        public int args { get; set; }

    }
}
