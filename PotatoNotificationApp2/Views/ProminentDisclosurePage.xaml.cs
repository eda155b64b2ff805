/*
 * Modal consent page whose two button handlers close it and broadcast the user's choice through
 * MessagingCenter, with this page as sender.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProminentDisclosurePage : ContentPage
    {
        public ProminentDisclosurePage()
        {
            InitializeComponent();
        }

        private async void OnAgreeClicked(object sender, System.EventArgs e)
        {
            // On agree, the modal is closed before the message is sent, so subscribers run after
            // the page is gone.
            await Navigation.PopModalAsync();
            MessagingCenter.Send(this, "PermissionAgreed");
        }

        private async void OnRejectClicked(object sender, System.EventArgs e)
        {
            // On reject, the message is sent before the modal closes, the reverse of the agree
            // order.
            MessagingCenter.Send(this, "PermissionRejected");
            await Navigation.PopModalAsync();
        }
    }
}
