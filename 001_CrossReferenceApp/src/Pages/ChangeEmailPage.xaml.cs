/*
 * Sets up a Xamarin.Forms page for changing an email address: the page creates a
 * ChangeEmailPasswordViewModel, makes it the binding context for the XAML, and passes the save
 * button tap to that view model's SaveNewEmail.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CrossReferenceApp.Controls;
using CrossReferenceApp.ViewModels;

namespace CrossReferenceApp.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ChangeEmailPage : BasePage
	{
        ChangeEmailPasswordViewModel viewModel;

        ChangeEmailPasswordViewModel VM
        {
            get { return viewModel; }
            set
            {
                // Returns early on an equal value, so "VM" change notifications fire only on a
                // real change.
                if (Equals(viewModel, value))
                    return;

                viewModel = value;
                OnPropertyChanged("VM");
            }
        }

		public ChangeEmailPage()
		{
			InitializeComponent();

			ContentPageEx.InitLoadingControl(this, null);

            VM = new ChangeEmailPasswordViewModel();
            // The view model must be created before this line so the XAML bindings resolve against
            // it.
            this.BindingContext = VM;
		}

        void btnSave_Clicked(object sender, System.EventArgs e)
        {
            VM.SaveNewEmail();
        }
    }
}
