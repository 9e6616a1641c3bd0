/*
 * Handles taps on a sign-up confirmation page, opening the Constants.LegalUrl_Loyalty link
 * externally or starting sign-up on the page's registration view model.
 */
using CrossReferenceApp;
using CrossReferenceApp.ViewModels;
using System;
using Xamarin.Forms;

namespace CrossReferenceApp.Pages
{
    public partial class SignUpConfirm : BasePage
	{
        public SignUpConfirm()
        {
            InitializeComponent();
        }

        void btnAgreement_Clicked(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri(Constants.LegalUrl_Loyalty));
        }

        void btnSignUp_Clicked(object sender, EventArgs e)
        {
            // BindingContext must be a RegistrationViewModel, or the cast yields null and SignUp
            // throws.
            var viewModel = BindingContext as RegistrationViewModel;
            viewModel.SignUp();
        }
    }
}
