// Part of the WeatherServer stand-in for the app's backend: the sun and the moon, from the
// approximate solar equations of NOAA and the mean synodic month.
using System;
using System.Collections.Generic;
using System.Linq;
using NodaTime;

namespace WeatherServer
{
    public static class Sky
    {
        public const double SunriseZenith = 90.833;
        public const double CivilZenith = 96;
        public const double SynodicMonth = 29.530588853;
        static readonly Instant NewMoonEpoch = Instant.FromUtc(2000, 1, 6, 18, 14);

        static double Rad(double d) => d * Math.PI / 180;
        static double Deg(double r) => r * 180 / Math.PI;

        /// <summary>
        /// Declination (radians) and equation of time (minutes) at a UTC time.
        /// </summary>
        static (double Declination, double EquationOfTime) Solar(Instant t)
        {
            var utc = t.InUtc();
            var daysInYear = CalendarSystem.Iso.GetDaysInYear(utc.Year);
            var g = 2 * Math.PI / daysInYear * (utc.DayOfYear - 1 + (utc.TimeOfDay.TickOfDay / (double)NodaConstants.TicksPerHour - 12) / 24);
            var eqTime = 229.18 * (0.000075 + 0.001868 * Math.Cos(g) - 0.032077 * Math.Sin(g) - 0.014615 * Math.Cos(2 * g) - 0.040849 * Math.Sin(2 * g));
            var decl = 0.006918 - 0.399912 * Math.Cos(g) + 0.070257 * Math.Sin(g) - 0.006758 * Math.Cos(2 * g) + 0.000907 * Math.Sin(2 * g) - 0.002697 * Math.Cos(3 * g) + 0.00148 * Math.Sin(3 * g);
            return (decl, eqTime);
        }

        /// <summary>
        /// The instant the sun crosses the given zenith angle on a local date (rising or setting),
        /// or null when it does not reach it that day.
        /// </summary>
        public static Instant? SunEvent(LocalDate date, DateTimeZone zone, double lat, double lng, double zenith, bool rising)
        {
            // Start from the local noon of the date, then refine once with the sun's values at the
            // found time.
            var t = date.At(new LocalTime(12, 0)).InZoneLeniently(zone).ToInstant();
            for (var i = 0; i < 2; i++)
            {
                var (decl, eqTime) = Solar(t);
                var cosHa = Math.Cos(Rad(zenith)) / (Math.Cos(Rad(lat)) * Math.Cos(decl)) - Math.Tan(Rad(lat)) * Math.Tan(decl);
                if (cosHa < -1 || cosHa > 1)
                    return null;
                var ha = Deg(Math.Acos(cosHa));
                var minutes = 720 - 4 * (lng + (rising ? ha : -ha)) - eqTime;
                // Minutes after UTC midnight of the local date; east of Greenwich this is often
                // negative, that is the UTC day before.
                t = Instant.FromUtc(date.Year, date.Month, date.Day, 0, 0) + Duration.FromMinutes(minutes);
            }
            return t;
        }

        /// <summary>
        /// Cosine of the sun's zenith angle at a place and time; at or below 0 the sun is down.
        /// </summary>
        public static double CosZenith(Instant t, double lat, double lng)
        {
            var (decl, eqTime) = Solar(t);
            var utc = t.InUtc();
            var trueSolarMinutes = utc.TimeOfDay.TickOfDay / (double)NodaConstants.TicksPerMinute + eqTime + 4 * lng;
            var ha = Rad(trueSolarMinutes / 4 - 180);
            return Math.Sin(Rad(lat)) * Math.Sin(decl) + Math.Cos(Rad(lat)) * Math.Cos(decl) * Math.Cos(ha);
        }

        /// <summary>
        /// Days since the last new moon (mean lunation).
        /// </summary>
        public static double MoonAge(Instant t)
        {
            var age = (t - NewMoonEpoch).TotalDays % SynodicMonth;
            return age < 0 ? age + SynodicMonth : age;
        }

        public static long PercentageFull(Instant t) => (long)Math.Round((1 - Math.Cos(2 * Math.PI * MoonAge(t) / SynodicMonth)) / 2 * 100);

        /// <summary>
        /// The quarters (new, first, full, last) from the given time on, in order.
        /// </summary>
        public static IEnumerable<(Instant At, string Phase, string PhaseCode)> QuartersFrom(Instant t)
        {
            var names = new[] { ("New", "new"), ("First Quarter", "first"), ("Full", "full"), ("Last Quarter", "last") };
            var lunation = Math.Floor((t - NewMoonEpoch).TotalDays / SynodicMonth);
            for (var k = 0; ; k++)
            {
                var quarter = k % 4;
                var at = NewMoonEpoch + Duration.FromDays((lunation + k / 4) * SynodicMonth + quarter * SynodicMonth / 4);
                if (at >= t)
                    yield return (at, names[quarter].Item1, names[quarter].Item2);
            }
        }

        /// <summary>
        /// The phase name of a local day: the quarter that falls on it, else the crescent or
        /// gibbous between.
        /// </summary>
        public static (string Phase, string PhaseCode) PhaseOfDay(Instant start, Instant end)
        {
            var quarter = QuartersFrom(start).First();
            if (quarter.At < end)
                return (quarter.Phase, quarter.PhaseCode);
            var age = MoonAge(start + (end - start) / 2);
            var eighth = SynodicMonth / 4;
            return age < eighth ? ("Waxing Crescent", "waxing-crescent")
                : age < 2 * eighth ? ("Waxing Gibbous", "waxing-gibbous")
                : age < 3 * eighth ? ("Waning Gibbous", "waning-gibbous")
                : ("Waning Crescent", "waning-crescent");
        }

        /// <summary>
        /// Moonrise and moonset within a local day, from the moon's mean transit: the moon crosses
        /// the meridian about age/month of a day after the sun and stays up about half a day.
        /// Null when the day has no rise (or no set).
        /// </summary>
        public static (Instant? Rise, Instant? Set) MoonRiseSet(LocalDate date, Instant dayStart, Instant dayEnd, double lng)
        {
            Instant? rise = null, set = null;
            var halfDay = Duration.FromMinutes(6 * 60 + 12);
            for (var k = -1; k <= 1; k++)
            {
                // Mean solar noon of the day at this longitude, then later by the moon's age.
                var d = date.PlusDays(k);
                var noon = Instant.FromUtc(d.Year, d.Month, d.Day, 12, 0) - Duration.FromMinutes(4 * lng);
                var transit = noon + Duration.FromHours(MoonAge(noon) / SynodicMonth * 24);
                if (transit - halfDay >= dayStart && transit - halfDay < dayEnd)
                    rise = transit - halfDay;
                if (transit + halfDay >= dayStart && transit + halfDay < dayEnd)
                    set = transit + halfDay;
            }
            return (rise, set);
        }
    }
}
