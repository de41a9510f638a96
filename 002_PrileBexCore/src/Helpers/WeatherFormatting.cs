namespace PrileBex.Core.Helpers
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The texts of the weather tiles. A missing value is shown as "-".
    /// </summary>
    public static class WeatherFormatting
    {
        public static string GetRainfallProbability(in long probability)
        {
            return $"{probability}% chance";
        }

        public static string GetRainfallProbabilityCompact(in long probability)
        {
            return $"{probability}%";
        }

        /// <summary>
        /// The likely amount of rain, for example "5-10mm"; the lowest range has no start and
        /// gives "&lt; 1mm". With no chance of rain the range says nothing, so the text is
        /// "No rain".
        /// </summary>
        public static string GetRainfallAmount(in long probability, in long? startRange, in string rangeDivide, in long endRange)
        {
            if (probability == 0)
                return "No rain";
            if (!startRange.HasValue)
                return $"< {endRange}mm";
            return $"{startRange}{rangeDivide}{endRange}mm";
        }

        public static string GetRainfall(double? amount, string units)
        {
            return amount.HasValue ? $"{amount.Value:0.#} {units}" : "-";
        }

        /// <summary>
        /// A compass text in words: "NNE" gives "North North East". Any other text, such as
        /// "CALM", is returned as it is.
        /// </summary>
        public static string GetLongDirectionText(string directionText)
        {
            if (string.IsNullOrWhiteSpace(directionText))
                return "-";

            var words = new List<string>();
            foreach (var letter in directionText)
            {
                switch (letter)
                {
                    case 'N': words.Add("North"); break;
                    case 'E': words.Add("East"); break;
                    case 'S': words.Add("South"); break;
                    case 'W': words.Add("West"); break;
                    default: return directionText;
                }
            }
            return string.Join(" ", words);
        }

        /// <summary>
        /// The maximum tiles: (text, details, alternate text, alternate details). The main tile
        /// shows the forecast maximum until it is reached, by an observed maximum since 9am as high
        /// or by the observations passing its time, and then that observed maximum. The alternate
        /// tile shows the day's highest reading. A value with DateTime.MinValue as its time is
        /// missing.
        /// </summary>
        public static (string, string, string, string) GetTemperatureMax(double forecastMax, DateTime forecastMaxTime,
            double observedMax, DateTime observedMaxTime, DateTime latestObservationTime, double dayMax, DateTime dayMaxTime)
        {
            var observed = observedMaxTime != DateTime.MinValue && (observedMax >= forecastMax || latestObservationTime >= forecastMaxTime);
            return Tiles(observed, "max", forecastMax, forecastMaxTime, observedMax, observedMaxTime, dayMax, dayMaxTime);
        }

        /// <summary>
        /// The minimum tiles, as GetTemperatureMax: the forecast minimum until an observed minimum
        /// is as low or comes after its time.
        /// </summary>
        public static (string, string, string, string) GetTemperatureMin(double forecastMin, DateTime forecastMinTime,
            double observedMin, DateTime observedMinTime, double dayMin, DateTime dayMinTime)
        {
            var observed = observedMinTime != DateTime.MinValue && (observedMin <= forecastMin || observedMinTime >= forecastMinTime);
            return Tiles(observed, "min", forecastMin, forecastMinTime, observedMin, observedMinTime, dayMin, dayMinTime);
        }

        static (string, string, string, string) Tiles(bool observed, string kind, double forecast, DateTime forecastTime,
            double reading, DateTime readingTime, double dayReading, DateTime dayReadingTime)
        {
            var title = kind == "max" ? "Max" : "Min";
            var (text, details) = observed
                ? ($"{reading:F1}°", $"{title} at {readingTime:h:mm tt}")
                : forecastTime == DateTime.MinValue
                    ? ("-", $"Temperature {title}")
                    : ($"{forecast:F1}°", $"Forecast {kind} {forecastTime:h:mm tt}");
            var (altText, altDetails) = dayReadingTime == DateTime.MinValue
                ? ("-", $"Todays {title}")
                : ($"{dayReading:F1}°", $"Todays {kind} {dayReadingTime:h:mm tt}");
            return (text, details, altText, altDetails);
        }
    }
}
