/*
 * Computes the haversine distance on a sphere of radius 6371 km. Coordinates are degrees,
 * converted to radians only inside the formula.
 */
using System;

namespace CrossReferenceApp.Services
{
    public static class MapHelper
    {
        const double EarthRadiusKm = 6371.0;

        /// <summary>
        /// Great-circle (haversine) distance between two points in degrees: metres when inMeters
        /// is true, otherwise kilometres.
        /// </summary>
        public static double GetDistance(double lat1, double lon1, double lat2, double lon2, bool inMeters)
        {
            var dLat = ToRadians(lat2 - lat1);
            var dLon = ToRadians(lon2 - lon1);
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                Math.Cos(ToRadians(lat1)) * Math.Cos(ToRadians(lat2)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            // The central angle comes from Atan2, which stays accurate near 0 and π. For example,
            // points one degree of latitude apart give 6371 × π / 180 ≈ 111.2 km, or about 111195
            // m.
            var km = EarthRadiusKm * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
            return inMeters ? km * 1000 : km;
        }

        static double ToRadians(double degrees)
        {
            return degrees * Math.PI / 180;
        }
    }
}
