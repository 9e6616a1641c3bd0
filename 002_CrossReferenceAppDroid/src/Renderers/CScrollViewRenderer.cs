/*
 * Keeps a CScrollView's vertical scrollbar always visible and gives it the app's thumb and track
 * drawables. Here the renderer is itself the native scroll view, so it is the view passed to
 * ScrollBarHelper.
 */
using CrossReferenceApp.Droid.Renderers;
using Xamarin.Forms.Platform.Android;
using CrossReferenceApp;

[assembly: Xamarin.Forms.ExportRenderer(typeof(CrossReferenceApp.Controls.CScrollView), typeof(CScrollViewRenderer))]
namespace CrossReferenceApp.Droid.Renderers
{
    public class CScrollViewRenderer : ScrollViewRenderer
    {
        protected override void OnElementChanged(VisualElementChangedEventArgs e)
        {
            base.OnElementChanged(e);

            this.ScrollbarFadingEnabled = false;

            ScrollBarHelper.SetScrollBarStyle(this, Resources);
        }
    }
}
