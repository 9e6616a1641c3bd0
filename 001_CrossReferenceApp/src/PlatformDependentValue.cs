/*
 * Chooses layout sizes, paddings and margins per platform once, at type initialization. Each field
 * takes its first value on iOS and its second on every other platform. For example,
 * AutoCompleteFontSize is 15 on iOS and 7 on Android.
 */
using Xamarin.Forms;

namespace CrossReferenceApp
{
    public static class PlatformDependentValue
    {
        public static readonly int AutoCompleteFontSize = Device.RuntimePlatform == Device.iOS ? 15 : 7;
        /// <summary>
        /// Negative values on non-iOS platforms shift an element up or outward, such as a top
        /// padding of -10 here.
        /// </summary>
        public static readonly Thickness RememberMePadding = Device.RuntimePlatform == Device.iOS ? new Thickness(0,10,0,0) : new Thickness(0, -10, 0, 0);
        public static readonly Thickness CheckBoxTitlePadding = Device.RuntimePlatform == Device.iOS ? new Thickness(23, 0, 0, 0) : new Thickness(30,0,0,0);
        public static readonly double CheckBoxWidth = Device.RuntimePlatform == Device.iOS ? 20 : 55;
        public static readonly double LoginPageFooterSpacing = Device.RuntimePlatform == Device.iOS ? 8 : 0;

        public static readonly Thickness CheckBoxShipMeMargin = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 10, 0, 0) : new Thickness(0, -2, 0, 0);
        public static readonly Thickness ButtonMargin = Device.RuntimePlatform == Device.iOS ? new Thickness(2, 0, 2, 0) : new Thickness(-1, 0, -1, 0);
    }
}
