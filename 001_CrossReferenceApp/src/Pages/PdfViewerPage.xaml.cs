/*
 * Page code-behind that builds its view from compiled XAML and turns off the base page's padding.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CrossReferenceApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PdfViewerPage : BasePage
    {
        public PdfViewerPage()
        {
            InitializeComponent();
        }

        public override bool HasPagePadding => false;
    }
}
