/*
 * Xamarin.Forms page that loads a remote password web page into its web view as soon as it is
 * built.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgetPassword : ContentPage
    {
        int val = 1;
        public ForgetPassword()
        {
            InitializeComponent();
            // Must run after InitializeComponent, which creates webView1.
            ConnectAPI();
        }

        void ConnectAPI()
        {
            val = 0;
            webView1.Source = "https://api.service-portal.example/Home/GetPassword";
        }
    }
}
