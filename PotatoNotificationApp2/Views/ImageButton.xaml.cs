/*
 * Turns a view with an icon label and a text label into a tappable button: a tap gesture on the
 * whole view raises Clicked.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PotatoNotificationApp2.Views
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ImageButton : ContentView
    {

        public event EventHandler Clicked;

        public ImageButton()
        {
            InitializeComponent();

            var gesture = new TapGestureRecognizer();
            gesture.Command = new Command(OnClicked);

            GestureRecognizers.Add(gesture);
        }

        public void OnClicked(object sender)
        {
            // The sender is always this view, not the command parameter passed in, and nothing
            // happens when there are no subscribers.
            if (Clicked != null) { Clicked(this, EventArgs.Empty); }
        }

        public string Icon { get => lblIcon.Text; set => lblIcon.Text = value; }
        public string Text { get => lblText.Text; set => lblText.Text = value; }
    }
}
