/*
 * Runs the main page's features end to end through a DeviceApp harness. The harness takes text
 * commands (tap, type, suggest, back, answer, item) and returns the rendered screen as text, and
 * it records alerts, opened URIs and dial or email intents. The Server fixture is shared by the
 * "device" collection. Passing null instead of a server starts the app offline, so only its seeded
 * or embedded data is available. A home directory kept from one DeviceApp can be given to the next
 * one to check what survives a restart.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using Xunit;

namespace CrossReferenceApp.Tests
{
    // The main page's jobs as a user runs them on the device against the test run's server.
    [Collection("device")]
    public class MainPageJobTests
    {
        /// <summary>
        /// A fixed latitude,longitude pair handed to the app as the device location, so the
        /// distributor search has a stable result.
        /// </summary>
        const string Here = "40.7128,-74.0060";
        readonly Server server;

        /// <summary>
        /// xUnit injects the shared server fixture for the collection.
        /// </summary>
        public MainPageJobTests(Server server)
        {
            this.server = server;
        }

        // Server down: the seeded data, silently. Next start with the server up: its higher revisions replace the data.
        [Fact]
        public void StartUpUpdatesTheDataFromTheServer()
        {
            string home;
            // The first start has no server: the contact page shows the seeded revision suffix,
            // the nearby search finds no distributor, and an unknown part shows the not-found
            // label. The home directory is kept for the second start.
            using (var app = new DeviceApp(null, location: Here))
            {
                home = app.Home;
                Assert.Empty(app.Alerts);
                Assert.Contains("-R1D1P1C1\"", app.Do("tap \"CONTACT US\""));
                Assert.DoesNotContain("Harborview", app.Do("back", "tap \"FIND A DISTRIBUTOR\"", "tap \"Use My Location\""));
                Assert.Contains("lblNotFound", app.Do("back", "back", "tap \"CROSS REFERENCE\"", "type \"Enter OEM Part Number\" GH-4"));
            }
            // The same home directory with the server up: the higher revision suffix and the new
            // distributor show that the downloaded data replaced the seeded data.
            using (var app = new DeviceApp(server, home: home, location: Here))
            {
                Assert.Contains("-R2D2P5C2\"", app.Do("tap \"CONTACT US\""));
                Assert.Contains("Harborview Controls Depot\\nHempstead, NY 11550", app.Do("back", "tap \"FIND A DISTRIBUTOR\"", "tap \"Use My Location\""));
                // "suggest" types a prefix and then picks the matching suggestion, so the entry
                // ends up holding the full part number.
                var screen = app.Do("back", "back", "tap \"CROSS REFERENCE\"", "suggest \"Enter OEM Part Number\" GH-41");
                Assert.Contains("[Enter OEM Part Number] \"GH-410\"", screen);
                Assert.DoesNotContain("lblNotFound", screen);
            }
        }

        [Fact]
        public void CrossReferenceLookUpFindsBothKindsOfPartsAndSuggestsForUnknownOnes()
        {
            using (var app = new DeviceApp(server))
            {
                // Searching with both fields empty raises the error alert, which "answer Close"
                // dismisses.
                app.Do("tap \"CROSS REFERENCE\"", "tap SEARCH", "answer Close");
                Assert.Equal("ALERT \"Error\" \"Please complete one of the fields in order to search Cross Reference data.\" [Close]", app.Alerts.Single());
                // The not-found label appears only when no part starts with the typed prefix.
                Assert.DoesNotContain("lblNotFound", app.Do("type \"Enter OEM Part Number\" BV-"));
                Assert.Contains("lblNotFound", app.Do("type \"Enter OEM Part Number\" BX-"));
                Assert.StartsWith("== CROemResultPage", app.Do("suggest \"Enter OEM Part Number\" BV-3110", "tap SEARCH"));
                // Tapping a result line opens that part's PDF in the browser instead of an in-app
                // page.
                app.Do("tap LF1020");
                Assert.Equal("http://loyalty.lorbefen.example/pdf/LF1020.pdf", app.OpenedUris.Single());
                var screen = app.Do("back", "suggest \"Enter LORBEFEN Part Number\" LF204", "complete \"Enter LORBEFEN Part Number\"");
                Assert.StartsWith("== CRAcmeResultPage", screen);
                Assert.Contains("Corwick: | CW-88A,CW-88B,CW-90", screen);
                // An unknown number leads to the no-result page, which lists nearby part numbers;
                // its call button produces a single dial intent.
                screen = app.Do("back", "type \"Enter OEM Part Number\" CW-99", "tap SEARCH", "tap \"CALL TECH SUPPORT\"");
                Assert.StartsWith("== CRNoResultPage", screen);
                Assert.Contains("[0] CW-90", screen);
                Assert.Equal("DIAL tel:1-800-555-0100", app.Intents.Single());
                // Tapping a listed suggestion runs the lookup for it and opens the OEM result
                // page.
                screen = app.Do("item lv CW-90");
                Assert.StartsWith("== CROemResultPage", screen);
                Assert.Contains("Corwick\\nCW-88A,CW-88B,CW-90", screen);
            }
        }

        // The embedded catalog while nothing was downloaded, the server's after the update.
        [Fact]
        public void CatalogShowsTheSavedPdf()
        {
            // The two expected files: the catalog built into the app, and the one the server
            // serves for download.
            var embedded = File.ReadAllBytes(Path.Combine(Server.Repo, "001_CrossReferenceApp", "src", "Catalog.pdf"));
            var downloaded = new HttpClient().GetByteArrayAsync(server.Url + "/pdf/catalog.pdf").Result;
            // Runs once offline and once with the server. Each run must save the catalog under
            // Documents and show it in the bundled PDF.js viewer, and the saved bytes must match
            // that run's source.
            foreach (var (up, pdf) in new[] { (false, embedded), (true, downloaded) })
                using (var app = new DeviceApp(up ? server : null))
                {
                    var file = Path.Combine(app.Home, "Documents", "LORBEFEN_Catalog.pdf");
                    var screen = app.Do("tap CATALOG");
                    Assert.StartsWith("== PdfViewerPage \"Catalog\"", screen);
                    Assert.Contains("web file:///android_asset/pdfjs/web/viewer.html?file=" + Uri.EscapeDataString(file) + " \"PDF.js viewer\"", screen);
                    Assert.Equal(pdf, File.ReadAllBytes(file));
                }
        }

        [Fact]
        public void WebsiteAndAgreementOpenInTheBrowser()
        {
            using (var app = new DeviceApp(server))
            {
                // Each tap opens exactly one URI, in tap order.
                app.Do("tap WEBSITE", "tap \"End User’s License Agreement.\"");
                Assert.Equal(new[] { "http://www.lorbefen.example/", "https://loyalty.lorbefen.example/Library/EULA" }, app.OpenedUris);
            }
        }

        [Fact]
        public void ContactUsShowsTheCompanyAndTheDataRevisions()
        {
            using (var app = new DeviceApp(server))
            {
                // The contact page shows the company details and an app version ending in the
                // current data revision suffix.
                var screen = app.Do("tap \"CONTACT US\"");
                Assert.Contains("lblAddress \"Northwind Controls Corp\\n100 Example Street", screen);
                Assert.Contains("lblTechPhone \"1-800-555-0100\"", screen);
                Assert.Contains("lblEmail \"info@northwindcontrols.example\"", screen);
                Assert.Contains("lblAppVersion \"App Version: 1.0.8LocalPdfVersion-R2D2P5C2\"", screen);
                app.Do("tap \"Call Tech Support\"", "tap \"Email Customer Service\"", "tap facebook.png", "tap twit.png", "tap in.png");
                Assert.Equal(new[] { "DIAL tel:1-800-555-0100", "EMAIL to=info@northwindcontrols.example subject=" }, app.Intents);
                Assert.Equal(new[] { "facebook.com", "twitter.com", "linkedin.com" }, app.OpenedUris.Select(u => new Uri(u).Host.Replace("www.", "")));
            }
        }
    }
}
