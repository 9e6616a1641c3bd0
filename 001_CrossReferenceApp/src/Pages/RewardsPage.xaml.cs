/*
 * Shows the rewards screen, bound to a shared view model, and loads points when the page is built
 * and again each time an "ON_TOKEN_UPDATED" message arrives. The binding context is cleared when
 * the page disappears and restored when it reappears. The button handlers pass work to the view
 * model or push a new page.
 */
using System;
using Xamarin.Forms;

using CrossReferenceApp.Pages.Rewards;
using CrossReferenceApp.ViewModels;
using CrossReferenceApp.Util;

namespace CrossReferenceApp.Pages
{
    public partial class RewardsPage : BasePage
    {
        public RewardsPage()
        {
            InitializeComponent();

            this.InitLoadingControl();
            this.BindingContext = VMLocator.RewardVM;

            // Points load without being awaited, so the constructor returns before they arrive,
            // and the results reach the screen through the binding.
            VMLocator.RewardVM.LoadPoints().DoNotAwait();



            MessageService.Current.Subscribe("ON_TOKEN_UPDATED", () =>
            {
                VMLocator.RewardVM.LoadPoints().DoNotAwait();  //Refresh points earned
            });
        }

        public override bool HasPagePadding { get { return false; } }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Restores the binding that OnDisappearing cleared, because the constructor sets it
            // only once.
            if (this.BindingContext == null)
                this.BindingContext = VMLocator.RewardVM;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            this.BindingContext = null;
        }

        void btnClaim_Clicked(object sender, System.EventArgs e)
        {
            Navigation.PushAsync(new AddProductPage());
        }

        void btnGoConfirmation_clicked(object sender, System.EventArgs e)
        {
            VMLocator.RewardVM.GoToConfirmation();
        }

        void lv_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            // Clearing the selection removes the highlight after a tap, so no row stays selected.
            this.lv.SelectedItem = null;
        }

        void btnPointsHistory_Clicked(object sender, System.EventArgs e)
        {
            VMLocator.RewardVM.LoadPointsHistory();
        }

        void btnProductHistory_Clicked(object sender, System.EventArgs e)
        {
            VMLocator.RewardVM.LoadClaimHistory();
        }

    }
}
