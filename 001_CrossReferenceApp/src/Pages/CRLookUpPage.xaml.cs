/*
 * Lookup page that creates one view model, loads its autocomplete data, and binds the page to it,
 * at construction on Android but only on the first appearance on iOS. While the page is visible, a
 * database-update event reloads the autocomplete data, and the search button calls the view
 * model's search.
 */
using CrossReferenceApp.Controls;
using CrossReferenceApp.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CrossReferenceApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CRLookUpPage : CRBasePage
    {
		#region Property Accessors
		private CrosRefViewModel vm;
		private CrosRefViewModel VM
		{
			get { return vm; }
			// Raises the change notification only when a different instance is assigned.
			set { if (Object.Equals(vm, value)) return; vm = value; OnPropertyChanged("VM"); }
		}
		#endregion

		#region Construction/Init
		public CRLookUpPage ()
		{
			InitializeComponent ();
			VM = new CrosRefViewModel(false);
			VM.LoadAutoCompleteData();


			if (Device.RuntimePlatform == Device.Android)
			{
				BindingContext = VM;

			}
			else {
				// On iOS the label stays hidden until OnAppearing binds its visibility to
				// NotFound.
				lblNotFound.IsVisible = false;
			}
		}
		#endregion

		#region Event Handlers
		void btnLink_Clicked(object sender, EventArgs e)
		{
			Device.OpenUri (new System.Uri (Constants.CompanyUrl));
		}
		#endregion

		protected override void OnAppearing ()
		{
			// Paired with the removal in OnDisappearing, so reloads happen only while the page is
			// shown and subscriptions don't pile up across appearances.
			MainViewModel.Current.DatabaseUpdated += Current_DatabaseUpdated;
			base.OnAppearing ();

			if (Device.RuntimePlatform == Device.iOS) {
				// The null check limits the binding setup to the first appearance.
				if (BindingContext == null) {
					lblNotFound.SetBinding (Label.IsVisibleProperty, "NotFound");
					BindingContext = VM;

				}
			}
		}

		protected override void OnDisappearing ()
		{
			MainViewModel.Current.DatabaseUpdated -= Current_DatabaseUpdated;
			base.OnDisappearing ();
		}

		void Current_DatabaseUpdated (object sender, EventArgs e)
		{
			VM.LoadAutoCompleteData ();
		}

		void btnSearch_clicked(object sender, EventArgs e)
		{
			VM.Search (null);
		}



    }
}
