/*
 * Runs the account flows end to end on the device harness against the shared server. Helpers
 * create users through the server's JSON API, check screen fragments and build the command list
 * for logging in. Each test makes its own randomly named user, so tests that share the server do
 * not collide. Most steps follow one pattern: trigger a check, look for the alert and the "!"
 * marking the field in red, answer Close, then correct the field.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.RegularExpressions;
using Xunit;

namespace CrossReferenceApp.Tests
{
    /// <summary>
    /// Tests in one xUnit collection run one after another and share its fixtures, so the device
    /// and server are never used by two tests at once.
    /// </summary>
    [Collection("device")]
    public class SignInJobTests
    {
        /// <summary>
        /// The generic alert shown when a required field is empty.
        /// </summary>
        const string Fields = "Please complete all the fields in red to continue.";
        const string Loyalty = "tap \"LOYALTY PROGRAM\"";
        /// <summary>
        /// The fixture server that every app in these tests talks to.
        /// </summary>
        readonly Server server;

        public SignInJobTests(Server server)
        {
            this.server = server;
        }

        // Setup through the server's API: a user with a unique name (or the one given) and the password "secret1".
        static string NewUser(Server on, string name = null)
        {
            // A name given by the caller is reused as-is, for example to recreate the same user on
            // another server. Otherwise the name is "u" plus the first 12 hex digits of a new
            // GUID.
            name = name ?? "u" + Guid.NewGuid().ToString("N").Substring(0, 12);
            // The server's reply must contain "success". The email address is derived from the
            // name, and the flows below rely on that to receive mail.
            Assert.Contains("success", Post(on, new { action = "createUser", type = "C", name, username = name, email = name + "@example.com", password = "secret1",
                company = "C", address = "1 Main St", city = "Albany", state = "NY", zipcode = "12207", country = "USA" }));
            return name;
        }

        static string Post(Server on, object body)
        {
            // Blocks on the task results so the helpers stay synchronous, like the tests that call
            // them.
            using (var http = new HttpClient())
                return http.PostAsJsonAsync(on.Url + "/Loyalty", body).Result.Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// Checks that each fragment appears somewhere on the current screen.
        /// </summary>
        static void Sees(DeviceApp app, params string[] parts)
        {
            foreach (var part in parts)
                Assert.Contains(part, app.Screen);
        }

        /// <summary>
        /// Returns commands, not actions, so callers can pass them to app.Do together with other
        /// commands.
        /// </summary>
        static string[] LogIn(string user, string password) => new[] { "type Username " + user, "type Password " + password, "tap LOGIN" };

        [Fact]
        public void Login()
        {
            var user = NewUser(server);
            string home;
            using (var app = new DeviceApp(server))
            {
                home = app.Home;
                // My Rewards while logged out leads to the login page. LOGIN with empty fields
                // raises the alert and marks the username field in red.
                app.Do(Loyalty, "tap \"My Rewards\"", "tap LOGIN");
                Assert.StartsWith("== LoginPage", app.Screen);
                Sees(app, $"ALERT \"Invalid Fields\" \"{Fields}\"", "entry [Username] \"\" !");
                // A five-character password is rejected before any request; the entry shows five
                // masked characters.
                app.Do("answer Close", "type Username " + user, "type Password 12345", "tap LOGIN");
                Sees(app, "\"Password must be at least 6 characters long.\"", "entry [Password] \"*****\" !");
                app.Do("answer Close");
                // The password check is case-sensitive: the upper-case version reaches the server
                // and gets its error.
                app.Do(LogIn(user, "SECRET1"));
                Sees(app, "ALERT \"Error\" \"Incorrect user name or password\"");
                app.Do("answer Close", "type Password secret1", "tap LOGIN");
                Assert.StartsWith("== RewardsPage", app.Screen);
                // After a successful login the saved settings must not contain the password.
                Assert.DoesNotContain("secret1", File.ReadAllText(Path.Combine(home, "Documents", "settings.json")));
                app.Do("back");
                // Back on the loyalty page, the Account button is followed by a label starting
                // with a nonzero digit: the unread badge.
                Assert.Matches("button \"Account\"\nlabel \"[1-9]", app.Screen);
            }
            // A new app on the same home directory still has the session, so Account opens
            // directly without a login.
            using (var app = new DeviceApp(server, home))
                Assert.StartsWith("== AccountPage", app.Do(Loyalty, "tap Account"));
        }

        [Fact]
        public void SignUp()
        {
            var taken = NewUser(server);
            var user = "u" + Guid.NewGuid().ToString("N").Substring(0, 12);
            var mail = user + "@example.com";
            using (var app = new DeviceApp(server))
            {
                // Continue on the empty first page flags the name field first.
                app.Do(Loyalty, "tap Account", "tap \"Don't have an account? Sign up\"", "tap Continue");
                Sees(app, $"\"{Fields}\"", "entry [Your name] \"\" !");
                // The confirm address differs only by a leading "x". The mismatch alert appears
                // after both Continue taps.
                app.Do("answer Close", "type \"Your name\" Ann Lee", "type \"Login username\" " + taken, "type \"Your email address\" " + mail,
                    "type \"Confirm email address\" x" + mail, "tap Continue", "tap Continue");
                Sees(app, "\"Confirm Email and Email must be equal.\"");
                // Going back shows the confirm address still marked in red.
                app.Do("answer Close", "back");
                Sees(app, $"entry [Confirm email address] \"x{mail}\" !");
                // Mismatched passwords mark the confirm field; it shows seven masked characters.
                app.Do("type \"Confirm email address\" " + mail, "tap Continue", "type \"Login password\" secret1", "type \"Confirm login password\" secret2", "tap Continue");
                Sees(app, "\"Confirm Password and Password must be equal.\"", "entry [Confirm login password] \"*******\" !");
                // With the United States picked, a four-digit zip is rejected, even though the
                // city belongs to another country.
                app.Do("answer Close", "type \"Confirm login password\" secret1", "tap Continue", "type \"Your Company\" Acme", "pick \"Your Country\" United States",
                    "pick \"Your State\" NY (New York)", "type \"Your Address\" 1 Main St", "type \"Your City\" Toronto", "type \"Your Zipcode\" 1000", "type \"Your Phone\" 555", "tap Continue");
                Sees(app, "\"Invalid US zipcode.\"", "entry [Your Zipcode] \"1000\" !");
                // Changing the country clears the state, and the picker then offers only that
                // country's provinces, so picking the US state throws.
                app.Do("answer Close", "pick \"Your Country\" Canada");
                Sees(app, "picker [Your State] \"\"");
                Assert.Contains("no item", Assert.ThrowsAny<Exception>(() => app.Do("pick \"Your State\" NY (New York)")).Message);
                app.Do("pick \"Your State\" ON (Ontario)", "tap Continue");
                Sees(app, "\"Invalid Canadian postal code.\"");
                // A lower-case postal code with a space is accepted.
                app.Do("answer Close", "type \"Your Zipcode\" k1a 0b1", "tap Continue");
                Sees(app, "\"Phone number is incorrect\"", "entry [Your Phone] \"555\" !");
                // Three digits fail the phone check. The formatted number passes and is later
                // stored as digits only, as the profile shows at the end.
                app.Do("answer Close", "type \"Your Phone\" (416) 555-1234", "tap Continue", "tap \"Sign Up\"");
                Sees(app, "\"Please read and agree to the Agreements.\"");
                app.Do("answer Close", "check \"By signing up an account, I have read and agree to the above Agreements.\"", "tap \"Sign Up\"");
                // The taken username is rejected by the server only at Sign Up, after all the
                // client-side checks have passed.
                Sees(app, "ALERT \"Error\" \"Username already exists\"");
                // Goes back three pages to change the username, then continues forward again to
                // Sign Up.
                app.Do("answer Close", "back", "back", "back", "type \"Login username\" " + user, "tap Continue", "tap Continue", "tap Continue", "tap \"Sign Up\"");
                Sees(app, "ALERT \"Success\" \"Your account has been successfully created.\"");
                // After signing up, the app returns to the main page without a session, so the new
                // account must log in.
                Assert.StartsWith("== MainPage", app.Do("answer OK"));
                app.Do(Loyalty, "tap Account");
                Assert.StartsWith("== AccountPage", app.Do(LogIn(user, "secret1")));
                Assert.Contains("entry [Your Phone] \"4165551234\"", app.Do("item lv Change Profile"));
            }
        }

        [Fact]
        public void ForgottenUserName()
        {
            var user = NewUser(server);
            using (var app = new DeviceApp(server))
            {
                // Asking with an empty email raises the required-fields alert.
                app.Do(Loyalty, "tap Account", "tap \"Forget username? Send to my email\"", "tap \"Email me my username\"");
                Sees(app, $"\"{Fields}\"");
                // An address without a top-level domain fails the format check, and the field is
                // marked in red.
                app.Do("answer Close", "type \"Email associated with the account\" " + user + "@example", "tap \"Email me my username\"");
                Sees(app, "ALERT \"Invalid Email\" \"Email format is incorrect\"", $"entry [Email associated with the account] \"{user}@example\" !");
                app.Do("answer Close", "type \"Email associated with the account\" " + user + "@example.com", "tap \"Email me my username\"");
                // Success shows an alert with an empty title. The server's mail to the address
                // must contain the username.
                Sees(app, "ALERT \"\"");
                Assert.Contains(user, server.MailTo(user + "@example.com"));
                Assert.StartsWith("== LoginPage", app.Do("answer Close"));
            }
        }

        [Fact]
        public void PasswordReset()
        {
            var user = NewUser(server);
            var mail = user + "@example.com";
            using (var app = new DeviceApp(server))
            {
                // A matching username and email move the flow to the code page and send the reset
                // mail.
                app.Do(Loyalty, "tap Account", "tap \"Forget password? Reset password\"", "type \"My Account Username\" " + user, "type \"My Email Address\" " + mail, "tap \"Reset my Password\"");
                Assert.StartsWith("== ResetPasswordCodePage", app.Screen);
                // The reset code is the six digits at the end of the mail the server sent.
                var code = Regex.Match(server.MailTo(mail), @"\d{6}$").Value;
                // Prefixing "x" makes the code wrong, so the server rejects it while the new
                // passwords stay typed.
                app.Do("type \"Enter password reset code\" x" + code, "type \"Enter new password\" newpass1", "type \"Confirm new password\" newpass1", "tap \"Set New Password\"");
                Sees(app, "ALERT \"Error\" \"Invalid reset code\"");
                app.Do("answer Close", "type \"Enter password reset code\" " + code, "tap \"Set New Password\"");
                // A valid code sets the password and returns to the main page; only the new
                // password logs in afterwards.
                Assert.StartsWith("== MainPage", app.Screen);
                app.Do(Loyalty, "tap Account");
                Assert.StartsWith("== AccountPage", app.Do(LogIn(user, "newpass1")));
            }
        }

        [Fact]
        public void Logout()
        {
            var user = NewUser(server);
            using (var app = new DeviceApp(server))
            {
                app.Do(Loyalty, "tap Account");
                app.Do(LogIn(user, "secret1"));
                app.Do("item lv Logout");
                // The confirmation has Yes and No. No keeps the session, so Account still opens
                // the account page.
                Sees(app, "ALERT \"Confirm\" \"Are you sure you want to log out?\" [Yes] [No]");
                Assert.StartsWith("== AccountPage", app.Do("answer No", "back", "tap Account"));
                app.Do("item lv Logout");
                // Yes ends the session, and coming back to Account shows the login page again.
                Assert.StartsWith("== LoginPage", app.Do("answer Yes"));
                Assert.StartsWith("== LoginPage", app.Do("back", "tap Account"));
            }
        }

        // A saved session whose token a new server instance never issued.
        [Fact]
        public void ReLoginOnTokenError()
        {
            var user = NewUser(server);
            string home;
            using (var app = new DeviceApp(server))
            {
                home = app.Home;
                app.Do(Loyalty, "tap Account");
                Assert.StartsWith("== AccountPage", app.Do(LogIn(user, "secret1")));
            }
            // A separate server instance knows the same username but never issued the token saved
            // in the first app's home directory.
            using (var other = new Server())
            {
                NewUser(other, user);
                // Logs in through the API to get a token on the new server, then sends a scan so
                // the user has a known points balance.
                var token = Regex.Match(Post(other, new { action = "login", email = user, password = "secret1" }), "\"Token\":\"(\\w+)\"").Groups[1].Value;
                var points = Regex.Match(Post(other, new { action = "sendScan", token, barcode = "0100000001", contractor_name = "D" }), @"(\d+) points added").Groups[1].Value;
                using (var app = new DeviceApp(other, home))
                {
                    // The saved token fails on the new server, so My Rewards leads to login. The
                    // username is kept and the password is empty.
                    app.Do(Loyalty, "tap \"My Rewards\"");
                    Assert.StartsWith("== LoginPage", app.Screen);
                    Sees(app, $"entry [Username] \"{user}\"", "entry [Password] \"\"");
                    app.Do("type Password secret1", "tap LOGIN");
                    Assert.StartsWith("== RewardsPage", app.Screen);
                    // After logging in again, the rewards page shows the points earned on the new
                    // server.
                    Sees(app, $"button \"You have earned {points} points\"");
                }
            }
        }
    }
}
