// Stand-in for Plugin.Geolocator (Xam.Plugin.Geolocator): the phone's GPS. The phone's position is
// CrossGeolocator.DevicePosition, which until set is read from env DEVICE_LOCATION=lat,lng; no position means
// the phone has no location provider, so geolocation is unavailable.
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public Position() { }

        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public interface IGeolocator
    {
        bool IsGeolocationAvailable { get; }
        bool IsGeolocationEnabled { get; }
        Task<Position> GetLastKnownLocationAsync();
        Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false);
    }
}

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        static Position devicePosition;
        static bool devicePositionSet;

        public static bool IsSupported => true;

        public static IGeolocator Current { get; } = new GeolocatorImplementation();

        /// <summary>Where the phone is; null = no GPS. Setting it also drops the phone's cached fix.</summary>
        public static Position DevicePosition
        {
            get { return devicePositionSet ? devicePosition : FromEnvironment(); }
            set
            {
                devicePosition = value;
                devicePositionSet = true;
                GeolocatorImplementation.HasFix = false;
            }
        }

        static Position FromEnvironment()
        {
            var parts = (Environment.GetEnvironmentVariable("DEVICE_LOCATION") ?? "").Split(',');
            return parts.Length == 2
                && double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var lat)
                && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var lng)
                ? new Position(lat, lng) : null;
        }
    }

    class GeolocatorImplementation : IGeolocator
    {
        // Once a fix has been taken the phone keeps tracking, so its last known location is where it is.
        internal static bool HasFix;

        public bool IsGeolocationAvailable => CrossGeolocator.DevicePosition != null;

        public bool IsGeolocationEnabled => CrossGeolocator.DevicePosition != null;

        public Task<Position> GetLastKnownLocationAsync()
        {
            var p = CrossGeolocator.DevicePosition;
            return Task.FromResult(HasFix && p != null ? new Position(p.Latitude, p.Longitude) : null);
        }

        public Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false)
        {
            token?.ThrowIfCancellationRequested();
            var p = CrossGeolocator.DevicePosition;
            if (p == null)
                throw new InvalidOperationException("Position unavailable.");
            HasFix = true;
            return Task.FromResult(new Position(p.Latitude, p.Longitude));
        }
    }
}
