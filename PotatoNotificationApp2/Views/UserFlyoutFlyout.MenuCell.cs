/*
 * Builds the flyout menu in code as one ViewCell: a vertical stack of icon-and-label rows, nested
 * in a horizontal row and then in a padded outer stack. Every row comes from CreateMenuRow, and
 * just two get tap recognizers here, each calling a handler of this partial class. The "W.B Today
 * Rate" recognizer is also registered under a name in a name scope set on the cell.
 */
using PotatoNotificationApp2.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace PotatoNotificationApp2.Views
{
    public partial class UserFlyoutFlyout : ContentPage
    {
        private ViewCell CreateMenuCell()
        {
            // A default StackLayout stacks vertically, so rows appear top to bottom in the order
            // they are added below.
            var items = new StackLayout();

            items.Children.Add(CreateMenuRow("my_profile.png", "Home", true));

            var todayRow = CreateMenuRow("TodayRate.png", "W.B Today Rate");
            // StyleId and the name registered in the cell's name scope further down both use
            // "wbtoday" for this recognizer.
            var wbtoday = new TapGestureRecognizer { StyleId = "wbtoday" };
            wbtoday.Tapped += wbtoday_Tapped;
            todayRow.GestureRecognizers.Add(wbtoday);
            items.Children.Add(todayRow);

            items.Children.Add(CreateMenuRow("about_us.png", "W.B Previous Rate"));
            items.Children.Add(CreateMenuRow("Event.png", "Business Profile"));
            items.Children.Add(CreateMenuRow("Message.png", "W.B Load/Unload"));
            items.Children.Add(CreateMenuRow("snow.png", "Gujrat lOad/Unload"));
            items.Children.Add(CreateMenuRow("share_app.png", "Online Paymnet"));
            items.Children.Add(CreateMenuRow("rating.png", "Support/Contact"));
            items.Children.Add(CreateMenuRow("team.png", "All India Market Rate"));
            items.Children.Add(CreateMenuRow("team.png", "Unit Wise Market Rate"));

            var searchRow = CreateMenuRow("logout.png", "Merchant Search");
            var searchTap = new TapGestureRecognizer();
            // Tapping the "Merchant Search" row runs tpLogout_Tapped_1; rows added without a
            // recognizer do not react to taps in this method.
            searchTap.Tapped += tpLogout_Tapped_1;
            searchRow.GestureRecognizers.Add(searchTap);
            items.Children.Add(searchRow);

            items.Children.Add(CreateMenuRow("team.png", "Feedback / Suggestions"));
            items.Children.Add(CreateMenuRow("team.png", "Market Trend"));
            items.Children.Add(CreateMenuRow("team.png", "Our Videos"));
            items.Children.Add(CreateMenuRow("team.png", "Loading/Unloading Unit Wise"));
            items.Children.Add(CreateMenuRow("team.png", "Capacity/Loading Unit Wise"));

            // This row holds only the single vertical stack, so its Spacing of 30 adds no gap
            // between children.
            var row = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 30,
                HorizontalOptions = LayoutOptions.Start
            };
            row.Children.Add(items);

            var content = new StackLayout
            {
                Padding = new Thickness(15, 10),
                HorizontalOptions = LayoutOptions.Start
            };
            content.Children.Add(row);

            var cell = new ViewCell { View = content };
            var nameScope = new NameScope();
            // The scope is attached to the cell, so name lookups through the cell resolve
            // "wbtoday" to the recognizer created above.
            NameScope.SetNameScope(cell, nameScope);
            ((INameScope)nameScope).RegisterName("wbtoday", wbtoday);
            return cell;
        }
    }
}
