/*
 * Code-behind for a XAML content view whose markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PotatoNotificationApp2.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FeedbackHistoryView : ContentView
	{
		public FeedbackHistoryView()
		{
			// Builds the controls declared in the view's XAML.
			InitializeComponent();
		}
	}
}
