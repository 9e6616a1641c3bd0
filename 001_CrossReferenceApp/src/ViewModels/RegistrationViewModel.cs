/*
 * Holds the state of a multi-page account sign-up flow and turns it into one account-creation
 * request. Every input is a bindable property that raises change notifications only when its value
 * actually changes, and each input has a matching validity flag that the pages can bind to for
 * highlighting. The flow runs SignUpAccountType, then SignUpLogin, then SignUpProfile, and finally
 * SignUp. Each of the first three validates its own group of fields and then pushes the next page
 * with this same instance as its BindingContext, so every page reads and writes one shared set of
 * values. SelectedRoleIndex decides which role-specific fields are shown and checked, and Country
 * decides which state list and postal-code rule apply.
 */
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using CrossReferenceApp.Models;
using CrossReferenceApp.Pages;

using Xamarin.Forms;

namespace CrossReferenceApp.ViewModels
{
    /// <summary>
    /// One instance lives through the whole sign-up sequence, because each pushed page reuses it as
    /// its binding context.
    /// </summary>
    public class RegistrationViewModel : BaseViewModel
    {	
        private string userName;
		public string UserName
		{
			get { return userName;}
			set {
				// Ordinal comparison skips notification when the text is unchanged, so a two-way
				// binding that writes back the same value does not start another round of change
				// events; every string property below uses the same guard.
				if (String.Equals(userName, value, StringComparison.Ordinal))
					return;
                
                userName = value;
                RaisePropertyChanged("UserName");
			}
		}

        private string password;
        public string Password
        {
            get { return password; }
            set
            {
                if (String.Equals(password, value, StringComparison.Ordinal))
                    return;

                password = value;
                RaisePropertyChanged("Password");
            }
        }
        private string confirmPassword;
        public string ConfirmPassword
        {
            get { return confirmPassword; }
            set
            {
                if (String.Equals(confirmPassword, value, StringComparison.Ordinal))
                    return;

                confirmPassword = value;
                RaisePropertyChanged("ConfirmPassword");
            }
        }
        private string email;
        public string Email
        {
            get { return email; }
            set
            {
                if (String.Equals(email, value, StringComparison.Ordinal))
                    return;

                email = value;
                RaisePropertyChanged("Email");
            }
        }
        private string confirmEmail;
        public string ConfirmEmail
        {
            get { return confirmEmail; }
            set
            {
                if (String.Equals(confirmEmail, value, StringComparison.Ordinal))
                    return;

                confirmEmail = value;
                RaisePropertyChanged("ConfirmEmail");
            }
        }
        private string name;
        public string Name
        {
            get { return name; }
            set
            {
                if (String.Equals(name, value, StringComparison.Ordinal))
                    return;

                name = value;
                RaisePropertyChanged("Name");
            }
        }
        private string company;
        public string Company
		{
            get { return company; }
			set
			{
				if (String.Equals(company, value, StringComparison.Ordinal))
					return;

                company = value;
				RaisePropertyChanged("Company");
			}
		}
        private string organization;
        public string Organization
        {
            get { return organization; }
            set
            {
                if (String.Equals(organization, value, StringComparison.Ordinal))
                    return;

                organization = value;
                RaisePropertyChanged("Organization");
            }
        }
        private string streetAddress;
		public string StreetAddress 
		{
			get { return streetAddress;}
			set {
				if (String.Equals(streetAddress, value, StringComparison.Ordinal))
					return;

				streetAddress = value;
				RaisePropertyChanged("StreetAddress");
			}
		}
        private string city;
		public string City 
		{
			get { return city;}
			set {
				if(String.Equals(city, value, StringComparison.Ordinal))
					return;
                
                city = value;
				RaisePropertyChanged("City");
			}
		}
        private string state;
		public string State
		{
			get
			{
				return state;
			}
			set
			{
				if (String.Equals(state, value, StringComparison.Ordinal))
					return;

				state = value;
				RaisePropertyChanged("State");
			}
		}
        private string zipcode;
		public string Zipcode 
		{
			get { return zipcode;}
			set {
				if(String.Equals(zipcode, value, StringComparison.Ordinal))
					return;

				 zipcode = value;
				 RaisePropertyChanged("Zipcode");
			}
		}
        private string phone;
		public string Phone 
		{
			get { return phone;}
			set {
				if(String.Equals(phone, value, StringComparison.Ordinal))
					return;
               
                phone = value;
				RaisePropertyChanged("Phone");
			}
		}
        private string repID;
		public string RepID 
		{
			get { return repID;}
			set {
				if(String.Equals(repID, value, StringComparison.Ordinal))
					return;
                
                repID = value;
				RaisePropertyChanged("RepID");
			}
		}
        private string confirmRepID;
		public string ConfirmRepID 
		{
			get { return confirmRepID;}
			set {
				if(String.Equals(confirmRepID, value, StringComparison.Ordinal))
					return;
                
                confirmRepID = value;
				RaisePropertyChanged("ConfirmRepID");
			}
		}
        /// <summary>
        /// Distributor-only flag, sent as isLocationStore in the request body.
        /// </summary>
        private bool isLocationStore;
		public bool IsLocationStore
		{
			get { return isLocationStore; }
			set {
				if (isLocationStore == value)
					return;
                
                isLocationStore = value;
				// The formatted text is derived from this field, so its notification is raised
				// here; bindings to IsLocationStoreFormatted would otherwise keep showing the old
				// Yes/No.
				RaisePropertyChanged("IsLocationStoreFormatted");
				RaisePropertyChanged("IsLocationStore");
			}
		}

