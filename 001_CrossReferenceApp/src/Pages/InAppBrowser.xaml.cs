/*
 * Page that hosts a web view under a header title. The parameterless constructor loads
 * Constants.LegalUrl_Eula with a fixed title, and the other constructor takes the caller's URL and
 * title.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ZXing.Net.Mobile.Forms;
using ZXing.Common;
using ZXing;

using CrossReferenceApp.ViewModels;
using CrossReferenceApp.Services;

namespace CrossReferenceApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InAppBrowser : BasePage
    {
        public InAppBrowser()
        {
            // InitializeComponent creates the XAML-named webview field, so it must run before
            // Source is set.
            InitializeComponent();

            // Terms of Services
            HeaderTitle = "EULA & Terms of Services";

            webview.Source = new UrlWebViewSource { Url = Constants.LegalUrl_Eula };
        }

        public InAppBrowser(string url, string title)
        {
            InitializeComponent();

            HeaderTitle = title;

            webview.Source = new UrlWebViewSource { Url = url };
        }

        /// <summary>
        /// Returns false for BasePage's HasPagePadding setting.
        /// </summary>
        public override bool HasPagePadding => false;
    }

}
