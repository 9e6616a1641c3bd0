/*
 * Backs the account recovery screens: recovering a username by email, requesting a password reset,
 * and confirming that reset with a code and a new password. Each public action first runs its
 * validator, which clears the Is*Valid flags that mark fields in red, sets them again and shows an
 * alert on the first problem. It then posts an anonymous payload through PostData and navigates
 * only when the response reports success. The reset request pushes ResetPasswordCodePage bound to
 * this same instance, so the Username typed earlier is still present when SetNewPasswordRequest
 * sends it along with the code.
 */
using System;
using CrossReferenceApp.Models;
using CrossReferenceApp.Pages;
using CrossReferenceApp.ViewModels;
using Xamarin.Forms;

namespace CrossReferenceApp.ViewModels
{
    public class RestoreViewModel : BaseViewModel
    {
        private string _username;
        private string _email;
        private string _newpass;
        private string _confpass;
        private string _code;
        /// <summary>
        /// The validity flags start true, so no field is shown as invalid before the user's first
        /// attempt.
        /// </summary>
        private bool _isEmailValid = true;
        private bool _isusernameValid = true;
        private bool _isnewPAssValid = true;
        private bool _ispassConValid = true;
        private bool _iscodeValid = true;

        public string Username
        {
            get { return _username; }
            set
            {
                // Ordinal comparison treats two nulls as equal and a change of case as a change,
                // so a notification fires only on a real edit.
                if (String.Equals(_username, value, StringComparison.Ordinal)) return;
                _username = value;
                RaisePropertyChanged("Username");
            }
        }

        public string Email
        {
            get { return _email; }
            set
            {
                if (String.Equals(_email, value, StringComparison.Ordinal)) return;
                _email = value;
                RaisePropertyChanged("Email");
            }
        }

        public string NewPassword
        {
            get { return _newpass; }
            set
            {
                if (String.Equals(_newpass, value, StringComparison.Ordinal)) return;
                _newpass = value;
                RaisePropertyChanged("NewPassword");
            }
        }

        public string ConfirmPassword
        {
            get { return _confpass; }
            set
            {
                if (String.Equals(_confpass, value, StringComparison.Ordinal)) return;
                _confpass = value;
                RaisePropertyChanged("ConfirmPassword");
            }
        }

        public string Code
        {
            get { return _code; }
            set
            {
                if (String.Equals(_code, value, StringComparison.Ordinal)) return;
                _code = value;
                RaisePropertyChanged("Code");
            }
        }


        public bool IsEmailValid
        {
            get { return _isEmailValid; }
            set
            {
                if (_isEmailValid == value) return;
                _isEmailValid = value;
                RaisePropertyChanged("IsEmailValid");
                this.RaisePropertyChanged(p => p.IsEmailValid);
            }
        }
        public bool IsUsernameValid
        {
            get { return _isusernameValid; }
            set
            {
                if (_isusernameValid == value) return;
                _isusernameValid = value;
                RaisePropertyChanged("IsUsernameValid");
                this.RaisePropertyChanged(p => p.IsUsernameValid);
            }
        }
        public bool IsNewPasswordValid
        {
            get { return _isnewPAssValid; }
            set
            {
                if (_isnewPAssValid == value) return;
                _isnewPAssValid = value;
                RaisePropertyChanged("IsNewPasswordValid");
                this.RaisePropertyChanged(p => p.IsNewPasswordValid);
            }
        }
        public bool IsConfirmPasswordValid
        {
            get { return _ispassConValid; }
            set
            {
                if (_ispassConValid == value) return;
                _ispassConValid = value;
                RaisePropertyChanged("IsConfirmPasswordValid");
                this.RaisePropertyChanged(p => p.IsConfirmPasswordValid);
            }
        }
        public bool IsCodeValid
        {
            get { return _iscodeValid; }
            set
            {
                if (_iscodeValid == value) return;
                _iscodeValid = value;
                RaisePropertyChanged("IsCodeValid");
                this.RaisePropertyChanged(p => p.IsCodeValid);
            }
        }

        public async void ResetUsername()
        {
            // On success the page is popped, returning to the previous screen; on failure the user
            // stays on the form.
            if (!ValidateForgetUsername()) return;
            var result = await PostData<ResponseBase>("", new
            {
                action = "accountForgetUserName",
                token = "API_TOKEN_PLACEHOLDER",
                userEmail = Email,

            });
            if (result.Success)
            {
                await Navigation.PopAsync();
            }
        }

