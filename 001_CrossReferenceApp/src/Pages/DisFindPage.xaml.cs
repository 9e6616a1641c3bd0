/*
 * A page that creates its own DistributorViewModel as binding context and sends the zip entry's
 * Completed event and both button clicks to the view model's nearby-distributor searches, by zip
 * code or by geocode.
 */
using CrossReferenceApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using CrossReferenceApp.Util;

namespace CrossReferenceApp.Pages
{
	public partial class DisFindPage : DisBasePage
	{
		DistributorViewModel _VM;
		public DistributorViewModel VM
		{
			get { return _VM; }
			set
			{
				// Assigning an equal view model returns early, so no "VM" change notification is
				// raised.
				if (object.Equals(_VM, value))
					return;
				_VM = value;
				OnPropertyChanged ("VM");
			}
		}
		public DisFindPage()
		{
			InitializeComponent();
			VM = new DistributorViewModel();
			BindingContext = VM;
		}
		void CityZipEntering_Completed(object sender, EventArgs e)
		{
			VM.FindNearByDistibutersByZipCode ();
		}
		void btnSearch_clicked (object sender, EventArgs e){
			VM.FindNearByDistibutersByZipCode ();
		}
		void btnUseMyLocation_clicked (object sender, EventArgs e){
			VM.FindNearByDistibutersByGeocode ().DoNotAwait ();
		}
	}
}
