/*
 * Hides the vertical scrollbar of a NoScrollView; the renderer is itself the native scroll view,
 * and only the bar is hidden.
 */
using CrossReferenceApp.Droid.Renderers;
using Xamarin.Forms.Platform.Android;
using CrossReferenceApp;

[assembly: Xamarin.Forms.ExportRenderer(typeof(CrossReferenceApp.Controls.NoScrollView), typeof(NoScrollViewRenderer))]
namespace CrossReferenceApp.Droid.Renderers
{
    public class NoScrollViewRenderer : ScrollViewRenderer
    {

        protected override void OnElementChanged(VisualElementChangedEventArgs e)
        {
            base.OnElementChanged(e);

            VerticalScrollBarEnabled = false;
        }
    }
}
