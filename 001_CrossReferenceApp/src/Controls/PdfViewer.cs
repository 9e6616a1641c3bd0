/*
 * WebView subclass exposing a file path read from cross-platform settings, defaulting to empty.
 */
using System.Collections.Generic;
using Plugin.Settings;
using Xamarin.Forms;

namespace CrossReferenceApp.Controls
{
    public class PdfViewer : WebView
    {
        public string InternalFilePath => CrossSettings.Current.GetValueOrDefault(Constants.PDF_FILE_PATH,string.Empty);
    }
}
