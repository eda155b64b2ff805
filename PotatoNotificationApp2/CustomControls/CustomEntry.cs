/*
 * Adds four bindable properties to Entry (corner radius, a switch for curved corners, border color
 * and border width), each held in Xamarin.Forms' property system so styles, bindings and platform
 * code can set and read them through the wrappers below.
 */
using Xamarin.Forms;

namespace PotatoNotificationApp2.CustomControls
{
    /// <summary>
    /// An Entry with rounded corners and a border for platform renderers to read.
    /// </summary>
    public class CustomEntry : Entry
    {
        /// <summary>
        /// The radius is a whole number with default 0, so fractional radii cannot be set through
        /// this property.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(int), typeof(CustomEntry), 0);

        /// <summary>
        /// Defaults to true on its own; nothing here links it to CornerRadius, so both must be set
        /// to change the look.
        /// </summary>
        public static readonly BindableProperty IsCurvedCornersEnabledProperty =
            BindableProperty.Create(nameof(IsCurvedCornersEnabled), typeof(bool), typeof(CustomEntry), true);

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(CustomEntry), Color.Gray);

        /// <summary>
        /// Default width 1 with BorderColor's default Gray is what an entry carries when neither is
        /// set.
        /// </summary>
        public static readonly BindableProperty BorderWidthProperty =
            BindableProperty.Create(nameof(BorderWidth), typeof(int), typeof(CustomEntry), 1);

        public int CornerRadius
        {
            get => (int)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public bool IsCurvedCornersEnabled
        {
            get => (bool)GetValue(IsCurvedCornersEnabledProperty);
            set => SetValue(IsCurvedCornersEnabledProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public int BorderWidth
        {
            get => (int)GetValue(BorderWidthProperty);
            set => SetValue(BorderWidthProperty, value);
        }
    }
}
