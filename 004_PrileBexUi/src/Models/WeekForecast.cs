/*
 * Immutable forecast for one day, built once through a 25-argument constructor and read through
 * get-only properties. Most values are strings, with Min, Max and MoonPercentage as long and the
 * forecast text as a FormattedString.
 */
using System;

using Xamarin.Forms;

namespace PrileBex.Ui.Models
{
    public class WeekForecast
    {
        /// <summary>
        /// Arguments are stored by position through a tuple assignment, so the left-hand property
        /// list and the right-hand argument list must stay in the same order. Swapping two string
        /// entries still compiles but stores the data under the wrong properties.
        /// </summary>
        public WeekForecast(int day,
            FormattedString forecast,
            string precisCode,
            string precis,
            string precisOverlayCode,
            long min,
            long max,
            string regionPrecis,
            string rainfallProbability,
            string rainfallProbabilityCompact,
            string rainfallRange,
            string uvIndex,
            string uvScale,
            string windMax,
            string windMin,
            string sunrise,
            string sunriseFirstLight,
            string sunset,
            string sunsetLastLight,
            string regionName,
            string dayAbbr,
            string moonRise,
            string moonSet,
            string moonPhase,
            long moonPercentage)
        {
            // Only day is validated: a negative value throws and 0 is accepted. Every other
            // argument, including null strings or a Min above Max, is stored as given.
            if (day < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(day));
            }

            (Day, Forecast, PrecisCode, Precis, PrecisOverlayCode, Min, Max, RegionPrecis, RainfallProbability, RainfallProbabilityCompact, RainfallRange, UvIndex, UvScale, WindMax, WindMin, Sunrise, SunriseFirstLight, Sunset, SunsetLastLight, RegionName, DayAbbr, MoonRise, MoonSet, MoonPhase, MoonPercentage) = (
                day,
                forecast,
                precisCode,
                precis,
                precisOverlayCode,
                min,
                max,
                regionPrecis,
                rainfallProbability,
                rainfallProbabilityCompact,
                rainfallRange,
                uvIndex,
                uvScale,
                windMax,
                windMin,
                sunrise,
                sunriseFirstLight,
                sunset,
                sunsetLastLight,
                regionName,
                dayAbbr,
                moonRise,
                moonSet,
                moonPhase,
                moonPercentage);
        }

        /// <summary>
        /// Never negative, as the constructor enforces.
        /// </summary>
        public int Day { get; }
        public FormattedString Forecast { get; }
        public string PrecisCode { get; }
        public string Precis { get; }
        public string PrecisOverlayCode { get; }
        /// <summary>
        /// Numeric, unlike the string wind and rainfall fields.
        /// </summary>
        public long Min { get; }
        public long Max { get; }
        public string RegionPrecis { get; }
        /// <summary>
        /// A compact variant is stored alongside RainfallProbability; both are passed in
        /// separately, and nothing derives one from the other.
        /// </summary>
        public string RainfallProbability { get; }
        public string RainfallProbabilityCompact { get; }
        public string RainfallRange { get; }
        public string UvIndex { get; }
        public string UvScale { get; }
        public string WindMax { get; }
        public string WindMin { get; }
        public string Sunrise { get; }
        public string SunriseFirstLight { get; }
        public string Sunset { get; }
        public string SunsetLastLight { get; }
        public string RegionName { get; }
        public string DayAbbr { get; }

        public string MoonRise { get; }
        public string MoonSet { get; }
        public string MoonPhase { get; }
        public long MoonPercentage { get; }
    }
}
