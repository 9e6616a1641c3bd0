/*
 * Loyalty program landing page that binds to the shared MainViewModel, refreshes its badge
 * whenever it appears, and sends each button to a scanner, rewards, account or web FAQ page.
 * Scanner, account and rewards need a signed-in user; without one, a LoginPage is pushed first,
 * holding either the target page or a callback for rewards.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CrossReferenceApp.Models;
using CrossReferenceApp.Util;
using CrossReferenceApp.ViewModels;

namespace CrossReferenceApp.Pages
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class LoyaltyPage : BasePage
	{
		public LoyaltyPage ()
		{
			InitializeComponent ();
			BindingContext = MainViewModel.Current;
			lblDescription.Text = "LORBEFEN's Customer Loyalty Program allows contractors who purchase and install LORBEFEN products to earn rewards.\nBuy LORBEFEN and get rewards!\n\nCurrently only available in US and Canada.";
		}

		protected override void OnAppearing ()
		{
			base.OnAppearing ();
			MainViewModel.Current.RefreshBadge ();
			MessageService.Current.Unsubscribe ("ON_TOKEN_UPDATED");
		}

		void btnScan_Clicked (object sender, EventArgs e) 
		{
			var page = new ScannerPage ();
			NavigateAndEnsreLogin (page);
		}

		void btnReward_Clicked (object sender, EventArgs e) 
		{
			if (VMLocator.CurrentUser == null) 
			{
				// The callback moves onto the main thread, opens rewards, and only after that push
				// completes calls RemovePreviousPage.
				Navigation.PushAsync (new LoginPage (() => {
					Device.BeginInvokeOnMainThread (async () => {
						await NavigateToRewardsPage ();
						new BaseViewModel ().RemovePreviousPage ();
					});
				}));
				return;
			}

			// The user is already signed in, so the push is started without awaiting it.
			NavigateToRewardsPage ().DoNotAwait ();
		}

		void btnAccount_Clicked (object sender, EventArgs e) 
		{
			var page = new AccountPage ();
			NavigateAndEnsreLogin (page);
		}

		void btnFAQ_Clicked (object sender, EventArgs e) {
			Device.OpenUri (new Uri (Constants.BaseWebUrl));
		}

		void NavigateAndEnsreLogin(ContentPage navigateTo) 
		{
			if (VMLocator.CurrentUser == null) 
			{
				// LoginPage receives the target page itself here, not a callback.
				Navigation.PushAsync (new LoginPage (navigateTo));
				return;
			}
			Navigation.PushAsync (navigateTo);
		}

		async Task NavigateToRewardsPage() 
		{
			// Users with the Rep role get RewardsRepPage; every other role gets RewardsPage.
			var page = VMLocator.CurrentUser.Role != RoleType.Rep ? (ContentPage)new RewardsPage () : new RewardsRepPage ();
			await Navigation.PushAsync (page);
		}
	}
}
