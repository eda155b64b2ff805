using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MarketTrend : ContentPage
    {
        public MarketTrend(int getrate)
        {
            InitializeComponent();
            // The market graph page, the same one the History tile opens in the browser.
            webView1.Source = "https://market-portal.example/graph.aspx";
        }
    }
}
