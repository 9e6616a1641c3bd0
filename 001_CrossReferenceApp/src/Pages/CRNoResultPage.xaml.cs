/*
 * Page shown when a cross-reference search finds nothing: the user can go back, dial a support
 * number through a platform dial service, or tap a listed suggestion, which is copied into the
 * bound view model and searched again; both back paths also clear the view model's fields.
 */
using CrossReferenceApp.ViewModels;
using System;
using Xamarin.Forms;
using CrossReferenceApp.Services;

namespace CrossReferenceApp.Pages
{
    public partial class CRNoResultPage : CRBasePage
    {
        public CRNoResultPage()
        {
            InitializeComponent();
        }

        void btnBack_clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }

        void btnCall_clicked(object sender, EventArgs e)
        {
            DependencyService.Get<IDialService>().DialNumber("1-800-555-0100");
        }

        void lv_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            if (lv.SelectedItem != null)
            {
                var viewModel = BindingContext as CrosRefViewModel;
                string item = lv.SelectedItem.ToString();
                // An empty OEMPart means the tapped text is taken as an ACMEPart; otherwise it
                // replaces OEMPart.
                if (string.IsNullOrEmpty(viewModel.OEMPart))
                {
                    viewModel.ACMEPart = item;
                }
                else
                {
                    viewModel.OEMPart = item;
                }
                // The selection is cleared before searching, so no row stays selected.
                lv.SelectedItem = null;
                viewModel.Search(new SearchOption());
            }
        }

        public override void OnArrowBackButtonPressed()
        {
            base.OnArrowBackButtonPressed();
            (BindingContext as CrosRefViewModel).ClearFields();
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as CrosRefViewModel).ClearFields();
            // Fields are cleared before the base back handling runs.
            return base.OnBackButtonPressed();
        }
    }
}