		/// <summary>
		/// Read-only Yes/No text for display, computed on each read from IsLocationStore.
		/// </summary>
		public string IsLocationStoreFormatted 
		{
			get{
				if (!IsLocationStore)
					return "No";
				return "Yes";
			}
		}
        private bool haveAgreed;
		/// <summary>
		/// Checked by SignUp before anything is sent; when false, SignUp only shows a note.
		/// </summary>
		public bool HaveAgreed
		{
			get { return haveAgreed;}
			set {
				if(haveAgreed == value)
					return;
                
                haveAgreed = value;
				RaisePropertyChanged("HaveAgreed");
			}
		}
        /// <summary>
        /// Validity flags start true so that no field is highlighted before the first validation
        /// pass, and the validators reset them to true at the start of each pass.
        /// </summary>
        private bool isCompanyValid = true;
        public bool IsCompanyValid
        {
            get { return isCompanyValid; }
            set
            {
                if (isCompanyValid == value)
                    return;

                isCompanyValid = value;
                RaisePropertyChanged("IsCompanyValid");
            }
        }
        private bool isOrganizationValid = true;
        public bool IsOrganizationValid
        {
            get { return isOrganizationValid; }
            set
            {
                if (isOrganizationValid == value)
                    return;

                isOrganizationValid = value;
                RaisePropertyChanged("IsOrganizationValid");
            }
        }
        private bool isCountryValid = true;
        public bool IsCountryValid
        {
            get { return isCountryValid; }
            set
            {
                if (isCountryValid == value)
                    return;

                isCountryValid = value;
                RaisePropertyChanged("IsCountryValid");
            }
        }
        private bool isStreetAddressValid = true;
        public bool IsStreetAddressValid
        {
            get { return isStreetAddressValid; }
            set
            {
                if (isStreetAddressValid == value)
                    return;

                isStreetAddressValid = value;
                RaisePropertyChanged("IsStreetAddressValid");
            }
        }
        private bool isCityValid = true;
        public bool IsCityValid
        {
            get { return isCityValid; }
            set
            {
                if (isCityValid == value)
                    return;

                isCityValid = value;
                RaisePropertyChanged("IsCityValid");
            }
        }
        private bool isStateValid = true;
        public bool IsStateValid
        {
            get { return isStateValid; }
            set
            {
                if (isStateValid == value)
                    return;

                isStateValid = value;
                RaisePropertyChanged("IsStateValid");
            }
        }
        private bool isZipcodeValid = true;
        public bool IsZipcodeValid
        {
            get { return isZipcodeValid; }
            set
            {
                if (isZipcodeValid == value)
                    return;

                isZipcodeValid = value;
                RaisePropertyChanged("IsZipcodeValid");
            }
        }
        private bool isPhoneValid = true;
        public bool IsPhoneValid
        {
            get { return isPhoneValid; }
            set
            {
                if (isPhoneValid == value)
                    return;

                isPhoneValid = value;
                RaisePropertyChanged("IsPhoneValid");
            }
        }
        private bool isRepIDValid = true;
        public bool IsRepIDValid
        {
            get { return isRepIDValid; }
            set
            {
                if (isRepIDValid == value)
                    return;

                isRepIDValid = value;
                RaisePropertyChanged("IsRepIDValid");
            }
        }
        private bool isConfirmRepIDValid = true;
        public bool IsConfirmRepIDValid
        {
            get { return isConfirmRepIDValid; }
            set
            {
                if (isConfirmRepIDValid == value)
                    return;

                isConfirmRepIDValid = value;
                RaisePropertyChanged("IsConfirmRepIDValid");
            }
        }

