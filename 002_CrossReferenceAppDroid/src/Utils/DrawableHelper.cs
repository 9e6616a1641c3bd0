/*
 * Builds Android drawables and color lists for views: state lists that choose an image or color by
 * pressed, enabled, focused or checked state, rounded bordered rectangles, and backgrounds set
 * with regard to API level and padding. Resource lookups use Forms.Context, which must be set
 * before these are called. StateListDrawable and ColorStateList use the first entry whose states
 * match, so each builder adds specific states before the empty catch-all.
 */
using System.Linq;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using AndroidX.Core.Content;
using Xamarin.Forms;
using Color = Android.Graphics.Color;
using Rect = Android.Graphics.Rect;
using View = Android.Views.View;

namespace CrossReferenceApp.Droid.Utils
{
    public static class DrawableHelper
    {
        /// <summary>
        /// Cuts the name at its first dot when it contains a known image extension, so "arrow.png"
        /// and "arrow.big.png" both give "arrow". Returns 0 when no drawable has that name.
        /// </summary>
        public static int GetResourceID(string name)
        {
            var drawableName = name;

            if (drawableName.Contains(".png") || drawableName.Contains(".jpg") || drawableName.Contains(".jpeg"))
            {
                drawableName = name.Split('.')[0];
            }

            var resource = Forms.Context.Resources.GetIdentifier(drawableName, "drawable", Forms.Context.PackageName);
            return resource;
        }

        public static StateListDrawable GetButtonStateDrawable(int normalImageId, int pressedImageId, int disableImageId)
        {
            StateListDrawable states = new StateListDrawable();

            states.AddState(new int[] { Android.Resource.Attribute.StatePressed }, ContextCompat.GetDrawable(Forms.Context, pressedImageId));
            // A negative id means the state must be off, so this entry matches disabled views that
            // are not pressed.
            states.AddState(new int[] { -Android.Resource.Attribute.StateEnabled }, ContextCompat.GetDrawable(Forms.Context, disableImageId));
            states.AddState(new int[] { Android.Resource.Attribute.StateFocused }, ContextCompat.GetDrawable(Forms.Context, normalImageId));
            // The empty set matches any state and must stay last, or it would hide the entries
            // above it.
            states.AddState(new int[] { }, ContextCompat.GetDrawable(Forms.Context, normalImageId));
            return states;
        }

        public static StateListDrawable GetButtonStateDrawable(Drawable normalImage, Drawable pressedImage, Drawable disableImage)
        {
            StateListDrawable states = new StateListDrawable();
            states.AddState(new int[] { Android.Resource.Attribute.StatePressed }, pressedImage);
            states.AddState(new int[] { -Android.Resource.Attribute.StateEnabled }, disableImage);
            states.AddState(new int[] { Android.Resource.Attribute.StateFocused }, normalImage);
            // StateSet.WildCard is the empty set, the same catch-all as in the overload above.
            states.AddState(StateSet.WildCard.ToArray(), normalImage);
            return states;
        }

        public static ColorStateList GetColoredStateDrawable(Color normalColor, Color pressedColor, Color disableColor)
        {
            // The state rows and the color array are parallel: pressed, disabled, focused, then
            // the catch-all, matched in that order.
            ColorStateList colorStates = new ColorStateList(new int[][]
                           {
                            new int[] { Android.Resource.Attribute.StatePressed },
                            new int[] { -Android.Resource.Attribute.StateEnabled},
                            new int[] { Android.Resource.Attribute.StateFocused },
                            new int[] { }
                           },
                new int[] { pressedColor, disableColor, normalColor, normalColor });

            return colorStates;
        }

        public static GradientDrawable CreateColoredDrawable(Color bkgColor, Color borderColor, int cornerRadius = 0, double borderWidth = 0)
        {
            GradientDrawable drawable = new GradientDrawable();
            drawable.SetShape(ShapeType.Rectangle);
            // The eight values are x and y radii for each of the four corners, so every corner
            // gets the same circular radius.
            drawable.SetCornerRadii(new float[] { cornerRadius, cornerRadius, cornerRadius, cornerRadius, cornerRadius, cornerRadius, cornerRadius, cornerRadius });
            drawable.SetColor(bkgColor);
            // borderWidth is truncated to whole pixels; for example, 1.7 becomes 1.
            drawable.SetStroke((int)borderWidth, borderColor);
            return drawable;
        }

