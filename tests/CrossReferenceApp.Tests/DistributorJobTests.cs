/*
 * Drives the distributor finder on a launched app with the device location set: a zip search lists
 * distributors nearest first, the first row opens its detail, and CALL sends a dial intent.
 */
using Xunit;

namespace CrossReferenceApp.Tests
{
    [Collection("device")]
    public class DistributorJobTests
    {
        readonly Server server;

        public DistributorJobTests(Server server)
        {
            this.server = server;
        }

        // A zip code is geocoded on the server, the nearest distributor heads the list, its row opens the detail and CALL dials it.
        [Fact]
        public void ZipSearchOpensTheNearestDistributorAndCallsIt()
        {
            using (var app = new DeviceApp(server, location: "40.7128,-74.0060"))
            {
                app.Do("tap \"FIND A DISTRIBUTOR\"", "type \"US zip code or Canadian postal code\" 10001", "tap \"Search by zip code\"");
                Assert.StartsWith("== DisResultPage", app.Screen);
                Assert.Contains("[0] Hudson Street HVAC Parts", app.Screen);
                Assert.Contains("[1] Queensboro Air Distributors", app.Screen);
                Assert.Contains("Lakeshore Comfort Wholesale", app.Screen);

                app.Do("item lv 0");
                Assert.StartsWith("== DisItemPage", app.Screen);
                Assert.Contains("Hudson Street HVAC Parts\\nNew York, NY 10013\\n(212)555-0187", app.Screen);

                app.Do("tap CALL");
                // The dial intent carries only the digits of the phone shown formatted on the
                // detail, and placing it raises no alert.
                Assert.Equal(new[] { "DIAL tel:2125550187" }, app.Intents);
                Assert.Empty(app.Alerts);
            }
        }
    }
}
