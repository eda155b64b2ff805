/*
 * Builds the flyout page's view tree in code. It is a list view whose header is a centered logo
 * and whose footer holds a divider, an "Others" caption and a column of icon-and-label rows from
 * CreateMenuRow. Only the Logout row gets a tap recognizer, wired to tpLogout_Tapped_1.
 */
using PotatoNotificationApp2.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PotatoNotificationApp2.Views
{
    public partial class UserFlyoutFlyout : ContentPage
    {
        private void InitializeComponent()
        {
            Title = "Flyout";

            var headerLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            headerLayout.Children.Add(new Image { Source = "logo.png" });

            var header = new Grid();
            header.Children.Add(headerLayout);

            var footer = new StackLayout();
            footer.Children.Add(new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 1,
                Color = Color.LightGray
            });
            footer.Children.Add(new Label
            {
                Text = "Others",
                FontSize = 10
            });
            footer.Children.Add(CreateMenuRow("my_profile.png", "My Profile", true));
            footer.Children.Add(CreateMenuRow("payment_color.png", "Payment Deatils"));
            footer.Children.Add(CreateMenuRow("about_us.png", "About Us"));
            footer.Children.Add(CreateMenuRow("Event.png", "Special Event"));
            footer.Children.Add(CreateMenuRow("Message.png", "Message/Circular"));
            footer.Children.Add(CreateMenuRow("snow.png", "Weather Report"));
            footer.Children.Add(CreateMenuRow("share_app.png", "Share App"));
            footer.Children.Add(CreateMenuRow("rating.png", "App Rating"));
            footer.Children.Add(CreateMenuRow("team.png", "Language Settings"));
            footer.Children.Add(CreateMenuRow("team.png", "Help"));

            var logoutRow = CreateMenuRow("logout.png", "Logout");
            var logoutTap = new TapGestureRecognizer();
            logoutTap.Tapped += tpLogout_Tapped_1;
            logoutRow.GestureRecognizers.Add(logoutTap);
            footer.Children.Add(logoutRow);

            var menuList = new ListView
            {
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                Header = header,
                Footer = footer
            };

            var content = new StackLayout();
            content.Children.Add(menuList);
            Content = content;
        }

        private static StackLayout CreateMenuRow(string icon, string text, bool centerText = false)
        {
            var row = new StackLayout
            {
                Padding = new Thickness(15, 10),
                Orientation = StackOrientation.Horizontal,
                Spacing = 30,
                HorizontalOptions = LayoutOptions.Start
            };

            row.Children.Add(new Image
            {
                Source = icon,
                WidthRequest = 20,
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Center
            });

            var label = new Label
            {
                Text = text
            };
            // The size, bold and color values set after this are local values, so they override
            // whatever SubtitleStyle sets for them.
            label.SetDynamicResource(VisualElement.StyleProperty, "SubtitleStyle");
            label.FontSize = 17;
            label.FontAttributes = FontAttributes.Bold;
            label.TextColor = Color.Black;
            // Only the My Profile row passes true, so only that label is vertically centered
            // beside its 20x20 icon.
            if (centerText)
            {
                label.VerticalOptions = LayoutOptions.Center;
            }
            row.Children.Add(label);

            return row;
        }
    }
}
