/*
 * Report list page code-behind: a tapped row's report goes to the bound view model, and the list
 * selection is cleared.
 */
using CrossReferenceApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CrossReferenceApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportListPage : BasePage
    {
        public ReportListPage()
        {
            InitializeComponent();
            this.InitLoadingControl();
        }

        public override bool HasPagePadding => false;

        private void lv_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var vm = BindingContext as ReportViewModel;
            // Read before the selection is cleared below, which would make it null.
            var model = lv.SelectedItem as Models.ReportModel;
            lv.SelectedItem = null;
            vm.LoadSelectedReport(model);
        }
    }
}
