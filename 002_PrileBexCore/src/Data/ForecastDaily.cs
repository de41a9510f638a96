/*
 * Declares Newtonsoft.Json data classes that mirror a daily forecast JSON payload. Each root
 * object (rainfall probability, sunrise and sunset, temperature, UV, weather, wind, moon phases)
 * holds a list of days, and each day holds a list of entries; many roots also carry a units
 * object, an issue time string and a Carousel. The classes hold no logic, and JsonProperty
 * attributes bind each property to its JSON key, so renaming a C# property leaves the binding
 * intact but editing an attribute string breaks it. Every date-time here stays a raw string that
 * nothing in these classes parses. Missing keys leave reference fields null and value fields zero
 * or false, so consumers must null-check lists and nested objects.
 */
namespace PrileBex.Core.Data
{
    using System.Collections.Generic;
    using Newtonsoft.Json;

    /// <summary>
    /// One day of rainfall amount entries; DateTime is the day's label as sent, and Entries is null
    /// rather than empty when the key is absent.
    /// </summary>
    public class RainfallDay
    {
        [JsonProperty("dateTime")]
        public string DateTime { get; set; }

        [JsonProperty("entries")]
        public List<RainfallDayEntry> Entries { get; set; }
    }

    public class RainfallUnits
    {
        [JsonProperty("amount")]
        public string Amount { get; set; }
    }

    /// <summary>
    /// A rainfall amount band for one time, given as a start and end range with their separator and
    /// code strings, plus a probability.
    /// </summary>
    public class RainfallDayEntry
    {
        [JsonProperty("dateTime")]
        public string DateTime { get; set; }

        /// <summary>
        /// Nullable, so a JSON null or a missing startRange reads as null and can be told apart
        /// from a real 0; EndRange has no such distinction.
        /// </summary>
        [JsonProperty("startRange")]
        public long? StartRange { get; set; }

        /// <summary>
        /// Non-nullable: a missing key leaves 0, and a JSON null makes Newtonsoft throw while
        /// converting it to Int64, which fails the whole deserialize.
        /// </summary>
        [JsonProperty("endRange")]
        public long EndRange { get; set; }

        [JsonProperty("rangeDivide")]
        public string RangeDivide { get; set; }

        [JsonProperty("rangeCode")]
        public string RangeCode { get; set; }

        /// <summary>
        /// Whole-number probability; its scale is given by the units string of the enclosing
        /// payload, not fixed here.
        /// </summary>
        [JsonProperty("probability")]
        public long Probability { get; set; }
    }

    /// <summary>
    /// Root of the rainfall probability section; Units holds the percentage unit label that applies
    /// to every entry's Probability.
    /// </summary>
    public class RainfallProbability
    {
        [JsonProperty("days")]
        public List<RainfallProbabilityDay> Days { get; set; }

        [JsonProperty("units")]
        public RainfallProbabilityUnits Units { get; set; }

        [JsonProperty("issueDateTime")]
        public string IssueDateTime { get; set; }

        /// <summary>
        /// Shared Carousel type, reused by most roots here and by the graph sections.
        /// </summary>
        [JsonProperty("carousel")]
        public Carousel Carousel { get; set; }
    }

    public class RainfallProbabilityDay
    {
        [JsonProperty("dateTime")]
        public string DateTime { get; set; }

        [JsonProperty("entries")]
        public List<RainfallProbabilityDayEntry> Entries { get; set; }
    }

    public class RainfallProbabilityUnits
    {
        [JsonProperty("percentage")]
        public string Percentage { get; set; }
    }

    public class RainfallProbabilityDayEntry
    {
        [JsonProperty("dateTime")]
        public string DateTime { get; set; }

        [JsonProperty("probability")]
        public long Probability { get; set; }
    }

    /// <summary>
    /// Sunrise and sunset root; unlike the temperature or wind roots it has no units or issue time.
    /// </summary>
    public class SunriseSunset
    {
        [JsonProperty("days")]
        public List<SunriseSunsetDay> Days { get; set; }

        [JsonProperty("carousel")]
        public Carousel Carousel { get; set; }
    }

    public class SunriseSunsetDay
    {
        [JsonProperty("dateTime")]
        public string DateTime { get; set; }

        [JsonProperty("entries")]
        public List<SunriseSunsetDayEntry> Entries { get; set; }
    }

