/*
 * Code-behind for a Xamarin.Forms view whose layout is defined in build-compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentDetailsView : ContentView
    {
        public PaymentDetailsView()
        {
            // Builds the children declared in the XAML; they can't be used before this runs.
            InitializeComponent();
        }
    }
}
