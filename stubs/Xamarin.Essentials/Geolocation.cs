// Stand-in for the NuGet package Xamarin.Essentials (Geolocation), written from the program's callers.
// No GPS here: the location is PHONE_LATITUDE/PHONE_LONGITUDE when both are set, else there is none (null).
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Geolocation
    {
        public static Task<Location> GetLocationAsync(GeolocationRequest request)
        {
            string latitude = Environment.GetEnvironmentVariable("PHONE_LATITUDE");
            string longitude = Environment.GetEnvironmentVariable("PHONE_LONGITUDE");
            if (string.IsNullOrEmpty(latitude) || string.IsNullOrEmpty(longitude))
                return Task.FromResult<Location>(null);
            return Task.FromResult(new Location(
                double.Parse(latitude, CultureInfo.InvariantCulture),
                double.Parse(longitude, CultureInfo.InvariantCulture)));
        }
    }

    public class GeolocationRequest
    {
        // Any accuracy: the location comes from the environment, not from a sensor.
        public GeolocationRequest(GeolocationAccuracy accuracy)
        {
        }
    }

    public enum GeolocationAccuracy
    {
        Medium
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }
}
