/*
 * Replaces a view's vertical scrollbar thumb and track drawables, which have no public setter, by
 * reflection into Android's private View internals. The mScrollCache field leads to its scrollBar
 * object, and setVerticalThumbDrawable and setVerticalTrackDrawable are then invoked on that
 * object with the app's drawables.
 */
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Java.Lang.Reflect;
using Java.Lang;

namespace CrossReferenceApp.Droid.Renderers
{
    public class ScrollBarHelper
    {
        public static void SetScrollBarStyle(ViewGroup control, Resources resources)
        {
            // Any failure, such as a field missing on this Android version or a null scroll cache,
            // is swallowed, and the default scrollbar stays.
            try
            {
                var viewClass = Class.FromType(typeof(View));
                var mScrollCache = viewClass.GetDeclaredField("mScrollCache");
                mScrollCache.Accessible = true;

                var scrollCache = mScrollCache.Get(control);
                var scrollCacheClass = scrollCache.Class;
                var scrollBarField = scrollCacheClass.GetDeclaredField("scrollBar");
                scrollBarField.Accessible = true;
                var scrollBar = scrollBarField.Get(scrollCache);

                var scrollBarClass = scrollBar.Class;
                var verticalThumbDrawable = scrollBarClass.GetDeclaredMethod("setVerticalThumbDrawable", Class.FromType(typeof(Drawable)));
                var verticalTrackDrawable = scrollBarClass.GetDeclaredMethod("setVerticalTrackDrawable", Class.FromType(typeof(Drawable)));

                verticalThumbDrawable.Accessible = true;
                verticalThumbDrawable.Invoke(scrollBar, GetDrawable(Resource.Drawable.scroll_handle_vertical, resources));

                verticalTrackDrawable.Accessible = true;
                verticalTrackDrawable.Invoke(scrollBar, GetDrawable(Resource.Drawable.scroll_track_vertical, resources));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Loads a drawable resource, choosing the overload by the running Android version.
        /// </summary>
        public static Drawable GetDrawable(int resID, Resources resources)
        {
            Drawable drawable = null;
            // From API 22 on, the drawable is resolved against the current Forms context theme;
            // older versions use the theme-less overload.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.LollipopMr1)
            {
                drawable = resources.GetDrawable(resID, Xamarin.Forms.Forms.Context.Theme);
            }
            else
            {
                drawable = resources.GetDrawable(resID);
            }
            return drawable;
        }
    }
}
