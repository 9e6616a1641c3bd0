/*
 * Code-behind for a sign-up profile page: one button shows a fixed shipping note, the other passes
 * control to the bound registration view model.
 */
using System;
using Xamarin.Forms;
using CrossReferenceApp.ViewModels;

namespace CrossReferenceApp.Pages
{
	public partial class SignUpProfile : BasePage
	{
        public SignUpProfile()
		{
			InitializeComponent ();
		}

        void btnWhy_Clicked(object sender, EventArgs e)
        {
            DisplayAlert("Info", "We will ship products to you address when you redeem your points.", "Close");
        }

        void btnContinue_Clicked(object sender, EventArgs e)
        {
            // The binding context must already be a RegistrationViewModel, since the cast result
            // is used directly.
            var ViewModel = this.BindingContext as RegistrationViewModel;
            ViewModel.SignUpProfile();
        }
	}
}