        public async void ResetPasswordRequest()
        {
            // The email checks run as well as the username check, because the request sends both
            // fields.
            if (!ValidateResetPassword()) return;
            var result = await PostData<ResponseBase>("", new
            {
                action = "accountResetPassword",
                token = "API_TOKEN_PLACEHOLDER",
                userEmail = Email,
                username = Username
            });
            if (result.Success)
            {
                await Navigation.PushAsync(new ResetPasswordCodePage { BindingContext = this });
            }
        }

        public async void SetNewPasswordRequest()
        {
            // This sends the same action name as the reset request, but with the code and new
            // password in place of the email. On success it pops back to the root page.
            if (!ValidateCodePage()) return;
            var result = await PostData<ResponseBase>("", new
            {
                action = "accountResetPassword",
                token = "API_TOKEN_PLACEHOLDER",
                confirmCode = Code,
                newPass = NewPassword,
                username = Username
            });
            if (result.Success)
            {
                await Navigation.PopToRootAsync();
            }
        }

        private bool ValidateForgetUsername()
        {
            // Resetting the flag to true first clears a red mark left by an earlier failed attempt
            // before the value is checked again.
            IsEmailValid = true;
            if (string.IsNullOrEmpty(Email))
            {
                IsEmailValid = false;
                Page.DisplayAlert("Invalid Fields", "Please complete all the fields in red to continue.", "Close");
                return false;
            }
            // An empty email is caught above, so IsEmail only ever sees non-empty text.
            if (!IsEmail(Email))
            {
                Page.DisplayAlert("Invalid Email", "Email format is incorrect", "Close");
                IsEmailValid = false;
                return false;
            }
            return true;
        }

        private bool ValidateResetPassword()
        {
            IsUsernameValid = true;
            // Email is checked before username. With both fields empty, only the email is flagged
            // and one alert appears; the username is marked only after the email passes.
            if (!ValidateForgetUsername()) return false;
            if (string.IsNullOrEmpty(Username))
            {
                IsUsernameValid = false;
                Page.DisplayAlert("Invalid Fields", "Please complete all the fields in red to continue.", "Close");
                return false;
            }
            return true;
        }

        private bool ValidateCodePage()
        {
            IsCodeValid = true;
            IsNewPasswordValid = true;
            IsConfirmPasswordValid = true;
            // When all three fields are empty, all three are flagged at once. Otherwise only the
            // first empty one, in the order code, new password, confirm password, is flagged, and
            // the method stops there.
            if (string.IsNullOrEmpty(Code) && string.IsNullOrEmpty(NewPassword) && string.IsNullOrEmpty(ConfirmPassword))
            {
                IsCodeValid = false;
                IsNewPasswordValid = false;
                IsConfirmPasswordValid = false;
                Page.DisplayAlert("Invalid Fields", "Please complete all the fields in red to continue.", "Close");
                return false;
            }
            if (string.IsNullOrEmpty(Code))
            {
                IsCodeValid = false;
                Page.DisplayAlert("Invalid Fields", "Please complete all the fields in red to continue.", "Close");
                return false;
            }
            if (string.IsNullOrEmpty(NewPassword))
            {
                IsNewPasswordValid = false;
                Page.DisplayAlert("Invalid Fields", "Please complete all the fields in red to continue.", "Close");
                return false;
            }
            if (string.IsNullOrEmpty(ConfirmPassword))
            {
                IsConfirmPasswordValid = false;
                Page.DisplayAlert("Invalid Fields", "Please complete all the fields in red to continue.", "Close");
                return false;
            }
            // This is reached only when all three fields are filled. A five-character password
            // such as "abc12" is rejected here, before the match test.
            if (NewPassword.Length < 6)
            {
                Page.DisplayAlert("Invalid Password", "Password must be at least 6 characters long.", "Close");
                IsNewPasswordValid = false;
                return false;
            }
            // The comparison is ordinal, so "Secret1" and "secret1" differ. On a mismatch both
            // password fields are flagged.
            if (ConfirmPassword != NewPassword)
            {
                Page.DisplayAlert("Invalid Password",
                    "Confirm Password and Password must be equal.",
                    "Close");
                IsNewPasswordValid = false;
                IsConfirmPasswordValid = false;
                return false;
            }
            return true;
        }
    }
}
