/*
 * Backs a screen for changing the current user's password or email. The text fields and per-field
 * validity flags are bound properties, and each setter raises a change notification only when the
 * value actually differs. SaveNewPassword and SaveNewEmail each run their own validator before
 * anything is posted. The validator resets its flags, marks the failing fields false and shows an
 * alert. Only when validation passes does the method post a request carrying the current user's
 * token and user name, and only a successful response pops the page.
 */
using System;
using CrossReferenceApp.Models;
using CrossReferenceApp.ViewModels;
using Xamarin.Forms;

namespace CrossReferenceApp.ViewModels
{
	public class ChangeEmailPasswordViewModel : BaseViewModel
	{
		String _newEmail;
		public String NewEmail{
			set{
				if (String.Equals (_newEmail, value, StringComparison.Ordinal))
					return;
				_newEmail = value;
				RaisePropertyChanged ();
			}
			get{ return _newEmail; }
		}
		String _confirmEmail;
		public String ConfirmEmail {
			set {
				if (String.Equals (_confirmEmail, value, StringComparison.Ordinal))
					return;
				_confirmEmail = value;
				RaisePropertyChanged ();
			}
			get { return _confirmEmail; }
		}

		String _password;
		public String Password {
			set {
				if (String.Equals (_password, value, StringComparison.Ordinal))
					return;
				_password = value;
				RaisePropertyChanged ();
			}
			get { return _password; }
		}
		String _newPassword;
		public String NewPassword {
			set {
				if (String.Equals (_newPassword, value, StringComparison.Ordinal))
					return;
				_newPassword = value;
				RaisePropertyChanged ();
			}
			get { return _newPassword; }
		}
		String _confirmPassword;
		public String ConfirmPassword {
			set {
				if (String.Equals (_confirmPassword, value, StringComparison.Ordinal))
					return;
				_confirmPassword = value;
				RaisePropertyChanged ();
			}
			get { return _confirmPassword; }
		}

		/// <summary>
		/// Validity flags start true so that no field appears marked before the first save attempt.
		/// </summary>
		private bool _ispassValid = true;
		public bool IsPasswordValid
		{
			set{
				if (_ispassValid == value)
					return;
				_ispassValid = value;
				RaisePropertyChanged ();
				this.RaisePropertyChanged (p => p.IsPasswordValid);
			}
			get{ return _ispassValid; }
		}
		private bool _isnewPAssValid = true;
		public bool IsNewPasswordValid
		{
			set{
				if (_isnewPAssValid == value)
					return;
				_isnewPAssValid = value;
				RaisePropertyChanged ();
				this.RaisePropertyChanged (p => p.IsNewPasswordValid);
			}
			get{ return _isnewPAssValid; }
		}
		private bool _ispassConValid = true;
		public bool IsConfirmPasswordValid 
		{
			set{ 
				if (_ispassConValid == value)
					return;
				_ispassConValid = value;
				RaisePropertyChanged ();
				this.RaisePropertyChanged (p => p.IsConfirmPasswordValid);
			}
			get{ return _ispassConValid; }
		}
		private bool _isNewEMail = true;
		public bool IsNewEmailValid
		{
			set{ 
				if (_isNewEMail == value)
					return;
				_isNewEMail = value;
				RaisePropertyChanged ();
				this.RaisePropertyChanged (p => p.IsNewEmailValid);
			}
			get{ return _isNewEMail; }
		}
		private bool _isConfirmEmailValid = true;
		public bool IsConfirmEmailValid
		{
			set{ 
				if (_isConfirmEmailValid == value)
					return;
				_isConfirmEmailValid = value;
				RaisePropertyChanged ();
				this.RaisePropertyChanged (p => p.IsConfirmEmailValid);
			}
			get{ return _isConfirmEmailValid; }
		}

		/// <summary>
		/// If validation fails, the method returns without posting, because the validator has
		/// already shown its alert. The request sends both the current Password and NewPassword,
		/// while ConfirmPassword is only compared locally.
		/// </summary>
		public async void SaveNewPassword ()
		{
			if (!ValidatePasswordData ())
				return;
			var result = await PostData<ResponseBase> ("", new { action = "accountChangePassword", token = VMLocator.CurrentUser.Token, userName = VMLocator.CurrentUser.UserName, newPassword = NewPassword, password = Password }, true, true, true, false);
			if (result.Success) {
				await Navigation.PopAsync ();
			}
		}

