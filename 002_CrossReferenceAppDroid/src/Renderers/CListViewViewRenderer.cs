/*
 * For CListView, keeps the vertical scrollbar permanently visible and swaps in the app's thumb and
 * track drawables through ScrollBarHelper. Nothing is done while the native list has not been
 * created.
 */
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Java.Lang;
using Java.Lang.Reflect;
using CrossReferenceApp.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using CrossReferenceApp;
using CrossReferenceApp.Droid;

[assembly: ExportRenderer(typeof(CrossReferenceApp.Controls.CListView), typeof(CListViewViewRenderer))]
namespace CrossReferenceApp.Droid.Renderers
{
    public class CListViewViewRenderer : ListViewRenderer
    {

        protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                // Without this the bar would fade out when the list is idle.
                Control.ScrollbarFadingEnabled = false;
                ScrollBarHelper.SetScrollBarStyle(Control, Resources);
            }
        }

    }
}
