/*
 * Code-behind for a XAML-compiled content view whose layout is defined in markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpecialEventVIew : ContentView
    {
        public SpecialEventVIew()
        {
            // Named XAML elements stay null until this call builds them.
            InitializeComponent();
        }
    }
}