		/// <summary>
		/// SelectedRoleIndex is zero-based while RoleType is compared one-based: index i matches
		/// the enum member whose value is i + 1, and the same offset is used in RoleName,
		/// ConvertToApiRole and ValidateAccountProfile.
		/// </summary>
		public virtual bool RepIDVisable
		{
			get { 
				return (SelectedRoleIndex + 1) == (int)(RoleType.Rep);
			}
		}
        /// <summary>
        /// Location-store and organization inputs are shown only for the distributor role.
        /// </summary>
        public virtual bool IsLocationStoreVisable
        {
            get
            {
                return (SelectedRoleIndex + 1) == (int)(RoleType.Distributor);
            }
        }
        public virtual bool OrganizationVisable
        {
            get
            {
                return (SelectedRoleIndex + 1) == (int)(RoleType.Distributor);
            }
        }
        /// <summary>
        /// The address explanation is shown for every role except the sales rep.
        /// </summary>
        public virtual bool WhyWeAskAddressVisable
        {
            get
            {
                return (SelectedRoleIndex + 1) != (int)RoleType.Rep;
            }
        }

        /// <summary>
        /// Only the exact string "Canada" selects the Canadian list; any other value, null
        /// included, gives the US list.
        /// </summary>
        public List<string> StateList
        {
			get { return Country == "Canada" ? CountryStateHelper.CanadaStateList : CountryStateHelper.UsaStateList; }
        }

        public List<string> CountryList
        {
			get { return CountryStateHelper.CountryList; }
        }

        /// <summary>
        /// Changing this value also changes StateList and clears State, so the country must be
        /// chosen before a state is picked.
        /// </summary>
        private string country;
        public string Country
		{
			get
			{
				return country;
			}
            set
            {
                // Plain != on strings compares ordinally, the same as the other setters use.
                if (country != value)
                {
                    country = value;
                    RaisePropertyChanged("StateList");
					RaisePropertyChanged("Country");
                    // A state picked from the previous country's list may not exist in the new
                    // list, so it is cleared; clearing it through the property also notifies State
                    // bindings, and ValidateAccountProfile will then demand a new choice.
                    State = null;
                    this.RaisePropertyChanged(m => m.Country);
                    this.RaisePropertyChanged(m => m.StateList);
                }
            }
		}

        private int selectedRoleIndex;
        public int SelectedRoleIndex
		{
			get
			{
				return selectedRoleIndex;
			}
			set
			{
				// Returning early on an unchanged index avoids re-raising every visibility
				// notification.
				if (selectedRoleIndex == value)
					return;

                // When this constant is true the setter ignores the requested index and keeps 0,
                // but it still raises the notifications so a bound picker re-reads 0 and snaps
                // back.
                if (Constants.FIXED_TO_CONTRACTOR_TYPE)
                {
                    selectedRoleIndex = 0;
                    RaisePropertyChanged("RepIDVisable");
                    RaisePropertyChanged("IsLocationStoreVisable");
                    RaisePropertyChanged("OrganizationVisable");
                    RaisePropertyChanged("WhyWeAskAddressVisable");
                    RaisePropertyChanged("RoleName");
                    RaisePropertyChanged("SelectedRoleIndex");
                }
                else
                {
                    // All properties that depend on the role (the visibility flags and RoleName)
                    // are notified together so the page updates in one pass.
                    selectedRoleIndex = value;
                    RaisePropertyChanged("RepIDVisable");
                    RaisePropertyChanged("IsLocationStoreVisable");
                    RaisePropertyChanged("OrganizationVisable");
                    RaisePropertyChanged("WhyWeAskAddressVisable");
                    RaisePropertyChanged("RoleName");
                    RaisePropertyChanged("SelectedRoleIndex");
                    this.RaisePropertyChanged(p => p.SelectedRoleIndex);
                    this.RaisePropertyChanged(p => p.RepIDVisable);
                    this.RaisePropertyChanged(p => p.IsLocationStoreVisable);
                    this.RaisePropertyChanged(p => p.WhyWeAskAddressVisable);
                }

			}
		}

