/*
 * Shows the account screen. Its AccountViewModel gets a callback that opens LoginPage and then
 * removes the previous page. It re-checks new items on each appearance and whenever
 * MainViewModel.Current raises OnCheckedNewItems. Tapped setting items are passed to the view
 * model.
 */
using System;
using Xamarin.Forms;
using CrossReferenceApp.ViewModels;
using CrossReferenceApp.Controls;

namespace CrossReferenceApp.Pages
{
	public partial class AccountPage : BasePage
	{
		AccountViewModel vm;
		AccountViewModel VM
		{
			get { return vm; }
			set
			{
				// Assigning the same instance again raises no change notification.
				if (object.Equals (vm, value))
					return;
				vm = value;
				OnPropertyChanged ("VM");
			}
		}

		public AccountPage ()
		{
			InitializeComponent ();

			VM = new AccountViewModel(async () => {
				await Navigation.PushAsync(new LoginPage ());
				VM.RemovePreviousPage();
			});
			BindingContext = VM;
		}

        public override bool HasPagePadding
        {
            get
            {
                return false;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            VM.CheckNewItems();
            // Subscribed here and removed in OnDisappearing, so each appearance adds one handler
            // and a hidden page does not react.
            MainViewModel.Current.OnCheckedNewItems += Current_OnCheckedNewItems;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MainViewModel.Current.OnCheckedNewItems -= Current_OnCheckedNewItems;
        }

        private void Current_OnCheckedNewItems(object sender, EventArgs e)
        {
            VM.CheckNewItems();
        }

		void lv_ItemTapped (object sender, ItemTappedEventArgs e)
		{
			SettingItem cell = lv.SelectedItem as SettingItem;
			if (cell != null) {
				VM.GoToAccountItem (cell);
			}
			// Clears the selection after every tap, even when the item is not a SettingItem.
			lv.SelectedItem = null;
		}
	}
}
