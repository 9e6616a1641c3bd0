/*
 * Tests the sign-in view models in process, without the device harness. Each failing check returns
 * false, marks the field as invalid through a flag, and raises an alert that AppHost.TakeAlert
 * reads back. The SignUp subclass gives the tests direct calls into the registration page checks.
 * Tests that reach the network point the static base URL at a local AppHost.Server and restore it
 * in finally.
 */
using System.Linq;
using System.Threading.Tasks;
using CrossReferenceApp.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace CrossReferenceApp.Tests
{
    // What the sign-in pages accept, which field they mark and what they tell the user.
    public class SignInRulesTests
    {
        const string Required = "Please complete all the fields in red to continue.";

        // The sign-up pages' own checks, as each page's button runs them.
        class SignUp : RegistrationViewModel
        {
            /// <summary>
            /// Thin wrappers so the tests can call the registration checks directly, without
            /// pressing the page buttons.
            /// </summary>
            public bool LoginPage() => ValidateAccountLogin();
            public bool ProfilePage() => ValidateAccountProfile();
        }

        [Fact]
        public void EmailMustBeWellFormed()
        {
            // A plus sign and upper-case letters are accepted. A double dot, a missing top-level
            // domain, a missing "@" and an empty string are rejected.
            Assert.True(BaseViewModel.IsEmail("jo.smith@mail.example.com"));
            Assert.True(BaseViewModel.IsEmail("JO+news@Example.CA"));
            Assert.False(BaseViewModel.IsEmail("jo..smith@example.com"));
            Assert.False(BaseViewModel.IsEmail("jo@example"));
            Assert.False(BaseViewModel.IsEmail("jo.example.com"));
            Assert.False(BaseViewModel.IsEmail(""));
        }

        // Only a failed reply whose message speaks of a token or login asks for a new sign-in.
        [Fact]
        public async Task TokenOrLoginInAServerMessageMeansSignInAgain()
        {
            var vm = new BaseViewModel { Navigation = AppHost.Nav() };
            // The match ignores case ("TOKEN", "Login"). Text with neither word is not a token
            // error, and null returns false.
            Assert.True(vm.HasTokenError("Invalid or expired TOKEN"));
            Assert.True(vm.HasTokenError("Please Login again"));
            Assert.False(vm.HasTokenError("Incorrect user name or password"));
            Assert.False(vm.HasTokenError(null));

            await AppHost.Start();
            var api = Constants.BaseApiUrl;
            // The reply is a success whose text contains "login". The message is shown as a plain
            // alert, and no modal login page is pushed.
            using (var server = new AppHost.Server((path, body) => "{\"Result\":\"success\",\"Message\":\"Thanks for your login today: 5 points added\"}"))
                try
                {
                    Constants.BaseApiUrl = server.Url + "Loyalty";
                    await AppHost.Settle(async () => await vm.PostData<Models.ResponseBase>("", new { action = "sendScan" }));
                    Assert.Equal("Thanks for your login today: 5 points added", AppHost.TakeAlert());
                    Assert.Empty(vm.Navigation.ModalStack);
                }
                finally
                {
                    Constants.BaseApiUrl = api;
                }
        }

        [Fact]
        public void SignUpLoginPageChecksNamesEmailsAndPasswords()
        {
            // Only the username is missing, so only its flag is false and the generic alert is
            // raised.
            var vm = new SignUp { Navigation = AppHost.Nav(), Email = "jo@example.com", ConfirmEmail = "jo@example.com", Password = "secret1", ConfirmPassword = "secret1" };
            Assert.False(vm.LoginPage());
            Assert.False(vm.IsUserNameValid);
            Assert.Equal(Required, AppHost.TakeAlert());

            vm.UserName = "jo";
            // Mismatched email addresses flag both email fields, not just the confirm field.
            vm.ConfirmEmail = "jo@example.org";
            Assert.False(vm.LoginPage());
            Assert.True(vm.IsUserNameValid);
            Assert.False(vm.IsEmailValid || vm.IsEmailValid2);
            Assert.Equal("Confirm Email and Email must be equal.", AppHost.TakeAlert());

            vm.ConfirmEmail = vm.Email;
            // Both passwords are "short" and equal, yet they fail the length check before any
            // equality check.
            vm.Password = vm.ConfirmPassword = "short";
            Assert.False(vm.LoginPage());
            Assert.False(vm.IsPasswordValid);
            Assert.Equal("Password must be at least 6 characters long.", AppHost.TakeAlert());

            vm.Password = "secret1";
            // The equality check is case-sensitive, and a mismatch flags both password fields.
            vm.ConfirmPassword = "Secret1";
            Assert.False(vm.LoginPage());
            Assert.False(vm.IsPasswordValid || vm.IsConfirmPasswordValid);
            Assert.Equal("Confirm Password and Password must be equal.", AppHost.TakeAlert());

            vm.ConfirmPassword = "secret1";
            Assert.True(vm.LoginPage());
            Assert.True(vm.IsEmailValid && vm.IsEmailValid2 && vm.IsPasswordValid && vm.IsConfirmPasswordValid);
        }

        [Fact]
        public void SignUpProfilePageNormalisesZipAndPhone()
        {
            // Every field but the company is filled in, so only the company is flagged.
            var vm = new SignUp { Navigation = AppHost.Nav(), Country = "United States", StreetAddress = "1 Main St", City = "Albany", State = "NY (New York)", Zipcode = "12345-6789", Phone = "(555) 123-4567" };
            Assert.False(vm.ProfilePage());
            Assert.False(vm.IsCompanyValid);
            Assert.Equal(Required, AppHost.TakeAlert());

            vm.Company = "Jo's HVAC";
            // A valid page is also normalised: "12345-6789" becomes "12345", and the phone keeps
            // only its ten digits.
            Assert.True(vm.ProfilePage());
            Assert.True(vm.IsCompanyValid);
            Assert.Equal("12345", vm.Zipcode);
            Assert.Equal("5551234567", vm.Phone);

            // Four digits fail the US zip check.
            vm.Zipcode = "1234";
            Assert.False(vm.ProfilePage());
            Assert.False(vm.IsZipcodeValid);
            Assert.Equal("Invalid US zipcode.", AppHost.TakeAlert());

            vm.Country = "Canada";
            vm.State = "ON (Ontario)";
            // Six digits fail the Canadian check. "k1a 0b1" passes and is stored upper-case
            // without the space.
            vm.Zipcode = "123456";
            Assert.False(vm.ProfilePage());
            Assert.Equal("Invalid Canadian postal code.", AppHost.TakeAlert());
            vm.Zipcode = "k1a 0b1";
            Assert.True(vm.ProfilePage());
            Assert.Equal("K1A0B1", vm.Zipcode);

            // Seven digits fail the phone check.
            vm.Phone = "555-1234";
            Assert.False(vm.ProfilePage());
            Assert.False(vm.IsPhoneValid);
            Assert.Equal("Phone number is incorrect", AppHost.TakeAlert());
        }

        [Fact]
        public async Task RestorePagesCheckEmailUserNameAndCode()
        {
            var vm = new RestoreViewModel { Navigation = AppHost.Nav() };
            // An empty email fails the username request; a value with no top-level domain gets the
            // format message instead.
            vm.ResetUsername();
            Assert.False(vm.IsEmailValid);
            Assert.Equal(Required, AppHost.TakeAlert());
            vm.Email = "jo@example";
            vm.ResetUsername();
            Assert.Equal("Email format is incorrect", AppHost.TakeAlert());

            vm.Email = "jo@example.com";
            // The password request also needs the username, so a valid email alone still leaves
            // the username flag false.
            vm.ResetPasswordRequest();
            Assert.True(vm.IsEmailValid);
            Assert.False(vm.IsUsernameValid);

            // With code and both passwords empty, all three are flagged.
            vm.SetNewPasswordRequest();
            Assert.False(vm.IsCodeValid || vm.IsNewPasswordValid || vm.IsConfirmPasswordValid);
            vm.Code = "4711";
            vm.NewPassword = vm.ConfirmPassword = "short";
            // A four-digit code passes the code check. The equal short passwords fail only on
            // length, so the confirm flag stays true.
            vm.SetNewPasswordRequest();
            Assert.True(vm.IsCodeValid && vm.IsConfirmPasswordValid);
            Assert.Equal("Password must be at least 6 characters long.", AppHost.TakeAlert());
            vm.NewPassword = "secret1";
            vm.ConfirmPassword = "Secret1";
            // Mismatched case fails equality and flags both new-password fields.
            vm.SetNewPasswordRequest();
            Assert.False(vm.IsNewPasswordValid || vm.IsConfirmPasswordValid);
            Assert.Equal("Confirm Password and Password must be equal.", AppHost.TakeAlert());

            await AppHost.Start();
            var api = Constants.BaseApiUrl;
            // Every request gets a bare success reply.
            using (var server = new AppHost.Server((path, body) => "{\"Result\":\"success\"}"))
                try
                {
                    Constants.BaseApiUrl = server.Url + "Loyalty";
                    await vm.Navigation.PushAsync(new ContentPage());
                    // A successful request sends the email under "userEmail" and pops the page
                    // that was pushed, leaving one page.
                    await AppHost.Settle(vm.ResetUsername);
                    Assert.Contains("\"userEmail\":\"jo@example.com\"", server.Bodies.Single());
                    Assert.Single(vm.Navigation.NavigationStack);
                }
                finally
                {
                    Constants.BaseApiUrl = api;
                }
        }
    }
}
