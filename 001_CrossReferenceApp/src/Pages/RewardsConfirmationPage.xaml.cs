/*
 * Confirmation page bound to the shared VMLocator.RewardVM instance; one button opens the loyalty
 * terms link in the browser, the other passes the ship request to that view model.
 */
using CrossReferenceApp.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CrossReferenceApp.Pages
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class RewardsConfirmationPage : BasePage
	{
		public RewardsConfirmationPage ()
		{
			InitializeComponent ();

            this.BindingContext = VMLocator.RewardVM;
		}

        private void btnTerms_Clicked(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri(Constants.LegalUrl_Loyalty));
        }

        private void btnShip_Clicked(object sender, EventArgs e)
        {
            VMLocator.RewardVM.ShipProducts();
        }

        /// <summary>
        /// Clearing the selection stops the tapped row from staying highlighted.
        /// </summary>
        void lv_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Unselect the item
            lv.SelectedItem = null;
        }
	}
}
