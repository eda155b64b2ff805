/*
 * Displays a remote web page in a WebView and replaces the back button's behaviour with a return
 * to the menu page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessageCircular : ContentPage
    {
        public MessageCircular()
        {
            InitializeComponent();

            webview1.Source = "http://api.tuberboard.example/Home/Circular";
        }
        protected override bool OnBackButtonPressed()
        {
            Application.Current.MainPage = new PotatoNotificationApp2.Views.MainMenu.MenuMasterPage();
            // Returning true marks the press as handled, so the default back navigation does not
            // also run.
            return true;
        }
    }
}
