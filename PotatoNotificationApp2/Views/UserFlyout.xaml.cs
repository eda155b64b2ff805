/*
 * Opens the page chosen in the flyout menu as the detail page, wrapped in a NavigationPage, then
 * closes the flyout.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserFlyout : FlyoutPage
    {
        public UserFlyout()
        {
            InitializeComponent();
        }

        void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as UserFlyoutFlyoutMenuItem;
            // Items that name no page (TargetType null) open nothing.
            if (item == null || item.TargetType == null)
                return;

            // The cast succeeds only if TargetType is a Page type.
            var page = (Page)Activator.CreateInstance(item.TargetType);
            page.Title = item.Title;

            Detail = new NavigationPage(page);
            IsPresented = false;

            // Clearing the selection lets the same item fire ItemSelected again when chosen next.
            FlyoutPage.ListView.SelectedItem = null;
        }
    }
}
