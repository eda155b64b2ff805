/*
 * Content page whose layout comes entirely from its XAML via InitializeComponent.
 */
using Xamarin.Forms;

namespace PotatoNotificationApp2
{
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            InitializeComponent();
        }
    }
}
