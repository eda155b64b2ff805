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
        /// Plain auto-property: setting it does not go through EnterTextProperty, so bindings do
        /// not update it.
        /// </summary>
        public string Placeholder { get; set; }
        public static readonly BindableProperty EnterTextProperty =
           BindableProperty.Create("Placeholder", typeof(string), typeof(DatePickerCtrl), default(string));
    }
}
