// Stand-in for the Xamarin.Forms.Maps package (not served here): positions, distances and map spans.
using System;

namespace Xamarin.Forms.Maps
{
    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }

        public override string ToString() => Latitude + ", " + Longitude;
    }

    public struct Distance
    {
        const double MetersPerMile = 1609.344;

        Distance(double meters)
        {
            Meters = meters;
        }

        public static Distance FromMiles(double miles) => new Distance(miles * MetersPerMile);

        public double Meters { get; }
        public double Kilometers => Meters / 1000;
        public double Miles => Meters / MetersPerMile;
    }

    /// <summary>A region of the map: a centre and its height and width in degrees.</summary>
    public class MapSpan
    {
        const double KilometersPerDegreeLatitude = 111.32;

        public MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
            LatitudeDegrees = latitudeDegrees;
            LongitudeDegrees = longitudeDegrees;
        }

        public Position Center { get; }
        public double LatitudeDegrees { get; }
        public double LongitudeDegrees { get; }

        /// <summary>
        /// The span reaching radius from the centre each way. A degree of longitude shrinks with
        /// cos(latitude), so the width in degrees grows by 1/cos; it is capped at 360 near the poles.
        /// </summary>
        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            var latitudeDegrees = 2 * radius.Kilometers / KilometersPerDegreeLatitude;
            var cos = Math.Cos(center.Latitude * Math.PI / 180);
            var longitudeDegrees = cos > 1e-9 ? Math.Min(360, latitudeDegrees / cos) : 360;
            return new MapSpan(center, latitudeDegrees, longitudeDegrees);
        }
    }
}
