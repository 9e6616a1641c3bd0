using System;
using CrossReferenceApp.Models;

namespace CrossReferenceApp.ViewModels
{
	 public class LandingViewModel : BaseViewModel
	{
		private string selectedContentName;
		public string SelectedContentName {
			get {
				return selectedContentName;
			}
			set {
				// The comparison ignores case, so a change of letter case alone keeps the old
				// value and raises nothing.
				if (string.Equals (selectedContentName, value, StringComparison.OrdinalIgnoreCase))
					return;
				selectedContentName = value;
				RaisePropertyChanged (() => SelectedContentName);
				RaisePropertyChanged (() => SelectedContentName);
			}
		}
	}
}
