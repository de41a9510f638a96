// Part of the WeatherServer stand-in for the app's backend and the BoM locations API: the places
// and warning texts of its data file, and the look-ups the routes make on them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;

namespace WeatherServer
{
    public class Place
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Region { get; set; }
        public string State { get; set; }
        public string Postcode { get; set; }
        public string TimeZone { get; set; }
        public double Lat { get; set; }
        public double Lng { get; set; }
        public int TypeId { get; set; }
        public bool Coastal { get; set; }
    }

    public class WarningText
    {
        public string State { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public string Type { get; set; }
        public int IssuedHoursAgo { get; set; }
        public int ValidHours { get; set; }
        public string Html { get; set; }
    }

    public class PlaceData
    {
        public List<Place> Places { get; set; } = new List<Place>();
        public List<WarningText> Warnings { get; set; } = new List<WarningText>();

        public static PlaceData Load(string path) => JsonConvert.DeserializeObject<PlaceData>(File.ReadAllText(path));

        public Place Find(long id) => Places.FirstOrDefault(p => p.Id == id);

        /// <summary>
        /// The places nearest to a position, nearest first, with their distance in km.
        /// </summary>
        public List<(Place Place, double Distance)> Nearest(double lat, double lng, int count) =>
            Places.Select(p => (p, DistanceKm(lat, lng, p.Lat, p.Lng)))
                .OrderBy(x => x.Item2)
                .Take(count)
                .ToList();

        /// <summary>
        /// Places whose name contains the query or whose postcode starts with it; names that start
        /// with it come first.
        /// </summary>
        public List<Place> Search(string query, int count)
        {
            query = (query ?? "").Trim();
            if (query.Length == 0)
                return new List<Place>();
            return Places.Where(p => p.Name.Contains(query, StringComparison.OrdinalIgnoreCase) || p.Postcode.StartsWith(query, StringComparison.Ordinal))
                .OrderBy(p => p.Name.StartsWith(query, StringComparison.OrdinalIgnoreCase) ? 0 : 1)
                .ThenBy(p => p.Name, StringComparer.OrdinalIgnoreCase)
                .Take(count)
                .ToList();
        }

        /// <summary>
        /// Great-circle distance (haversine) on a sphere of the earth's mean radius.
        /// </summary>
        public static double DistanceKm(double lat1, double lng1, double lat2, double lng2)
        {
            const double r = 6371.0088;
            double Rad(double d) => d * Math.PI / 180;
            var dLat = Rad(lat2 - lat1);
            var dLng = Rad(lng2 - lng1);
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(Rad(lat1)) * Math.Cos(Rad(lat2)) * Math.Sin(dLng / 2) * Math.Sin(dLng / 2);
            return 2 * r * Math.Asin(Math.Min(1, Math.Sqrt(a)));
        }

        /// <summary>
        /// The standard geohash of a position: longitude and latitude bits interleaved, five bits a
        /// base-32 character.
        /// </summary>
        public static string Geohash(double lat, double lng, int precision = 7)
        {
            const string base32 = "0123456789bcdefghjkmnpqrstuvwxyz";
            double latMin = -90, latMax = 90, lngMin = -180, lngMax = 180;
            var hash = new StringBuilder();
            bool even = true;
            int bit = 0, ch = 0;
            while (hash.Length < precision)
            {
                if (even)
                {
                    var mid = (lngMin + lngMax) / 2;
                    if (lng >= mid) { ch = ch * 2 + 1; lngMin = mid; } else { ch *= 2; lngMax = mid; }
                }
                else
                {
                    var mid = (latMin + latMax) / 2;
                    if (lat >= mid) { ch = ch * 2 + 1; latMin = mid; } else { ch *= 2; latMax = mid; }
                }
                even = !even;
                if (++bit == 5)
                {
                    hash.Append(base32[ch]);
                    bit = 0;
                    ch = 0;
                }
            }
            return hash.ToString();
        }
    }
}
