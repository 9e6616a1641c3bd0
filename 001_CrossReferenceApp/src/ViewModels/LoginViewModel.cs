using System;
using System.Threading.Tasks;
using CrossReferenceApp.Models;
using CrossReferenceApp.Util;
using Newtonsoft.Json;
using Plugin.Settings;
using Xamarin.Forms;

namespace CrossReferenceApp.ViewModels
{
    /// <summary>
    /// View model for the login screen. It prefills the credentials from the user record saved by a
    /// previous login.
    /// </summary>
    public class LoginViewModel : BaseViewModel
    {
        public LoginViewModel()
        {
            // "USER_KEY" holds the serialized UserData. An empty value means logged out, which is
            // what LogOut and SaveUserData(null) write.
            var userStr = CrossSettings.Current.GetValueOrDefault("USER_KEY", string.Empty);
            if (!string.IsNullOrEmpty(userStr))
            {
                var localUser = JsonConvert.DeserializeObject<UserData>(userStr);
                UserName = localUser.UserName;
                Password = localUser.Password;
            }
        }

        private string userName;

        public string UserName
        {
            get
            {
                return userName;
            }
            set
            {
                // The comparison is ordinal, so a change of letter case counts as a new user name.
                if (string.Equals(userName, value, StringComparison.Ordinal))
                    return;
                userName = value;
                RaisePropertyChanged(() => UserName);
            }
        }

        private string password;

        public string Password
        {
            get
            {
                return password;
            }
            set
            {
                if (string.Equals(password, value, StringComparison.Ordinal))
                    return;
                password = value;
                RaisePropertyChanged(() => Password);
            }
        }

        private bool _userNameValid = true;

        public bool IsUserNameValid
        {
            get { return _userNameValid; }
            set
            {
                if (_userNameValid == value)
                {
                    return;
                }

                _userNameValid = value;
				RaisePropertyChanged(() => IsUserNameValid);
                RaisePropertyChanged(() => IsUserNameValid);
            }
        }

        private bool _ispassValid = true;

        public bool IsPasswordValid
        {
            get { return _ispassValid; }
            set
            {
                if (_ispassValid == value)
                {
                    return;
                }

                _ispassValid = value;
				RaisePropertyChanged(() => IsPasswordValid);
                RaisePropertyChanged(() => IsPasswordValid);
            }
        }

        public async Task<bool> Login()
        {
            if (!ValidateData())
                return false;
            var loginResponse = await PostData<UserData>(string.Empty, new { action = "login", email = UserName, password = Password }, true, true, true, false);
            if (loginResponse.Success)
            {
                VMLocator.CurrentUser = loginResponse;
                VMLocator.CurrentToken = loginResponse.Token;
                // The typed password is copied onto the response before saving, so the stored
                // record can prefill the constructor next time.
                loginResponse.Password = Password;
                // Saved before Role is assigned below, so the stored JSON carries Role as the
                // server returned it, not the mapped value.
                SaveUserData(loginResponse);
                if (Constants.FIXED_TO_CONTRACTOR_TYPE)
                {
                    loginResponse.Role = RoleType.Contractor;
                }
                else
                {
                    // UserType is compared in lower case. A null or unrecognised value maps to
                    // Contractor.
                    var userType = loginResponse.UserType != null ? loginResponse.UserType.ToLower() : string.Empty;
                    if (userType == "rep")
                    {
                        loginResponse.Role = RoleType.Rep;
                    }
                    else if (userType == "distributor")
                        loginResponse.Role = RoleType.Distributor;
                    else
                        loginResponse.Role = RoleType.Contractor;
                }
                return true;
            }
            else
            {
                // When the server supplied a Message, no alert is shown here.
                if (string.IsNullOrEmpty(loginResponse.Message))
                {
                    await Page.DisplayAlert("Error", "Incorrect user name or password", "Close");
                }
            }
            return false;
        }

        private bool ValidateData()
        {
            // Both flags are reset first, so fields marked red by an earlier attempt clear before
            // rechecking.
            IsUserNameValid = true;
            IsPasswordValid = true;
            if (string.IsNullOrEmpty(UserName) && string.IsNullOrEmpty(Password))
            {
                IsUserNameValid = false;
                IsPasswordValid = false;
                // The alert is not awaited, so validation returns false at once.
                Page.DisplayAlert("Invalid Fields", "Please complete all the fields in red to continue.", "Close");
                return false;
            }
            if (string.IsNullOrEmpty(UserName))
            {
                Page.DisplayAlert("Invalid Fields", "Please complete all the fields in red to continue.", "Close");
                IsUserNameValid = false;
                return false;
            }
            if (string.IsNullOrEmpty(Password))
            {
                Page.DisplayAlert("Invalid Fields", "Please complete all the fields in red to continue.", "Close");
                IsPasswordValid = false;
                return false;
            }
            // The length rule is checked only after both fields are known to be non-empty.
            if (Password.Length < 6)
            {
                Page.DisplayAlert("Invalid Fields", "Password must be at least 6 characters long.", "Close");
                IsPasswordValid = false;
                return false;
            }
            return true;
        }

        public static void SaveUserData(UserData data)
        {
            if (data != null)
            {
                var userStr = JsonConvert.SerializeObject(data);
                CrossSettings.Current.AddOrUpdateValue("USER_KEY", userStr);
                // HasAccount is only ever set to true. LogOut and SaveUserData(null) leave it in
                // place.
                CrossSettings.Current.AddOrUpdateValue("HasAccount", true);
            }
            else
                CrossSettings.Current.AddOrUpdateValue("USER_KEY", string.Empty);
        }

        /// <summary>
        /// Reflects only the stored record, not VMLocator.CurrentUser.
        /// </summary>
        public static bool LogedIn
        {
            get
            {
                var info = CrossSettings.Current.GetValueOrDefault("USER_KEY", string.Empty);
                return !string.IsNullOrEmpty(info);
            }
        }

        public static bool HasAccount
        {
            get
            {
                return CrossSettings.Current.GetValueOrDefault("HasAccount", false);
            }
        }

        public static void LogOut()
        {
            CrossSettings.Current.AddOrUpdateValue("USER_KEY", string.Empty);
            VMLocator.CurrentUser = null;
        }
    }
}
