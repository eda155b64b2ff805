using PotatoNotificationApp2.CustomControls;
using Xamarin.Forms;

namespace PotatoNotificationApp2.CustomControls
{
    /// <summary>
    /// A DatePicker with a Placeholder string for platform renderers to read.
    /// </summary>
    public class   DatePickerCtrl: DatePicker
    {
        public DatePickerCtrl()
        {
        }

        /// <summary>
        /// Kept in EnterTextProperty, so a binding and the renderers see the same value.
        /// </summary>
        public string Placeholder
        {
            get => (string)GetValue(EnterTextProperty);
            set => SetValue(EnterTextProperty, value);
        }
        public static readonly BindableProperty EnterTextProperty =
           BindableProperty.Create("Placeholder", typeof(string), typeof(DatePickerCtrl), default(string));
    }
}