		/// <summary>
		/// Caption for the current role; an index without a matching RoleType case gives an empty
		/// string.
		/// </summary>
		public string RoleName
		{
			get
			{
				// Same one-based offset as the visibility properties: index 0 is compared with
				// enum value 1.
				var item = SelectedRoleIndex + 1;
				switch (item)
				{
					case (int)RoleType.Contractor:
						return "I am a contractor";
					case (int)RoleType.Distributor:
						return "I am a distributor";
					case (int)RoleType.Rep:
						return "I am a sales rep";
					default:
						return "";
				}
			}
		}
        /// <summary>
        /// Validity flags for the login page, set by ValidateAccountLogin.
        /// </summary>
        private bool _isuserValid = true;
        public bool IsUserNameValid
        {
            get
            {
                return _isuserValid;
            }
            set
            {
                if (_isuserValid == value)
                    return;

                _isuserValid = value;
                RaisePropertyChanged("IsUserNameValid");
                this.RaisePropertyChanged(p => p.IsUserNameValid);
            }
        }
        private bool _isEmailValid = true;
        public bool IsEmailValid
        {
            get
            {
                return _isEmailValid;
            }
            set
            {
                if (_isEmailValid == value)
                    return;

                _isEmailValid = value;
                RaisePropertyChanged("IsEmailValid");
                this.RaisePropertyChanged(p => p.IsEmailValid);
            }
        }

        /// <summary>
        /// Flag for the ConfirmEmail field; a mismatch between Email and ConfirmEmail clears both
        /// this and IsEmailValid.
        /// </summary>
        private bool _isEmailValid2 = true;
        public bool IsEmailValid2
        {
            get
            {
                return _isEmailValid2;
            }
            set
            {
                if (_isEmailValid2 == value)
                    return;

                _isEmailValid2 = value;
                RaisePropertyChanged("IsEmailValid2");
                this.RaisePropertyChanged(p => p.IsEmailValid2);
            }
        }

