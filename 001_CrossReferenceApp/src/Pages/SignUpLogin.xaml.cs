/*
 * Code-behind whose continue button hands off to the RegistrationViewModel's SignUpLogin.
 */
using System;
using CrossReferenceApp.Controls;
using CrossReferenceApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CrossReferenceApp.Pages
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class SignUpLogin : BasePage
    {
        public SignUpLogin ()
        {
            InitializeComponent ();
        }

        void btnContinue_Clicked(object sender, EventArgs e)
        {
            // The handler relies on the page's binding context being a RegistrationViewModel.
            var vm = this.BindingContext as RegistrationViewModel;
            vm.SignUpLogin ();
        }
    }
}
