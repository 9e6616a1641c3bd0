/*
 * Password-change page that builds its view model, binds it as the page's binding context and
 * hands the save button's tap to it.
 */
using CrossReferenceApp.ViewModels;
using Plugin.Connectivity;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CrossReferenceApp.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ChangePasswordPage : BasePage
    {
        ChangeEmailPasswordViewModel _vm;
        private ChangeEmailPasswordViewModel VM
        {
            get { return _vm; }
            set
            {
                // Assigning the same instance again raises no change notification.
                if (Equals(_vm, value))
                    return;

                _vm = value;

                OnPropertyChanged("VM");
            }
        }

        public ChangePasswordPage()
        {
            InitializeComponent();

            this.InitLoadingControl();

            VM = new ChangeEmailPasswordViewModel();
            // Bindings declared in the page resolve against this view model.
            this.BindingContext = VM;
        }

        private void btnSave_Clicked(object sender, EventArgs e)
        {
            VM.SaveNewPassword();
        }
    }
}
