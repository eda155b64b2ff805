/*
 * Code-behind for a Xamarin.Forms ContentView whose constructor just builds its XAML-declared
 * content.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationHistoryView : ContentView
    {
        public NotificationHistoryView()
        {
            // Creates the elements declared in the paired XAML file.
            InitializeComponent();
        }
    }
}
