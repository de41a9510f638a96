// Part of the WeatherServer stand-in for the app's backend: the weather of a place, worked out
// from its latitude, the season, the sun and a fixed function of its id and the day, so the same
// place and time always give the same weather.
using System;
using NodaTime;

namespace WeatherServer
{
    /// <summary>
    /// One day's weather of a place: the values the forecasts and observations are drawn from.
    /// </summary>
    public class DayPlan
    {
        public LocalDate Date;
        public double Min, Max, DewPoint, WindBase, RainAmount, Pressure;
        public int RainProbability, Cloud, WindDirection;
        public Instant Sunrise, Sunset, FirstLight, LastLight, MinAt, MaxAt;
    }

    public class Climate
    {
        readonly Place _place;
        public readonly DateTimeZone Zone;

        public Climate(Place place)
        {
            _place = place;
            Zone = DateTimeZoneProviders.Tzdb[place.TimeZone];
        }

        /// <summary>
        /// A number in [0, 1) fixed by the place, the day and the purpose (salt).
        /// </summary>
        public double Noise(LocalDate date, int salt)
        {
            unchecked
            {
                var x = (ulong)_place.Id * 0x9E3779B97F4A7C15UL + (ulong)(Period.DaysBetween(new LocalDate(1970, 1, 1), date) + 1_000_000) * 0xBF58476D1CE4E5B9UL + (ulong)salt * 0x94D049BB133111EBUL;
                x ^= x >> 30; x *= 0xBF58476D1CE4E5B9UL;
                x ^= x >> 27; x *= 0x94D049BB133111EBUL;
                x ^= x >> 31;
                return (x >> 11) / (double)(1UL << 53);
            }
        }

        public DayPlan Day(LocalDate date)
        {
            var absLat = Math.Abs(_place.Lat);
            // 1 in mid January (southern summer), -1 in mid July.
            var season = Math.Cos(2 * Math.PI * (date.DayOfYear - 15) / 365.25);
            var amplitude = (0.25 * absLat - 1) * (_place.Coastal ? 0.8 : 1);
            var mean = 33 - 0.5 * absLat + amplitude * season + (Noise(date, 1) - 0.5) * 6;
            var range = (_place.Coastal ? 6 : 10) + Noise(date, 2) * 5;
            // The tropics are wet in summer, the south in winter.
            var wetness = absLat < 23 ? 25 + 30 * season : 25 - 10 * season;
            var probability = (int)Math.Clamp(Math.Round((wetness + (Noise(date, 3) - 0.5) * 100) / 5) * 5, 0, 100);
            var cloud = (int)Math.Clamp(Math.Round(probability / 14.0 + Noise(date, 4) * 3 - 0.5), 0, 8);
            var zone = Zone;
            var sunrise = Sky.SunEvent(date, zone, _place.Lat, _place.Lng, Sky.SunriseZenith, true).Value;
            var sunset = Sky.SunEvent(date, zone, _place.Lat, _place.Lng, Sky.SunriseZenith, false).Value;
            var plan = new DayPlan
            {
                Date = date,
                Min = Math.Round(mean - range / 2, 1),
                Max = Math.Round(mean + range / 2, 1),
                RainProbability = probability,
                Cloud = cloud,
                RainAmount = probability < 20 ? 0 : Math.Round(Math.Pow(probability / 100.0, 2) * 40 * (0.3 + Noise(date, 5)), 1),
                WindBase = Math.Round(8 + Noise(date, 6) * 25 + (_place.Coastal ? 8 : 0), 1),
                WindDirection = (int)(Noise(date, 7) * 360),
                Pressure = Math.Round(1013 + (Noise(date, 8) - 0.5) * 24 - probability / 10.0, 1),
                Sunrise = sunrise,
                Sunset = sunset,
                FirstLight = Sky.SunEvent(date, zone, _place.Lat, _place.Lng, Sky.CivilZenith, true).Value,
                LastLight = Sky.SunEvent(date, zone, _place.Lat, _place.Lng, Sky.CivilZenith, false).Value,
                MinAt = sunrise,
                MaxAt = date.At(new LocalTime(15, 0)).InZoneLeniently(zone).ToInstant()
            };
            plan.DewPoint = Math.Round(plan.Min - 1 - Noise(date, 9) * (absLat < 23 ? 2 : 7) + probability / 25.0, 1);
            return plan;
        }

        /// <summary>
        /// Temperature at a time: it rises from the day's minimum at sunrise to its maximum at 3 pm,
        /// then falls to the next day's minimum, along half cosines.
        /// </summary>
        public double TemperatureAt(Instant t)
        {
            var date = t.InZone(Zone).Date;
            var day = Day(date);
            (Instant from, double a, Instant to, double b) leg;
            if (t < day.MinAt)
            {
                var before = Day(date.PlusDays(-1));
                leg = (before.MaxAt, before.Max, day.MinAt, day.Min);
            }
            else if (t < day.MaxAt)
                leg = (day.MinAt, day.Min, day.MaxAt, day.Max);
            else
            {
                var after = Day(date.PlusDays(1));
                leg = (day.MaxAt, day.Max, after.MinAt, after.Min);
            }
            var f = (t - leg.from).TotalSeconds / (leg.to - leg.from).TotalSeconds;
            return Math.Round(leg.a + (leg.b - leg.a) * (1 - Math.Cos(Math.PI * f)) / 2, 1);
        }

