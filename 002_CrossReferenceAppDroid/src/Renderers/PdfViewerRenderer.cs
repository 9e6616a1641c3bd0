/*
 * Shows a PDF by loading the bundled pdf.js viewer page from the app assets. InternalFilePath is
 * URL-escaped and passed as the page's file parameter, and a null path becomes an empty one.
 */
using Android.Webkit;
using CrossReferenceApp.Controls;
using CrossReferenceApp.Droid.Renderers;
using Xamarin.Forms.Platform.Android;
using CrossReferenceApp;

[assembly: Xamarin.Forms.ExportRenderer(typeof(PdfViewer), typeof(PdfViewerRenderer))]
namespace CrossReferenceApp.Droid.Renderers
{
    public class PdfViewerRenderer : WebViewRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                PdfViewer pdfViewerControl = (PdfViewer)Element;

                // The viewer is itself a file URL and must read another local file. Universal
                // access stays off, so file pages cannot reach other origins.
                Control.Settings.AllowFileAccessFromFileURLs = true;
                Control.Settings.AllowUniversalAccessFromFileURLs = false;
                string internalFilePath = pdfViewerControl.InternalFilePath;
                string url = $"file:///android_asset/pdfjs/web/viewer.html?file={System.Uri.EscapeDataString(internalFilePath ?? string.Empty)}";
                Control.LoadUrl(url);
            }
        }
    }
}