        private bool _ispassValid = true;
        public bool IsPasswordValid
        {
            get
            {
                return _ispassValid;
            }
            set
            {
                if (_ispassValid == value)
                    return;

                _ispassValid = value;
                RaisePropertyChanged("IsPasswordValid");                
                this.RaisePropertyChanged(p => p.IsPasswordValid);
            }
        }
        private bool _ispassConValid = true;
        public bool IsConfirmPasswordValid
        {
            get
            {
                return _ispassConValid;
            }
            set
            {
                if (_ispassConValid == value)
                    return;

                _ispassConValid = value;
                RaisePropertyChanged("IsConfirmPasswordValid");
                this.RaisePropertyChanged(p => p.IsConfirmPasswordValid);
            }
        }
        private bool _isNameValid = true;
        public bool IsNameValid
        {
            get
            {
                return _isNameValid;
            }
            set
            {
                if (_isNameValid == value)
                    return;

                _isNameValid = value;
                RaisePropertyChanged("IsNameValid");
                this.RaisePropertyChanged(p => p.IsNameValid);
            }
        }
        /// <summary>
        /// Final step, run after the confirmation page: it builds the request from the values
        /// collected across all earlier pages and posts it through PostData.
        /// </summary>
        public async void SignUp()
		{
			// Agreement is the only check here; the field checks already happened on the earlier
			// pages.
			if (HaveAgreed)
			{
				// Role, state and country are not sent as shown on screen: the role becomes a
				// single letter through ConvertToApiRole, and state and country are mapped through
				// CountryStateHelper.
				var postBody = new
				{
					action = "createUser",
					type = ConvertToApiRole(SelectedRoleIndex),
					name = Name,
					username = UserName,
					email = Email,
					password = Password,
					company = Company,
					address = StreetAddress,
					city = City,
					state = CountryStateHelper.GetValueState(State),
					zipcode = Zipcode,
					country = CountryStateHelper.GetCountryValue(Country),
					phone = Phone,
					organization = Organization,
					isLocationStore = IsLocationStore,
					repID = RepID
				};
				
				// The empty path string is passed as is, and the reply is read as UserData.
				var newuser = await PostData<UserData>("", postBody);

				// Only a successful reply gives feedback here; when Success is false this method
				// shows nothing more and stays on the current page.
				if (newuser.Success)
				{
					await Page.DisplayAlert("Success", "Your account has been successfully created.", "OK");
					// Popping to the root leaves the whole sign-up stack, whose pages all share
					// this instance.
					await Navigation.PopToRootAsync();
				}

			}
			else
			{
				await Page.DisplayAlert("Note", "Please read and agree to the Agreements.", "Close");
			}
		}
        /// <summary>
        /// First page handler: only Name is checked, then the login page is pushed with this same
        /// view model.
        /// </summary>
        public void SignUpAccountType()
        {
			if (!ValidateAccountType())
				return;
			
			// The push is not awaited, so the method returns as soon as navigation starts.
			Navigation.PushAsync(new SignUpLogin() { BindingContext = this });
        }
		/// <summary>
		/// Second page handler: checks the login fields and moves on to the profile page.
		/// </summary>
		public void SignUpLogin()
		{
			if (!ValidateAccountLogin())
				return;
			
			Navigation.PushAsync(new SignUpProfile() { BindingContext = this });
		}
		/// <summary>
		/// Third page handler: checks the profile and address fields, which also normalizes Zipcode
		/// and Phone in place, then opens the confirmation page.
		/// </summary>
		public void SignUpProfile()
        {
			if (!ValidateAccountProfile())
				return;

            Navigation.PushAsync(new SignUpConfirm() { BindingContext = this });
        }
		/// <summary>
		/// Turns the zero-based index into the first letter of the RoleType member name; for
		/// example, an index whose enum member is Distributor gives "D". An index with no matching
		/// member makes ToString return digits, so the first digit is returned instead.
		/// </summary>
		string ConvertToApiRole(int selectedRole)
		{
			var roletype = (RoleType)(selectedRole + 1);
			var roleString = roletype.ToString();
			var firstLetter = roleString[0];
			return firstLetter.ToString();
		}

