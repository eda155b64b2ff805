/*
 * Code-behind for a Xamarin.Forms content page whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserFlyoutDetail : ContentPage
    {
        public UserFlyoutDetail()
        {
            // Builds the page's controls from its XAML.
            InitializeComponent();
        }
    }
}
