/*
 * Drives the loyalty program end to end on the shared server. Each test creates its own user
 * directly on the server and may add scans there. It then launches the app with the device
 * location set, logs in through the loyalty page, and checks screens, opened links and intents.
 * Some tests query the server again after the app closes. Because every test in the collection
 * shares the server, user names are random and each test uses its own reward cards.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using Xunit;

namespace CrossReferenceApp.Tests
{
    // The loyalty jobs as a signed-in contractor drives them on the device. Reward cards 0100000004-0100000012 are
    // this class's (each counts once on the whole server).
    [Collection("device")]
    public class LoyaltyJobTests
    {
        readonly Server server;

        public LoyaltyJobTests(Server server)
        {
            this.server = server;
        }

        JsonElement Post(object request)
        {
            using (var http = new HttpClient())
            {
                // Blocks on the results, and the reply is parsed as JSON, so a non-JSON reply
                // throws here.
                var reply = http.PostAsync(server.Url + "/Loyalty", new StringContent(JsonSerializer.Serialize(request), Encoding.UTF8, "application/json")).Result;
                return JsonDocument.Parse(reply.Content.ReadAsStringAsync().Result).RootElement;
            }
        }

        // Setup straight against the server: a new contractor, and the token of another session of theirs.
        string NewUser(string type = "C")
        {
            // Ten hex characters of a new GUID keep user names and emails apart between tests on
            // the one server.
            var name = "u" + Guid.NewGuid().ToString("N").Substring(0, 10);
            Post(new { action = "createUser", name = "Pat Doe", username = name, email = name + "@mail.example", password = "secret1", company = "Doe Heating",
                address = "1 Main St", city = "New York", state = "NY", zipcode = "10001", country = "USA", type, organization = "Doe Supply" });
            return name;
        }

        /// <summary>
        /// Logs in apart from the app, giving the token of a separate session for calls made
        /// alongside it.
        /// </summary>
        string Token(string user, string password = "secret1") => Post(new { action = "login", email = user, password }).GetProperty("Token").GetString();

        static void Shows(string screen, params string[] parts)
        {
            foreach (var part in parts)
                Assert.Contains(part, screen);
        }

        DeviceApp SignIn(string user, string button, bool contractorsOnly = true)
        {
            var app = new DeviceApp(server, location: "40.7128,-74.0060", contractorsOnly: contractorsOnly);
            // The button tapped on the loyalty page decides which page appears after LOGIN.
            app.Do("tap LOYALTY PROGRAM", "tap " + button, "type Username " + user, "type Password secret1", "tap LOGIN");
            return app;
        }

        [Fact]
        public void LoyaltyPageShowsButtonsFaqAndAccountBadge()
        {
            using (var app = SignIn(NewUser(), "Account"))
            {
                // Going back from the account page lands on the loyalty page; the badge 5 under
                // Account matches the unread counts 2 + 2 + 1 of Promotions, Messages and Monthly
                // Lottery.
                Shows(app.Do("back"), "== LoyaltyPage", "Buy LORBEFEN and get rewards!", "button \"Scan Rewards Card\"", "button \"My Rewards\"",
                    "button \"Account\"\nlabel \"5\"");
                app.Do("tap Learn More...");
                Assert.Contains("https://loyalty.lorbefen.example/", app.OpenedUris);
            }
        }

        [Fact]
        public void ScanSendsACardOnce()
        {
            using (var app = SignIn(NewUser(), "Scan Rewards Card"))
            {
                // A code that isn't a reward card is refused before anything is sent.
                Assert.Contains("Incorrect barcode.", app.Do("scan 12345"));
                Shows(app.Do("scan 0100000004"), "label \"Barcode is successfully scanned.\"", "button btnSend");
                // Choosing the nearest distributor fills the Distributor entry with its name,
                // city, state, zip and formatted phone.
                Shows(app.Do("tap Distributor"), "== DisResultPage", "[0] Hudson Street HVAC Parts");
                Assert.Contains("entry [Distributor] \"Hudson Street HVAC Parts, New York, NY, 10013, (212)555-0187\"", app.Do("item lv 0"));
                // Sending adds the card's points and hides the send button.
                var screen = app.Do("tap btnSend");
                Assert.Contains("label \"45 points added for LF2045\"\nimage success.png", screen);
                Assert.DoesNotContain("btnSend", screen);
                // The same card still scans on the camera, but the server refuses the second send;
                // the next scan then reports it as already scanned.
                Assert.Contains("Barcode is successfully scanned.", app.Do("scan 0100000004"));
                Shows(app.Do("tap btnSend"), "label \"This card has already been scanned\"", "image failed.png");
                Assert.Contains("already been scanned", app.Do("scan 0100000004"));
                Assert.Contains("camera (scanning) (torch)", app.Do("tap btnFlash"));
                Assert.Contains("Barcode is successfully scanned.", app.Do("scan 0100000004"));
                Assert.StartsWith("== LoyaltyPage", app.Do("tap btnBack"));
                // Only the first send counted: 45 points in total.
                Assert.Contains("You have earned 45 points", app.Do("tap My Rewards"));
            }
        }

        [Fact]
        public void RewardsClaimAProduct()
        {
            var user = NewUser();
            // Card 0100000010 is sent on the server before sign-in, giving 80 points.
            Post(new { action = "sendScan", token = Token(user), barcode = "0100000010", contractor_name = "" });
            using (var app = SignIn(user, "My Rewards"))
            {
                Shows(app.Screen, "earned 80 points", "claimed 0 products", "have 80 points available");
                var screen = app.Do("tap btnEarnedPoints");
                Assert.Contains("\"Points History\"", screen);
                // History rows are grouped under a month and year heading.
                Assert.Matches(@"-- \w+ \d{4}\n  \[0\] [\d/]+ - LF6600 Qty:1 Point Earned: 80", screen);
                Shows(app.Do("back", "tap Claim free products"), "[0] LF6600 Sensor (50pts)\n  [1] LF1020 (500pts)", "label txtRecentPurchases");
                // An unknown part name shows the not-found label, and a suggestion fills in the
                // full part number.
                Assert.Contains("lblNotFound", app.Do("type txtProductName XYZ"));
                Assert.Contains("entry txtProductName [LORBEFEN Part Number] \"LF6600\"", app.Do("suggest txtProductName LF6"));
                app.Do("tap view.png#5");
                Assert.Contains("http://loyalty.lorbefen.example/pdf/LF6600.pdf", app.OpenedUris);
                // Adding LF6600 at 50 points per unit gives a one-line cart with a 50-point
                // subtotal and the ship button.
                Assert.Contains("[0] LF6600 | (50 points/unit) | 1\nlabel \"Subtotal: 50 points\"\nbutton \"Ship to me\"", app.Do("tap add_product.png#5"));
                // Two units make 100 points, more than the 80 available, so a warning replaces the
                // ship button; quantity 0 removes the line and the button with it.
                screen = app.Do("pick LF6600 2");
                Assert.Contains("Subtotal: 100 points\"\nlabel \"You don’t have enough points to claim these products.\"", screen);
                Assert.DoesNotContain("Ship to me", screen);
                screen = app.Do("pick LF6600 0");
                Assert.DoesNotContain("LF6600", screen);
                Assert.DoesNotContain("Ship to me", screen);
                Assert.Contains("[0] LF6600 | (50 points/unit) | Qty 1", app.Do("tap Claim free products", "tap add_product.png", "tap Ship to me"));
                app.Do("tap Terms and Conditions");
                Assert.Contains("https://loyalty.lorbefen.example/Library/Terms", app.OpenedUris);
                // Shipping without the terms checkbox raises an alert; once it is checked the
                // claim goes through, leaving 80 − 50 = 30 points and one claimed product.
                Assert.Contains("Please indicate that you have read and agree to the Terms and Conditions.", app.Do("tap Ship me the free products"));
                screen = app.Do("answer Close", "check I agree to the Terms and Conditions.", "tap Ship me the free products");
                Shows(screen, "claimed 1 products", "have 30 points available");
                Assert.EndsWith("list lv\n", screen);
                Assert.Contains("LF6600 Sensor Qty:1 Points Redeemed: 50", app.Do("tap btnClaimedProducts"));
            }
        }

        [Fact]
        public void AccountListsAndSettings()
        {
            var user = NewUser();
            using (var app = SignIn(user, "Account"))
            {
                // A new user starts with unread counts in the three lists; once each list has been
                // opened, the counts are gone.
                Assert.Contains("[0] Promotions | 2\n  [1] Messages | 2\n  [2] Monthly Lottery | 1", app.Screen);
                Assert.Contains("-- May 2025\n  [1] New LF4410", app.Do("item lv Messages"));
                Assert.Contains("\"Monthly Lottery\"", app.Do("back", "item lv Promotions", "back", "item lv Monthly Lottery"));
                Assert.Contains("[0] Promotions\n  [1] Messages\n  [2] Monthly Lottery\n", app.Do("back"));

                // Empty fields block Apply with an alert; with the current password and a matching
                // new address, Apply returns to the account page.
                Assert.Contains("Please complete all the fields in red", app.Do("item lv Change Email", "tap Apply"));
                app.Do("answer Close", "type \"Current Account Password\" secret1", "type \"New Email Address\" n" + user + "@mail.example",
                    "type \"Confirm Email Address\" n" + user + "@mail.example");
                Assert.StartsWith("== AccountPage", app.Do("tap Apply"));

                app.Do("item lv Change Password", "type \"Current Password\" secret1", "type \"New Password\" abc", "type \"Confirm Password\" abc");
                // A three-character password is refused; six is the minimum.
                Assert.Contains("Password must be at least 6 characters long.", app.Do("tap Apply"));
                app.Do("answer Close", "type \"New Password\" secret2", "type \"Confirm Password\" secret2");
                Assert.StartsWith("== AccountPage", app.Do("tap Apply"));

                // The stored state code NY appears in the picker as "NY (New York)".
                Shows(app.Do("item lv Change Profile"), "entry [Your City] \"New York\"", "picker [Your State] \"NY (New York)\"");
                // A two-digit phone is refused, while a formatted number is stored as its digits,
                // 2125550100.
                Assert.Contains("Phone number is incorrect", app.Do("type \"Your Phone\" 12", "tap Save Changes"));
                app.Do("answer Close", "type \"Your Phone\" (212) 555-0100", "type \"Your City\" Brooklyn");
                Assert.StartsWith("== AccountPage", app.Do("tap Save Changes"));
                Shows(app.Do("item lv Change Profile"), "entry [Your City] \"Brooklyn\"", "entry [Your Phone] \"2125550100\"");

                app.Do("back", "item lv Legal Agreements");
                Assert.Contains("https://loyalty.lorbefen.example/Library/Terms", app.OpenedUris);
            }
            // After the app closes, the server accepts the new email and password, and the
            // organization given at creation is still on the profile after the profile save.
            Assert.Equal("success", Post(new { action = "login", email = "n" + user + "@mail.example", password = "secret2" }).GetProperty("Result").GetString());
            Assert.Equal("Doe Supply", Post(new { action = "getProfile", token = Token(user, "secret2") }).GetProperty("Organization").GetString());
        }

        [Fact]
        public void NewItemsComeFromTheServerAfterLoginAndOnResume()
        {
            var user = NewUser();
            using (var app = SignIn(user, "Account"))
            {
                Assert.Contains("Promotions | 2", app.Screen);
                Assert.Contains("label \"5\"", app.Do("back", "back"));
                // Marking promotions viewed from another session drops the badge from 5 to 3 once
                // the app resumes, and the Promotions row loses its count.
                Post(new { action = "viewPromotions", token = Token(user) });
                Assert.Contains("label \"3\"", app.Do("sleep", "resume"));
                Assert.Contains("button \"Account\"\nlabel \"3\"", app.Do("tap LOYALTY PROGRAM"));
                Assert.Contains("[0] Promotions\n  [1] Messages | 2\n  [2] Monthly Lottery | 1", app.Do("tap Account"));
            }
        }

        // With the build's contractor-only switch off, a rep's rewards button opens the rep page and its rows open the
        // rep histories. Card 0O00000001 is this test's.
        [Fact]
        public void RepScreensOpenTheRepHistories()
        {
            // A rep user, with one rep scan sent on the server before sign-in.
            var user = NewUser("R");
            Post(new { action = "sendRepScan", token = Token(user), barcode = "0O00000001", distributor_name = "Hudson Street HVAC Parts", latitude = 40.7, longitude = -74.0 });
            using (var app = SignIn(user, "\"My Rewards\"", contractorsOnly: false))
            {
                Shows(app.Screen, "== RewardsRepPage", "button \"You have 0 visits\"", "button \"You have sold 0 products\"", "button \"You have earned 0 points\"");
                // Each of the three buttons opens its history page, and each page lists the scan
                // sent above.
                Shows(app.Do("tap btnVisit"), "== MessagesPage \"Visit History\"", "Hudson Street HVAC Parts (40.7, -74)");
                Shows(app.Do("back", "tap btnSold"), "== MessagesPage \"History of Sells\"", "LF3300 Qty:1 Hudson Street HVAC Parts");
                Shows(app.Do("back", "tap btnPoints"), "== MessagesPage \"Points History\"", "LF3300 Qty:1 Point Earned: 60");
            }
        }
    }
}