    /// <summary>
    /// Four time strings per day, ordered by meaning from first light to last light, but no
    /// ordering is checked on deserialize.
    /// </summary>
    public class SunriseSunsetDayEntry
    {
        [JsonProperty("firstLightDateTime")]
        public string FirstLightDateTime { get; set; }

        [JsonProperty("riseDateTime")]
        public string RiseDateTime { get; set; }

        [JsonProperty("setDateTime")]
        public string SetDateTime { get; set; }

        [JsonProperty("lastLightDateTime")]
        public string LastLightDateTime { get; set; }
    }

    /// <summary>
    /// Temperature root; Units.Temperature names the unit of every TemperatureDayEntry.Temperature
    /// value.
    /// </summary>
    public class Temperature
    {
        [JsonProperty("days")]
        public List<TemperatureDay> Days { get; set; }

        [JsonProperty("units")]
        public TemperatureUnits Units { get; set; }

        [JsonProperty("issueDateTime")]
        public string IssueDateTime { get; set; }

        [JsonProperty("carousel")]
        public Carousel Carousel { get; set; }
    }

    public class TemperatureDay
    {
        [JsonProperty("dateTime")]
        public string DateTime { get; set; }

        [JsonProperty("entries")]
        public List<TemperatureDayEntry> Entries { get; set; }
    }

    public class TemperatureDayEntry
    {
        [JsonProperty("dateTime")]
        public string DateTime { get; set; }

        /// <summary>
        /// Double, so fractional readings survive; a missing key reads as 0, which is
        /// indistinguishable from a real zero reading.
        /// </summary>
        [JsonProperty("temperature")]
        public double Temperature { get; set; }
    }

    /// <summary>
    /// UV root; it carries no units object, so the index scale comes from the Scale strings on
    /// entries and alerts.
    /// </summary>
    public class Uv
    {
        [JsonProperty("days")]
        public List<UvDay> Days { get; set; }

        [JsonProperty("issueDateTime")]
        public string IssueDateTime { get; set; }

        [JsonProperty("carousel")]
        public Carousel Carousel { get; set; }
    }

    public class UvDay
    {
        [JsonProperty("dateTime")]
        public string DateTime { get; set; }

        [JsonProperty("entries")]
        public List<UvDayEntry> Entries { get; set; }

        /// <summary>
        /// Optional day-level alert; null when the day has none, so check it before reading
        /// MaxIndex.
        /// </summary>
        [JsonProperty("alert")]
        public Alert Alert { get; set; }
    }

    public class UvDayEntry
    {
        [JsonProperty("dateTime")]
        public string DateTime { get; set; }

        [JsonProperty("index")]
        public double Index { get; set; }

        [JsonProperty("scale")]
        public string Scale { get; set; }
    }

    /// <summary>
    /// Summarises the alert window for a UV day with a peak index, its scale text and start and end
    /// time strings.
    /// </summary>
    public class Alert
    {
        [JsonProperty("maxIndex")]
        public double MaxIndex { get; set; }

        [JsonProperty("scale")]
        public string Scale { get; set; }

        [JsonProperty("startDateTime")]
        public string StartDateTime { get; set; }

        [JsonProperty("endDateTime")]
        public string EndDateTime { get; set; }
    }

    /// <summary>
    /// Weather root; it has no Carousel, unlike the other forecast roots in this file.
    /// </summary>
    public class Weather
    {
        [JsonProperty("days")]
        public List<WeatherDay> Days { get; set; }

        /// <summary>
        /// Reuses TemperatureUnits, so Min and Max on each entry take their unit from
        /// Units.Temperature.
        /// </summary>
        [JsonProperty("units")]
        public TemperatureUnits Units { get; set; }

        [JsonProperty("issueDateTime")]
        public string IssueDateTime { get; set; }
    }

    public class WeatherDay
    {
        [JsonProperty("dateTime")]
        public string DateTime { get; set; }

        [JsonProperty("entries")]
        public List<WeatherDayEntry> Entries { get; set; }
    }

    public class WeatherDayEntry
    {
        [JsonProperty("dateTime")]
        public string DateTime { get; set; }

        [JsonProperty("precisCode")]
        public string PrecisCode { get; set; }

        [JsonProperty("precis")]
        public string Precis { get; set; }

        [JsonProperty("precisOverlayCode")]
        public string PrecisOverlayCode { get; set; }

