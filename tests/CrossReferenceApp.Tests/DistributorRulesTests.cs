/*
 * Tests the distributor finder's rules without a device: the distance helper, a distributor's
 * distance and phone text, the base view model's location checks, and the alert for a place the
 * geocoder doesn't know. The device position, permission answer and geocoder URL are shared
 * statics, restored in finally blocks.
 */
using System;
using System.Threading.Tasks;
using CrossReferenceApp.Data;
using CrossReferenceApp.Services;
using CrossReferenceApp.ViewModels;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xunit;

namespace CrossReferenceApp.Tests
{
    // The distributor finder: distances from the searched place, the phone line, and when location can be used.
    public class DistributorRulesTests
    {
        [Fact]
        public void DistanceIsGreatCircleMetresShownAsWholeMiles()
        {
            // The flag picks the unit: one degree of latitude gives 111.19 without it and
            // 3,935,746 between these two points with it, so false yields kilometres and true
            // metres.
            Assert.Equal(111.19493, MapHelper.GetDistance(0, 0, 1, 0, false), 5);
            Assert.Equal(3935746, MapHelper.GetDistance(40.7128, -74.006, 34.0522, -118.2437, true), 0);

            Distributor.OriginGeoPostion = new GeoPosition { Latitude = 40, Longitude = -74 };
            var near = new Distributor { Latitude = 41.01, Longitude = -74, Phone = "2125550187" };
            // The distributor is 1.01 degrees north of the origin: 1.01 × 111,194.93 m ≈ 112,307
            // m, and 112,307 / 1,609.344 ≈ 69.8, shown as 69, so miles are cut down rather than
            // rounded.
            Assert.Equal(112307, near.CalculateDistance);
            Assert.Equal(69, near.DistanceInMiles);
            Assert.Equal("(212)555-0187", near.PhoneFormatted);

            // A position of 0,0 gives distance -1 and 0 miles, a distributor exactly at the origin
            // also reads -1, and no phone gives no formatted phone.
            var unplaced = new Distributor { Latitude = 0, Longitude = 0 };
            Assert.Equal(-1, unplaced.CalculateDistance);
            Assert.Equal(0, unplaced.DistanceInMiles);
            Assert.Equal(-1, new Distributor { Latitude = 40, Longitude = -74 }.CalculateDistance);
            Assert.Null(unplaced.PhoneFormatted);
        }

        [Fact]
        public async Task LocationNeedsAPositionAndPermission()
        {
            var (position, answer) = (CrossGeolocator.DevicePosition, CrossPermissions.Answer);
            try
            {
                var vm = new BaseViewModel();
                CrossGeolocator.DevicePosition = null;
                // With no device position the support error comes first; the permission answer
                // only matters once a position exists.
                Assert.Equal(Tuple.Create(false, "Error", "Sorry, your device doesn't support Geolocation."), await vm.EnsureGEOPosition());

                CrossGeolocator.DevicePosition = new Position(40.7128, -74.006);
                CrossPermissions.Answer = PermissionStatus.Denied;
                Assert.Equal(Tuple.Create(false, "Access Denied", "Please give permission to access Location."), await vm.EnsureGEOPosition());
                CrossPermissions.Answer = PermissionStatus.Granted;
                Assert.Equal(Tuple.Create(true, "", ""), await vm.EnsureGEOPosition());
            }
            finally
            {
                CrossGeolocator.DevicePosition = position;
                CrossPermissions.Answer = answer;
            }
        }

        [Fact]
        public async Task UnknownPlaceIsReportedToTheUser()
        {
            await AppHost.Start();
            var geocoder = Constants.GeocodeApiUrl;
            using (var server = new AppHost.Server((path, body) => "{\"results\":[],\"status\":\"ZERO_RESULTS\"}"))
                try
                {
                    // The geocoder URL points at a local server that always answers ZERO_RESULTS.
                    Constants.GeocodeApiUrl = server.Url + "maps/api/geocode/json";
                    var vm = new DistributorViewModel { Navigation = AppHost.Nav(), CityOrZip = "00000" };
                    await AppHost.Settle(vm.FindNearByDistibutersByZipCode);
                    // An unrecognised code alerts the user and leaves an empty result with the
                    // no-result flag set.
                    Assert.Equal("Sorry we could not recognize entered zip/postal code, please ensure that you entered correct zip/postal code.", AppHost.TakeAlert());
                    Assert.Empty(vm.Result);
                    Assert.True(vm.Noresult);
                }
                finally
                {
                    Constants.GeocodeApiUrl = geocoder;
                }
        }
    }
}
