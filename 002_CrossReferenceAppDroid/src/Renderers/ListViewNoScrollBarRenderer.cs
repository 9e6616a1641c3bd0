/*
 * Hides the vertical scrollbar of a ListViewNoScrollBar; only the bar is hidden, and the list can
 * still scroll.
 */
using CrossReferenceApp.Droid.Renderers;
using Xamarin.Forms.Platform.Android;
using CrossReferenceApp;

[assembly: Xamarin.Forms.ExportRenderer(typeof(CrossReferenceApp.Controls.ListViewNoScrollBar), typeof(ListViewNoScrollBarRenderer))]
namespace CrossReferenceApp.Droid.Renderers
{

    public class ListViewNoScrollBarRenderer : ListViewRenderer
    {

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.ListView> e)
        {
            base.OnElementChanged(e);
            Control.VerticalScrollBarEnabled = false;
        }
    }
}
