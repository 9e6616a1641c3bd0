/*
 * Checks that launching the app lands on the main page with all six of its menu buttons.
 */
using Xunit;

namespace CrossReferenceApp.Tests
{
    [Collection("device")]
    public class LaunchTests
    {
        readonly Server server;

        public LaunchTests(Server server)
        {
            this.server = server;
        }

        // The launcher opens SplashActivity, which starts MainActivity, which loads the app's main page.
        [Fact]
        public void LauncherOpensTheMainPage()
        {
            using (var app = new DeviceApp(server))
            {
                Assert.StartsWith("== MainPage", app.Screen);
                // Each button is matched by its quoted label in the screen text.
                foreach (var button in new[] { "CROSS REFERENCE", "CATALOG", "FIND A DISTRIBUTOR", "LOYALTY PROGRAM", "CONTACT US", "WEBSITE" })
                    Assert.Contains("button \"" + button + "\"", app.Screen);
            }
        }
    }
}
