/*
 * Shows a distributor's details and, when the call button is tapped, dials that distributor's
 * phone through a platform-registered dial service.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CrossReferenceApp.ViewModels;
using CrossReferenceApp.Services;

namespace CrossReferenceApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DisItemPage : DisBasePage
    {
        public DisItemPage()
        {
            InitializeComponent();
        }

        void btnCall_clicked(object sender, EventArgs e)
        {
            // Reads the view model from the tapped button's binding context; any context that
            // isn't a DistributorViewModel throws InvalidCastException here.
            DistributorViewModel viewModel = (DistributorViewModel)((View)sender).BindingContext;
            DependencyService.Get<IDialService>().DialNumber(viewModel.SelectedDistributor.Phone);
        }
    }
}
