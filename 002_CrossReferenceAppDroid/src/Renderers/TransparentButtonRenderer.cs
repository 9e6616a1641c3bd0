/*
 * Draws a TransparentButton's background according to the Android version. From Lollipop on,
 * GetBackgroundDrawable gives a white, bordered drawable for every state, and SetBackground wraps
 * it in a ripple. Before Lollipop it builds a transparent normal state and a half-transparent
 * pressed state. Both paths take the press colour from ColorOfBeneathElement made darker, or fall
 * back to gray when that colour is Default.
 */
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using CrossReferenceApp.Controls;
using CrossReferenceApp.Droid;
using CrossReferenceApp.Droid.Renderers;
using CrossReferenceApp.Droid.Utils;
using CrossReferenceApp.Utils;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(TransparentButton), typeof(TransparentButtonRenderer))]
namespace CrossReferenceApp.Droid.Renderers
{
    public class TransparentButtonRenderer : BaseButtonRenderer
    {
        protected override StateListDrawable GetBackgroundDrawable()
        {
            var button = Element as TransparentButton;

            // The same drawable fills every state slot here, because press feedback comes from the
            // ripple added in SetBackground.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                var normalFill = DrawableHelper.CreateColoredDrawable(
                    Xamarin.Forms.Color.White.ToAndroid(),
                    Element.BorderColor.ToAndroid(),
                    Element.BorderRadius,
                    Element.BorderWidth);
                return DrawableHelper.GetButtonStateDrawable(normalFill, normalFill, normalFill);
            }
            else
            {
                var normalFill = Xamarin.Forms.Color.Transparent.ToAndroid();
                var pressedFill = Xamarin.Forms.Color.Gray.ToAndroid();
                
                // When the element reports the colour beneath it, the press colour is that colour
                // darkened instead of gray.
                if (button.ColorOfBeneathElement != Xamarin.Forms.Color.Default)
                {
                    pressedFill = MakeDarker(button.ColorOfBeneathElement);
                }
                
                // Keeps R, G and B but sets alpha to 127 of 255, so the pressed fill is about half
                // transparent over what lies beneath.
                pressedFill = Android.Graphics.Color.Argb(127, pressedFill.R, pressedFill.G, pressedFill.B);
                
                var normalDrawable = DrawableHelper.CreateColoredDrawable(
                    normalFill,
                    Element.BorderColor.ToAndroid(),
                    Element.BorderRadius,
                    Element.BorderWidth);
                var pressedDrawable = DrawableHelper.CreateColoredDrawable(
                    pressedFill,
                    Element.BorderColor.ToAndroid(),
                    Element.BorderRadius,
                    Element.BorderWidth);
                
                // The pressed drawable goes in the middle slot, and the normal drawable fills the
                // other two.
                return DrawableHelper.GetButtonStateDrawable(normalDrawable, pressedDrawable, normalDrawable);
            }
        }
        protected override void SetBackground(Drawable drawable)
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                var button = Element as TransparentButton;
                var color = Xamarin.Forms.Color.Gray.ToAndroid();
                if (button.ColorOfBeneathElement != Xamarin.Forms.Color.Default)
                {
                    color = MakeDarker(button.ColorOfBeneathElement);
                }

                // The colour state list has one empty state set, which matches every state, so the
                // ripple always uses this colour. With a null mask, the ripple is bounded by the
                // button's content drawable.
                drawable = new RippleDrawable(
                    new ColorStateList(new int[][] { new int[] { } },
                    new int[] { color.ToArgb() }), drawable, null);
            }

            base.SetBackground(drawable);
        }
    }
}