        /// <summary>
        /// Wind speed (km/h) and direction (degrees) at a time: stronger in the afternoon, turning
        /// through the day.
        /// </summary>
        public (double Speed, int Direction) WindAt(Instant t)
        {
            var local = t.InZone(Zone);
            var day = Day(local.Date);
            var hour = local.TimeOfDay.TickOfDay / (double)NodaConstants.TicksPerHour;
            var speed = day.WindBase * (0.7 + 0.5 * Math.Max(0, Math.Sin(Math.PI * (hour - 8) / 12)));
            var direction = (int)((day.WindDirection + hour * 3) % 360);
            return (Math.Round(speed, 1), direction);
        }

        /// <summary>
        /// UV index at a time: a clear-sky index from the sun's height, less under cloud.
        /// </summary>
        public double UvAt(Instant t, int cloud)
        {
            var cosZenith = Sky.CosZenith(t, _place.Lat, _place.Lng);
            if (cosZenith <= 0)
                return 0;
            return Math.Round(12.5 * Math.Pow(cosZenith, 2.5) * (1 - cloud / 12.0), 1);
        }

        /// <summary>
        /// Tide height (m) at a time: two highs a lunar day, larger near new and full moon.
        /// </summary>
        public double TideAt(Instant t)
        {
            var hours = (t - Instant.FromUtc(2000, 1, 1, 0, 0)).TotalHours;
            var amplitude = 0.5 + 0.4 * Math.Abs(Math.Sin(_place.Id));
            var springs = 1 + 0.3 * Math.Cos(4 * Math.PI * Sky.MoonAge(t) / Sky.SynodicMonth);
            return Math.Round(1.0 + amplitude * springs * Math.Cos(2 * Math.PI * hours / 12.4206 + _place.Lng / 30), 2);
        }

        public static string DirectionText(int degrees)
        {
            var points = new[] { "N", "NNE", "NE", "ENE", "E", "ESE", "SE", "SSE", "S", "SSW", "SW", "WSW", "W", "WNW", "NW", "NNW" };
            return points[(int)Math.Round(((degrees % 360) + 360) % 360 / 22.5) % 16];
        }

        /// <summary>
        /// Precis code and text of a part of a day from its chance of rain, cloud (oktas) and warmth.
        /// </summary>
        public static (string Code, string Text) Precis(int probability, int cloud, double max, bool night)
        {
            if (probability >= 35 && max <= 4)
                return ("light-snow", "Light snow");
            if (probability >= 80)
                return max >= 30 ? ("thunderstorm", "Thunderstorms") : cloud >= 8 ? ("heavy-showers-rain", "Heavy showers") : ("showers-rain", "Showers");
            if (probability >= 60)
                return max >= 28 ? ("chance-thunderstorm-showers", "Possible storm") : ("few-showers", "Few showers");
            if (probability >= 40)
                return ("shower-or-two", "Shower or two");
            if (probability >= 20)
                return cloud >= 5 ? ("chance-shower-cloud", "Possible shower") : ("chance-shower-fine", "Possible shower");
            return cloud switch
            {
                <= 1 => ("fine", night ? "Clear" : "Sunny"),
                <= 3 => ("mostly-fine", night ? "Mostly clear" : "Mostly sunny"),
                <= 5 => ("partly-cloudy", "Partly cloudy"),
                6 => ("mostly-cloudy", "Mostly cloudy"),
                7 => ("cloudy", "Cloudy"),
                _ => ("overcast", "Overcast")
            };
        }

        /// <summary>
        /// Overlay of a day's precis: frost on cold mornings, wind on windy days, fog on still damp
        /// ones; null for none.
        /// </summary>
        public static string Overlay(DayPlan day) =>
            day.Min <= 2 ? "frost" : day.WindBase >= 35 ? "wind" : day.RainProbability < 20 && day.WindBase < 12 && day.DewPoint >= day.Min - 1 ? "fog" : null;

        public static string UvScale(double index) =>
            index < 3 ? "low" : index < 6 ? "moderate" : index < 8 ? "high" : index < 11 ? "very high" : "extreme";

        /// <summary>
        /// The rainfall range of a day's expected amount, as start, end and code; the lowest range,
        /// under 1 mm, has no start ("0").
        /// </summary>
        public static (long? Start, long End, string Code) RainRange(double amount)
        {
            var bounds = new long[] { 1, 5, 10, 15, 25, 50, 100 };
            if (amount < 1)
                return (null, 1, "0");
            for (var i = 1; i < bounds.Length; i++)
                if (amount < bounds[i])
                    return (bounds[i - 1], bounds[i], $"{bounds[i - 1]}-{bounds[i]}");
            return (100, 200, "100-200");
        }
    }
}