        /// <summary>
        /// Defaults to false when the key is absent, so a missing flag reads as a daytime entry.
        /// </summary>
        [JsonProperty("night")]
        public bool Night { get; set; }

        /// <summary>
        /// Min and Max are whole numbers; both read 0 when absent, so 0 alone does not mean a
        /// reported zero.
        /// </summary>
        [JsonProperty("min")]
        public long Min { get; set; }

        [JsonProperty("max")]
        public long Max { get; set; }
    }

    /// <summary>
    /// Wind root; Units.Speed gives the unit for every entry's Speed.
    /// </summary>
    public class Wind
    {
        [JsonProperty("days")]
        public List<WindDay> Days { get; set; }

        [JsonProperty("units")]
        public WindUnits Units { get; set; }

        [JsonProperty("issueDateTime")]
        public string IssueDateTime { get; set; }

        [JsonProperty("carousel")]
        public Carousel Carousel { get; set; }
    }

    public class WindDay
    {
        [JsonProperty("dateTime")]
        public string DateTime { get; set; }

        [JsonProperty("entries")]
        public List<WindDayEntry> Entries { get; set; }
    }

    public class WindDayEntry
    {
        [JsonProperty("dateTime")]
        public string DateTime { get; set; }

        [JsonProperty("speed")]
        public double Speed { get; set; }

        /// <summary>
        /// Numeric direction, with DirectionText delivered alongside it; neither is derived from
        /// the other in this code.
        /// </summary>
        [JsonProperty("direction")]
        public long Direction { get; set; }

        [JsonProperty("directionText")]
        public string DirectionText { get; set; }
    }

    public class WindUnits
    {
        [JsonProperty("speed")]
        public string Speed { get; set; }
    }

    /// <summary>
    /// Moon phase root; besides per-day entries it carries a separate Quarters list.
    /// </summary>
    public class Moonphases
    {
        [JsonProperty("days")]
        public List<Day> Days { get; set; }

        [JsonProperty("carousel")]
        public Carousel Carousel { get; set; }

        /// <summary>
        /// Quarters are standalone phase points with their own time string, independent of the Days
        /// list.
        /// </summary>
        [JsonProperty("quarters")]
        public List<Quarter> Quarters { get; set; }
    }

    /// <summary>
    /// Generic name, but used here only for moon phase days via Moonphases.Days.
    /// </summary>
    public class Day
    {
        [JsonProperty("dateTime")]
        public string DateTime { get; set; }

        [JsonProperty("entries")]
        public List<DayEntry> Entries { get; set; }
    }

    public class DayEntry
    {
        [JsonProperty("riseDateTime")]
        public string RiseDateTime { get; set; }

        [JsonProperty("setDateTime")]
        public string SetDateTime { get; set; }

        [JsonProperty("phase")]
        public string Phase { get; set; }

        [JsonProperty("phaseCode")]
        public string PhaseCode { get; set; }

        /// <summary>
        /// Whole-number fullness value; fractions are not representable in this field.
        /// </summary>
        [JsonProperty("percentageFull")]
        public long PercentageFull { get; set; }

        [JsonProperty("hemisphere")]
        public string Hemisphere { get; set; }
    }

    /// <summary>
    /// Same phase fields as DayEntry but with a single DateTime instead of rise and set times.
    /// </summary>
    public class Quarter
    {
        [JsonProperty("dateTime")]
        public string DateTime { get; set; }

        [JsonProperty("phase")]
        public string Phase { get; set; }

        [JsonProperty("phaseCode")]
        public string PhaseCode { get; set; }

        [JsonProperty("percentageFull")]
        public long PercentageFull { get; set; }

        [JsonProperty("hemisphere")]
        public string Hemisphere { get; set; }
    }

    /// <summary>
    /// Unit label holder shared by Temperature, Weather and the temperature graph section.
    /// </summary>
    public class TemperatureUnits
    {
        [JsonProperty("temperature")]
        public string Temperature { get; set; }
    }

    /// <summary>
    /// Two whole numbers shared by many roots; their meaning is set by whatever reads them, and
    /// both default to 0 when absent.
    /// </summary>
    public class Carousel
    {
        [JsonProperty("size")]
        public long Size { get; set; }

        [JsonProperty("start")]
        public long Start { get; set; }
    }
}
