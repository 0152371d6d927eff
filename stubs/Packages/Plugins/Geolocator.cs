// Stand-in for the Xam.Plugin.Geolocator package (not served here): the device position, taken from
// MELBETOR_POSITION ("lat,lon", invariant culture) or 0,0 when unset or unreadable.
using System;
using System.Globalization;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public interface IGeolocator
    {
        Task<Position> GetPositionAsync(TimeSpan? timeout = null);
    }
}

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static IGeolocator Current { get; } = new EnvironmentGeolocator();

        sealed class EnvironmentGeolocator : IGeolocator
        {
            /// <summary>
            /// The timeout is ignored, and an unset or unreadable value gives 0,0. The plugin
            /// instead reads the device's location.
            /// </summary>
            public Task<Position> GetPositionAsync(TimeSpan? timeout = null)
            {
                var parts = (Environment.GetEnvironmentVariable("MELBETOR_POSITION") ?? "").Split(',');
                var position = new Position();
                if (parts.Length == 2
                    && double.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var lat)
                    && double.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var lon))
                {
                    position.Latitude = lat;
                    position.Longitude = lon;
                }
                return Task.FromResult(position);
            }
        }
    }
}
