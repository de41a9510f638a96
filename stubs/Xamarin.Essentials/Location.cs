// Stand-in for Xamarin.Essentials.Location, Geolocation, their request types, Permissions (only
// named by a using) and the exceptions the callers catch. The device's
// position comes from the setting (environment variable) ESSENTIALS_GEOLOCATION as
// "latitude,longitude"; without it there is no fix and GetLocationAsync throws
// FeatureNotSupportedException. The setting "denied" is a phone whose
// user refused the app the location permission: GetLocationAsync throws PermissionException.
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum DistanceUnits
    {
        Kilometers,
        Miles
    }

    public enum GeolocationAccuracy
    {
        Default = 0,
        Lowest = 1,
        Low = 2,
        Medium = 3,
        High = 4,
        Best = 5
    }

    public class Location
    {
        const double EarthRadiusKilometers = 6371;
        const double KilometersPerMile = 1.609344;

        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        // Great-circle (haversine) distance.
        public static double CalculateDistance(double latitudeStart, double longitudeStart, double latitudeEnd, double longitudeEnd, DistanceUnits units)
        {
            double Radians(double degrees) => degrees * Math.PI / 180;
            var dLat = Radians(latitudeEnd - latitudeStart);
            var dLon = Radians(longitudeEnd - longitudeStart);
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                    Math.Cos(Radians(latitudeStart)) * Math.Cos(Radians(latitudeEnd)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            var kilometers = EarthRadiusKilometers * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
            return units == DistanceUnits.Miles ? kilometers / KilometersPerMile : kilometers;
        }
    }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
            Timeout = timeout;
        }

        public TimeSpan Timeout { get; set; }
    }

    public static class Geolocation
    {
        const string PositionSetting = "ESSENTIALS_GEOLOCATION";

        public static Task<Location> GetLocationAsync(GeolocationRequest request) =>
            GetLocationAsync(request, CancellationToken.None);

        public static async Task<Location> GetLocationAsync(GeolocationRequest request, CancellationToken cancelToken)
        {
            cancelToken.ThrowIfCancellationRequested();
            var position = FromSetting();
            if (position == null)
                throw new FeatureNotSupportedException("No position fix on this device.");
            return new Location(position.Latitude, position.Longitude);
        }

        static Location FromSetting()
        {
            var text = Environment.GetEnvironmentVariable(PositionSetting);
            if (string.IsNullOrWhiteSpace(text))
                return null;
            if (string.Equals(text.Trim(), "denied", StringComparison.OrdinalIgnoreCase))
                throw new PermissionException("Location permission was denied.");
            var parts = text.Split(',');
            if (parts.Length != 2
                || !double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var latitude)
                || !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var longitude))
                throw new FeatureNotSupportedException($"{PositionSetting} is not \"latitude,longitude\": {text}");
            return new Location(latitude, longitude);
        }
    }

    public static class Permissions
    {
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException(string message)
            : base(message)
        {
        }
    }

    public class PermissionException : UnauthorizedAccessException
    {
        public PermissionException(string message)
            : base(message)
        {
        }
    }
}