		/// <summary>
		/// Only NewEmail is sent with the token and user name. ConfirmEmail and Password take part
		/// in local validation only.
		/// </summary>
		public async void SaveNewEmail ()
		{
			if (!ValidateEmailData ())
				return;
			var result = await PostData<ResponseBase> ("", new { action = "accountChangeEmail", token = VMLocator.CurrentUser.Token, userName = VMLocator.CurrentUser.UserName, newEmail = NewEmail }, true, true, true, false);
			if (result.Success) {
				await Navigation.PopAsync ();
			}
		}
		/// <summary>
		/// All flags are reset first so marks from an earlier attempt disappear. Checks stop at the
		/// first failure, so only one alert shows. Password is marked when it is empty.
		/// </summary>
		private bool ValidatePasswordData()
		{
			IsPasswordValid = true;
			IsNewPasswordValid = true;
			IsConfirmPasswordValid = true;
			// When all three fields are empty, every one of them is marked at once, so a blank
			// form highlights all fields instead of only the first.
			var isAllNull = string.IsNullOrEmpty (Password) && string.IsNullOrEmpty (NewPassword) && string.IsNullOrEmpty (ConfirmPassword);
			if (isAllNull) 
			{
				IsPasswordValid = false;
				IsNewPasswordValid = false;
				IsConfirmPasswordValid = false;
				Page.DisplayAlert ("Invalid Fields", "Please complete all the fields in red to continue.", "Close");
				return false;
			}
			if (string.IsNullOrEmpty (Password)) {
				Page.DisplayAlert ("Invalid Fields", "Please complete all the fields in red to continue.", "Close");
				IsPasswordValid = false;
				return false;
			}
			if (string.IsNullOrEmpty (NewPassword)) {
				Page.DisplayAlert ("Invalid Fields", "Please complete all the fields in red to continue.", "Close");
				IsNewPasswordValid = false;
				return false;
			}
			// This runs after the empty check, so a blank value gets the complete-the-fields alert
			// instead of this one. For example, "abc12" (5 characters) fails and "abc123" passes.
			if (NewPassword.Length < 6) {
				Page.DisplayAlert ("Invalid Password", "Password must be at least 6 characters long.", "Close");
				IsNewPasswordValid = false;
				return false;
			}

			if (string.IsNullOrEmpty (ConfirmPassword)) {
				Page.DisplayAlert ("Invalid Fields", "Please complete all the fields in red to continue.", "Close");
				IsConfirmPasswordValid = false;
				return false;
			}
			// Either field could be the mistyped one, so both are marked when the two values
			// differ under ordinal comparison.
			if (ConfirmPassword != NewPassword) {
				Page.DisplayAlert ("Invalid Password", "Confirm Password and Password must be equal.", "Close");
				IsNewPasswordValid = false;
				IsConfirmPasswordValid = false;
				return false;
			}
			return true;
		}
		/// <summary>
		/// Works like ValidatePasswordData, except that Password is marked only in the case where
		/// all three inputs are empty. After that case, only the email fields are checked.
		/// </summary>
		private bool ValidateEmailData()
		{
			IsPasswordValid = true;
			IsNewEmailValid = true;
			IsConfirmEmailValid = true;

			var isAllNull = string.IsNullOrEmpty (NewEmail) && string.IsNullOrEmpty (ConfirmEmail) && string.IsNullOrEmpty (Password);
			if (isAllNull) {
				IsPasswordValid = false;
				IsNewEmailValid = false;
				IsConfirmEmailValid = false;
				Page.DisplayAlert ("Invalid Fields", "Please complete all the fields in red to continue.", "Close");
				return false;
			}
			if (string.IsNullOrEmpty (NewEmail)) {
				Page.DisplayAlert ("Invalid Fields", "Please complete all the fields in red to continue.", "Close");
				IsNewEmailValid = false;
				return false;
			} 
			if (string.IsNullOrEmpty (ConfirmEmail)) {
				Page.DisplayAlert ("Invalid Fields", "Please complete all the fields in red to continue.", "Close");
				IsConfirmEmailValid = false;
				return false;
			}
			// Equality is checked before format, so entries that differ get the mismatch alert
			// even if they are also malformed. At this point NewEmail equals ConfirmEmail, so
			// IsEmail needs to check only one of them.
			if (NewEmail != ConfirmEmail) {
				Page.DisplayAlert ("Invalid Email", "Confirm Email and New Email must be equal.", "Close");
				IsConfirmEmailValid = false;
				IsNewEmailValid = false;
				return false;
			}
			if(!IsEmail(NewEmail))
			{
				Page.DisplayAlert("Invalid Email", "Email format is incorrect", "Close");
				IsNewEmailValid = false;
				return false;
			}
			return true;
		}
	}
}
