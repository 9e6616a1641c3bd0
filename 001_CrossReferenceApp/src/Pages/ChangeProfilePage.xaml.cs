/*
 * Creates a ChangeProfileViewModel, asks it to load the profile, binds the page to it, and passes
 * save-button clicks to its SaveProfile.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CrossReferenceApp.Services;
using CrossReferenceApp.ViewModels;

namespace CrossReferenceApp.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ChangeProfilePage : BasePage
	{
		private ChangeProfileViewModel _VM;
		public ChangeProfileViewModel VM
		{
			get { return _VM; }
			set
			{
				// Assigning the same view model again raises no property-changed notification.
				if (Equals(_VM, value)) return;
				_VM = value;
				OnPropertyChanged();
			}
		}

		public ChangeProfilePage()
		{
			InitializeComponent();

			ContentPageEx.InitLoadingControl(this);

			VM = new ChangeProfileViewModel();
			VM.LoadProfile();

			BindingContext = VM;
		}

		private void btnSave_Clicked(object sender, EventArgs e)
		{
			VM.SaveProfile();
		}
	}
}
