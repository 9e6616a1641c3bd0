/*
 * Loads and saves the current user's profile using the fields and validity flags this class
 * inherits. The visibility overrides depend on the current user's role: distributors see the
 * location-store and organization fields, reps see the rep ID, and every role except reps sees the
 * address explanation. LoadProfile fills the fields from a getProfile response, turning null text
 * into empty strings and mapping country and state through CountryStateHelper. SaveProfile
 * validates, maps country and state back, posts changeProfile and pops the page on success.
 */
using System;
using CrossReferenceApp.ViewModels;
using CrossReferenceApp.Models;
using Xamarin.Forms;

namespace CrossReferenceApp.ViewModels
{
	public class ChangeProfileViewModel : RegistrationViewModel
	{
		ProfileResponse _prof;
		public ProfileResponse Profile
		{
			set{
				if (Object.Equals (_prof, value))
					return;
				_prof = value;
				RaisePropertyChanged ();
			}
			get{ return _prof; }
		}

		public override bool IsLocationStoreVisable 
		{
			get{ return VMLocator.CurrentUser.Role == RoleType.Distributor; }
		}
		public override bool OrganizationVisable 
		{
			get{ return VMLocator.CurrentUser.Role == RoleType.Distributor; }
		}
		public override bool RepIDVisable 
		{
			get{ return VMLocator.CurrentUser.Role == RoleType.Rep;	}
		}
		public override bool WhyWeAskAddressVisable 
		{
			get{ return VMLocator.CurrentUser.Role != RoleType.Rep; }
		}

		public async void LoadProfile ()
		{
			var result = await PostData<ProfileResponse> ("", new { action = "getProfile", token = VMLocator.CurrentToken }, true, true, true, false);
			if (result.Success) {
				// Null values become "" so bound entries show blanks. Organization and
				// IsLocationStore are copied as they arrive, so Organization can stay null.
				Name = result.Name == null ? "" : result.Name;
				Company = result.Company == null ? "" : result.Company;
				Country = CountryStateHelper.GetDisplayCountry (result.Country);
				StreetAddress = result.StreetAddr == null ? "" : result.StreetAddr;
				City = result.City == null ? "" : result.City;
				// The state lookup uses the raw result.Country, not the mapped display value.
				// "USA" passes 1 and any other value, including null, passes 2.
				State = CountryStateHelper.GetDisplayState (result.Country == "USA" ? 1 : 2, result.State);
				Zipcode = result.Zipcode == null ? "" : result.Zipcode;
				Phone = result.Phone == null ? "" : result.Phone;
				Organization = result.Organization;
				IsLocationStore = result.IsLocationStore;
			}
		}

		public async void SaveProfile ()
		{
			if (!ValidateData ())
				return;
			// State and Country pass through the reverse helper methods, so the request carries
			// the helper's values rather than the text shown in the form.
			var result = await PostData<ResponseBase> ("", new { token = VMLocator.CurrentToken, action = "changeProfile", name = Name, company = Company, 
				organization = Organization, streetAddr = StreetAddress, city = City, state = CountryStateHelper.GetValueState(State), zipcode = Zipcode, country = CountryStateHelper.GetCountryValue(Country), phone = Phone, isLocationStore = IsLocationStore }, true, true, true, false);
			if (result.Success) {
				await Navigation.PopAsync ();
			}
		}
		/// <summary>
		/// Fields are checked in form order and the check stops at the first empty one.
		/// ValidateZipcode and ValifatePhone run only once every field is non-empty, and either can
		/// still reject the form. IsOrganizationValid is reset here but never set false, so
		/// Organization may be left empty.
		/// </summary>
		protected bool ValidateData()
		{
			IsNameValid = true;
			IsCompanyValid = true;
			IsOrganizationValid = true;
			IsCountryValid = true;
			IsStreetAddressValid = true;
			IsCityValid = true;
			IsStateValid = true;
			IsZipcodeValid = true;
			IsPhoneValid = true;
			if (string.IsNullOrEmpty (Name)) 
			{
				Page.DisplayAlert ("Invalid Fields", "Please complete all the fields in red to continue.", "Close");
				IsNameValid = false;
				return false;
			}
			if (string.IsNullOrEmpty (Company)) 
			{
				Page.DisplayAlert ("Invalid Fields", "Please complete all the fields in red to continue.", "Close");
				IsCompanyValid = false;
				return false;
			}
			if (string.IsNullOrEmpty (Country)) 
			{
				Page.DisplayAlert ("Invalid Fields", "Please complete all the fields in red to continue.", "Close");
				IsCountryValid = false;
				return false;
			}
			if (string.IsNullOrEmpty (StreetAddress)) 
			{
				Page.DisplayAlert ("Invalid Fields", "Please complete all the fields in red to continue.", "Close");
				IsStreetAddressValid = false;
				return false;
			}
			if (string.IsNullOrEmpty (City)) 
			{
				Page.DisplayAlert ("Invalid Fields", "Please complete all the fields in red to continue.", "Close");
				IsCityValid = false;
				return false;
			}
			if (string.IsNullOrEmpty (State))
			{
				Page.DisplayAlert ("Invalid Fields", "Please complete all the fields in red to continue.", "Close");
				IsStateValid = false;
				return false;
			}
			if (string.IsNullOrEmpty (Zipcode))
			{
				Page.DisplayAlert ("Invalid Fields", "Please complete all the fields in red to continue.", "Close");
				IsZipcodeValid = false;
				return false;
			}
			if (string.IsNullOrEmpty (Phone))
			{
				Page.DisplayAlert ("Invalid Fields", "Please complete all the fields in red to continue.", "Close");
				IsPhoneValid = false;
				return false;
			}
			if (!ValidateZipcode ())
				return false;
			if (!ValifatePhone ())
				return false;
			return true;
		}
	}
}
