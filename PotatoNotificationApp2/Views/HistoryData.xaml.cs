/*
 * Code-behind for a page whose constructor only builds the controls declared in its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PotatoNotificationApp2.Views
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class HistoryData : ContentPage
    {
        public HistoryData()
        {
            InitializeComponent();
        }
    }
}
