/*
 * Code-behind for a page that lists distributors: a tap passes the tapped Distributor to the view
 * model bound to the list, then clears the selection.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CrossReferenceApp.Controls;
using CrossReferenceApp.Data;
using CrossReferenceApp.ViewModels;

namespace CrossReferenceApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DisResultPage : DisBasePage
    {
        public DisResultPage()
        {
            InitializeComponent();
        }

        void lv_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The cast throws if the sender is not a CListView or its binding context is not a
            // DistributorViewModel.
            DistributorViewModel vm = (DistributorViewModel)((CListView)sender).BindingContext;

            vm.OnSelectDistributer((Distributor)lv.SelectedItem);

            // Clearing the selection removes the highlight from the row after it has been handled.
            lv.SelectedItem = null;
        }
    }
}