        public static StateListDrawable GetRadioButtonStateDrawable(int normalImageId, int checkedImageId)
        {
            StateListDrawable states = new StateListDrawable();
            states.AddState(new int[] { Android.Resource.Attribute.StateChecked }, ContextCompat.GetDrawable(Forms.Context, checkedImageId));
            states.AddState(new int[] { -Android.Resource.Attribute.StateChecked }, ContextCompat.GetDrawable(Forms.Context, normalImageId));
            // Fallback for any state the two checked entries above do not match.
            states.AddState(new int[] { }, ContextCompat.GetDrawable(Forms.Context, normalImageId));
            return states;
        }

        public static StateListDrawable GetTextBoxStateDrawable(int normalImageId)
        {
            // Uses one image for every state, so the field looks the same whether enabled,
            // pressed, focused or disabled.
            return GetTextBoxStateDrawable(normalImageId, normalImageId, normalImageId, normalImageId);
        }

        public static StateListDrawable GetTextBoxStateDrawable(int normalImageId, int disabledImageId, int pressedImageId, int selectedImageId)
        {
            StateListDrawable states = new StateListDrawable();
            // The first two entries apply while the window lacks focus and choose by enabled
            // state. With window focus, matching falls through to pressed, then enabled and
            // focused (selected), then enabled alone.
            states.AddState(new int[] { -Android.Resource.Attribute.StateWindowFocused, Android.Resource.Attribute.StateEnabled }, ContextCompat.GetDrawable(Forms.Context, normalImageId));
            states.AddState(new int[] { -Android.Resource.Attribute.StateWindowFocused, -Android.Resource.Attribute.StateEnabled }, ContextCompat.GetDrawable(Forms.Context, disabledImageId));
            states.AddState(new int[] { Android.Resource.Attribute.StatePressed }, ContextCompat.GetDrawable(Forms.Context, pressedImageId));
            states.AddState(new int[] { Android.Resource.Attribute.StateEnabled, Android.Resource.Attribute.StateFocused }, ContextCompat.GetDrawable(Forms.Context, selectedImageId));
            states.AddState(new int[] { Android.Resource.Attribute.StateEnabled }, ContextCompat.GetDrawable(Forms.Context, normalImageId));
            // A focused view that reaches this entry is disabled, because enabled views matched
            // above, so it gets the disabled image.
            states.AddState(new int[] { Android.Resource.Attribute.StateFocused }, ContextCompat.GetDrawable(Forms.Context, disabledImageId));
            states.AddState(new int[] { }, ContextCompat.GetDrawable(Forms.Context, disabledImageId));
            return states;
        }

        public static Drawable GetDrawable(Resources res, int resID)
        {
            Drawable drawable = null;

            // Lollipop added the theme-aware overload; earlier versions use the one without a
            // theme.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                drawable = res.GetDrawable(resID, Forms.Context.Theme);
            }
            else
            {
                drawable = res.GetDrawable(resID);
            }
            return drawable;
        }

        public static void SetBackgroundAndKeepPadding(View view, Resources res, int resID)
        {
            Drawable newDrawable = GetDrawable(res, resID);
            Rect rect = new Rect();
            // Padding is read before the background is set, because applying a drawable that has
            // padding can replace the view's own padding.
            newDrawable.GetPadding(rect);
            var top = view.PaddingTop;
            // Only left and right add the drawable's padding, while top and bottom keep the view's
            // values. Example: a view left padding of 10 plus a drawable left padding of 4 gives
            // 14.
            var left = view.PaddingLeft + rect.Left;
            var right = view.PaddingRight + rect.Right;
            var bottom = view.PaddingBottom;
            SetBackground(view, res, resID);
            view.SetPadding(left, top, right, bottom);
        }

        public static void SetBackground(this View view, Resources res, int resID)
        {
            Drawable drawable = GetDrawable(res, resID);
            SetBackground(view, drawable);
        }

        public static void SetBackground(View view, Drawable drawable)
        {
            // The Background property maps to setBackground, which was added in JellyBean; older
            // versions fall back to SetBackgroundDrawable.
            if (Build.VERSION.SdkInt < BuildVersionCodes.JellyBean)
            {
                view.SetBackgroundDrawable(drawable);
            }
            else
            {
                view.Background = drawable;
            }
        }
    }
}