        /// <summary>
        /// Returns false and highlights Name when it is null or empty; otherwise true.
        /// </summary>
        protected bool ValidateAccountType()
        {
            IsNameValid = true;
            if (string.IsNullOrEmpty(Name))
			{
                // The alert is started without awaiting, so the method returns its result while
                // the alert is still on screen; the other validators work the same way.
                Page.DisplayAlert("Invalid Fields", "Please complete all the fields in red to continue.", "Close");

                IsNameValid = false;
                return false;
			}
            return true;
        }
        /// <summary>
        /// Checks the profile fields one at a time in a fixed order and stops at the first failure,
        /// so at most one missing field is flagged per pass. Company, Country, StreetAddress, City,
        /// State, Zipcode and Phone are required for every role, and RepID rules apply only to the
        /// rep role.
        /// </summary>
        protected bool ValidateAccountProfile()
        {

            // Reset all profile flags first so that highlights from an earlier failed pass do not
            // stay on after the user fixes the field.
            IsCompanyValid = true;
            IsOrganizationValid = true;
            IsCountryValid = true;
            IsStreetAddressValid = true;
            IsCityValid = true;
            IsStateValid = true;
            IsZipcodeValid = true;
            IsPhoneValid = true;
            IsRepIDValid = true;
            IsConfirmRepIDValid = true;

            if (string.IsNullOrEmpty(Company))
            {
                IsCompanyValid = false;
                Page.DisplayAlert("Invalid Fields", "Please complete all the fields in red to continue.", "Close");
                return false;
            }
            if (string.IsNullOrEmpty(Country))
            {
                IsCountryValid = false;
                Page.DisplayAlert("Invalid Fields", "Please complete all the fields in red to continue.", "Close");
                return false;
            }
            if (string.IsNullOrEmpty(StreetAddress))
            {
                IsStreetAddressValid = false;
                Page.DisplayAlert("Invalid Fields", "Please complete all the fields in red to continue.", "Close");
                return false;
            }
            if (string.IsNullOrEmpty(City))
            {
                IsCityValid = false;
                Page.DisplayAlert("Invalid Fields", "Please complete all the fields in red to continue.", "Close");
                return false;
            }
            if (string.IsNullOrEmpty(State))
            {
                IsStateValid = false;
                Page.DisplayAlert("Invalid Fields", "Please complete all the fields in red to continue.", "Close");
                return false;
            }
            if (string.IsNullOrEmpty(Zipcode))
            {
                IsZipcodeValid = false;
                Page.DisplayAlert("Invalid Fields", "Please complete all the fields in red to continue.", "Close");
                return false;
            }
            if (string.IsNullOrEmpty(Phone))
            {
                IsPhoneValid = false;
                Page.DisplayAlert("Invalid Fields", "Please complete all the fields in red to continue.", "Close");
                return false;
            }
            // Rep-only branch. It needs RepID and ConfirmRepID to be non-empty, equal, exactly 4
            // characters long and parseable as an int: "0420" passes and "12a4" fails.
            if ((SelectedRoleIndex + 1) == (int)(RoleType.Rep))
            {
                if (string.IsNullOrEmpty(RepID))
                {
                    IsRepIDValid = false;
                    Page.DisplayAlert("Invalid Fields", "Please complete all the fields in red to continue.", "Close");
                    return false;
                }
                else
                {
                    if (string.IsNullOrEmpty(ConfirmRepID))
                    {
                        IsConfirmRepIDValid = false;
                        Page.DisplayAlert("Invalid Fields", "Please complete all the fields in red to continue.", "Close");
                        return false;
                    }
                    // On a mismatch both RepID fields are flagged, because either one may hold the
                    // typo.
                    if (ConfirmRepID != RepID)
                    {
                        IsRepIDValid = false;
                        IsConfirmRepIDValid = false;
                        Page.DisplayAlert("Invalid RepID", "Confirm RepID and RepID must be equal.", "Close");
                        return false;
                    }
                    var islength = RepID.Length == 4;
                    var isinteger = int.TryParse(RepID, out int tmp);
                    if (!islength || !isinteger)
                    {
                        Page.DisplayAlert("Invalid RepID", "RepID is incorrect", "Close");
                        IsRepIDValid = false;
                        return false;
                    }
                }
            }

            // Format checks come after all emptiness checks, so Zipcode and Phone are known to be
            // non-empty when these helpers run.
            if (!ValidateZipcode())
                return false;

            if (!ValifatePhone())
                return false;

            return true;
        }
        /// <summary>
        /// Login-page checks, in order: UserName, Email, ConfirmEmail, equal emails, Password,
        /// length at least 6, ConfirmPassword, equal passwords. The first failure shows an alert,
        /// flags its field(s) and returns false.
        /// </summary>
        protected bool ValidateAccountLogin()
        {
            IsUserNameValid = true;
            IsPasswordValid = true;
            IsConfirmPasswordValid = true;
            IsEmailValid = true;
            IsEmailValid2 = true;

            if (string.IsNullOrEmpty(UserName))
            {
                Page.DisplayAlert("Invalid Fields", "Please complete all the fields in red to continue.", "Close");
                IsUserNameValid = false;
                return false;
            }
            if (string.IsNullOrEmpty(Email))
            {
                Page.DisplayAlert("Invalid Fields", "Please complete all the fields in red to continue.", "Close");
                IsEmailValid = false;
                return false;
            }
            if (string.IsNullOrEmpty(ConfirmEmail))
            {
                Page.DisplayAlert("Invalid Fields", "Please complete all the fields in red to continue.", "Close");
                IsEmailValid2 = false;
                return false;
            }
            if (Email != ConfirmEmail)
            {
                Page.DisplayAlert("Invalid Email", "Confirm Email and Email must be equal.", "Close");
                IsEmailValid = false;
                IsEmailValid2 = false;
                return false;
            }
            if (string.IsNullOrEmpty(Password))
            {
                Page.DisplayAlert("Invalid Fields", "Please complete all the fields in red to continue.", "Close");
                IsPasswordValid = false;
                return false;
            }
            // Only the length is checked: "abcdef" (6 characters) passes and "abcde" fails.
            if (Password.Length < 6)
            {
                Page.DisplayAlert("Invalid Password", "Password must be at least 6 characters long.", "Close");
                IsPasswordValid = false;
                return false;
            }
            if (string.IsNullOrEmpty(ConfirmPassword))
            {
                Page.DisplayAlert("Invalid Fields", "Please complete all the fields in red to continue.", "Close");
                IsConfirmPasswordValid = false;
                return false;
            }
            if (ConfirmPassword != Password)
            {
                Page.DisplayAlert("Invalid Password", "Confirm Password and Password must be equal.", "Close");
                IsPasswordValid = false;
                IsConfirmPasswordValid = false;
                return false;
            }

            return true;
        }
        /// <summary>
        /// Normalizes Phone in place and accepts it only if it is then 10 or 11 characters long and
        /// parses as a number.
        /// </summary>
        protected bool ValifatePhone()
        {
            // Setting the property writes the stripped value back to bound entries: "(555)
            // 123-4567" becomes "5551234567", 10 characters, which passes.
            Phone = Phone.Replace(" ", "").Replace("-", "").Replace("(", "").Replace(")", "");
            var islength = (Phone.Length == 10 || Phone.Length == 11);
            var isinteger = Double.TryParse(Phone, out double tmp);

            if (!islength || !isinteger)
            {
                Page.DisplayAlert("Invalid Phone Number", "Phone number is incorrect", "Close");
                IsPhoneValid = false;
                return false;
            }
            return true;

        }
        /// <summary>
        /// Normalizes Zipcode in place and checks it against a US rule when Country is exactly
        /// "United States"; every other country goes through the six-character branch.
        /// </summary>
        protected bool ValidateZipcode()
        {
            // Spaces, dashes and parentheses are removed first, so "12345-6789" becomes
            // "123456789".
            Zipcode = Zipcode.Replace(" ", "").Replace("-", "").Replace("(", "").Replace(")", "");
            if (Country == "United States")
            {
                // A longer US code is cut to its first five characters and stored back, so
                // "123456789" becomes "12345" and passes; a code shorter than five characters, or
                // one that is not numeric, fails.
                if (Zipcode.Length > 5)
                    Zipcode = Zipcode.Substring(0, 5);
                var islength = Zipcode.Length == 5;
                var isinteger = Int32.TryParse(Zipcode, out int tmp);

                if (!islength || !isinteger)
                {
                    Page.DisplayAlert("Invalid Zipcode", "Invalid US zipcode.", "Close");
                    IsZipcodeValid = false;
                    return false;
                }
            }
            else
            {
                // Uppercasing is stored back, so "k1a 0b1" ends up as "K1A0B1" after the earlier
                // stripping.
                Zipcode = Zipcode.ToUpper();
                var valid = false;
                // In this branch the result depends on two things: the normalized code must be
                // exactly 6 characters, and its first character must not parse as an integer.
                // "K1A0B1" passes and "123456" fails.
                var islength = Zipcode.Length == 6;
                if (islength)
                {
                    var first = Zipcode[0].ToString();
                    var isSecondInteger = int.TryParse(Zipcode.Substring(1, Zipcode.Length - 1), out int tmp);
                    var isfirstNotInteger = !Int32.TryParse(first, out int tmpInt);
                    valid = islength && isfirstNotInteger;
                }
                if (!valid)
                {
                    Page.DisplayAlert("Invalid Zipcode", "Invalid Canadian postal code.", "Close");
                    IsZipcodeValid = false;
                    return false;
                }
            }

            return true;
        }
    }
}
