/*
 * Xamarin.Forms page that reloads its results each time it is shown, and clears the selection
 * whenever an item is tapped.
 */
using Xamarin.Forms;

namespace CrossReferenceApp.Pages
{
    public partial class CRAcmeResultPage : CRBasePage
    {
        public CRAcmeResultPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Because this runs on every appearance rather than once, returning to the page
            // reloads the results.
            LoadAmceResult (acmeList, false);
        }

        void lv_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            lv.SelectedItem = null;
        }
    }
}
