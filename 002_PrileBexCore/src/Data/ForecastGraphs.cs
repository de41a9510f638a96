/*
 * Models the JSON for forecast graph data with Newtonsoft.Json. ForecastGraphs holds one section
 * per graph, and each section pairs a dataConfig with, in most cases, issue and next-issue time
 * strings, a Carousel and a units object. The precis, wind and sunrise and sunset sections use
 * their own dataConfig classes of one shape: x-axis limits plus a series of nullable y-axis
 * bounds, a list of groups keyed by a numeric dateTime, and points placed by a numeric x.
 * Temperature, rainfall probability, UV and tides share the general DataConfig type. Carousel and
 * the unit classes are reused from the daily forecast models.
 */
namespace PrileBex.Core.Data
{
    using System.Collections.Generic;
    using Newtonsoft.Json;

    /// <summary>
    /// Root of the graph payload; any section absent from the JSON stays null, so each must be
    /// checked before use.
    /// </summary>
    public class ForecastGraphs
    {
        [JsonProperty("temperature")]
        public ForecastGraphsTemperature Temperature { get; set; }

        [JsonProperty("precis")]
        public ForecastGraphsPrecis Precis { get; set; }

        [JsonProperty("wind")]
        public ForecastGraphsWind Wind { get; set; }

        /// <summary>
        /// The JSON key is all lowercase, unlike the camelCase keys elsewhere, so the attribute
        /// string must match it exactly.
        /// </summary>
        [JsonProperty("rainfallprobability")]
        public ForecastGraphsRainfallProbability RainfallProbability { get; set; }

        [JsonProperty("sunrisesunset")]
        public ForecastGraphsSunriseSunset SunriseSunset { get; set; }

        [JsonProperty("uv")]
        public ForecastGraphsUv Uv { get; set; }

        [JsonProperty("tides")]
        public ForecastGraphsTides Tides { get; set; }
    }

    /// <summary>
    /// Temperature graph section; it reuses TemperatureUnits from the daily models for its unit
    /// label.
    /// </summary>
    public class ForecastGraphsTemperature
    {
        [JsonProperty("dataConfig")]
        public DataConfig DataConfig { get; set; }

        [JsonProperty("carousel")]
        public Carousel Carousel { get; set; }

        [JsonProperty("units")]
        public TemperatureUnits Units { get; set; }

        [JsonProperty("issueDateTime")]
        public string IssueDateTime { get; set; }

        /// <summary>
        /// Issue and next-issue times stay raw strings; nothing here compares or parses them.
        /// </summary>
        [JsonProperty("nextIssueDateTime")]
        public string NextIssueDateTime { get; set; }
    }

    /// <summary>
    /// Precis section; it has no Carousel or units, only its config and issue times.
    /// </summary>
    public class ForecastGraphsPrecis
    {
        [JsonProperty("dataConfig")]
        public PrecisDataConfig DataConfig { get; set; }

        [JsonProperty("issueDateTime")]
        public string IssueDateTime { get; set; }

        [JsonProperty("nextIssueDateTime")]
        public string NextIssueDateTime { get; set; }
    }

    /// <summary>
    /// Axis range for the precis graph; XAxisMin and XAxisMax are whole numbers in the same numeric
    /// space as point X values.
    /// </summary>
    public class PrecisDataConfig
    {
        [JsonProperty("series")]
        public PrecisDataConfigSeries Series { get; set; }

        /// <summary>
        /// Non-nullable, so a missing key reads as 0 rather than signalling no limit.
        /// </summary>
        [JsonProperty("xAxisMin")]
        public long XAxisMin { get; set; }

        [JsonProperty("xAxisMax")]
        public long XAxisMax { get; set; }
    }

    /// <summary>
    /// Same series shape as the wind and sunrise and sunset series, but with precis groups.
    /// </summary>
    public class PrecisDataConfigSeries
    {
        [JsonProperty("config")]
        public Config Config { get; set; }

        /// <summary>
        /// The four y-axis bounds are nullable, so a JSON null or missing key stays null and a
        /// caller can tell no bound apart from a bound of 0.
        /// </summary>
        [JsonProperty("yAxisDataMin")]
        public double? YAxisDataMin { get; set; }

        [JsonProperty("yAxisDataMax")]
        public double? YAxisDataMax { get; set; }

        [JsonProperty("yAxisMin")]
        public double? YAxisMin { get; set; }

        [JsonProperty("yAxisMax")]
        public double? YAxisMax { get; set; }

        [JsonProperty("groups")]
        public List<PrecisDataConfigGroup> Groups { get; set; }

        /// <summary>
        /// Structured control points, typed separately from the untyped ControlPoint below.
        /// </summary>
        [JsonProperty("controlPoints")]
        public DataConfigSeriesControlPoints ControlPoints { get; set; }

        /// <summary>
        /// Typed as object, so Newtonsoft fills it with a JObject, JArray or a boxed primitive
        /// depending on the JSON, and callers must inspect the runtime type.
        /// </summary>
        [JsonProperty("controlPoint")]
        public object ControlPoint { get; set; }
    }

    public class PrecisDataConfigGroup
    {
        /// <summary>
        /// Numeric here, whereas the daily models keep dateTime as a string, so values cannot be
        /// copied between the two without conversion.
        /// </summary>
        [JsonProperty("dateTime")]
        public long DateTime { get; set; }

        [JsonProperty("points")]
        public List<PrecisDataConfigPoint> Points { get; set; }
    }

    /// <summary>
    /// One precis marker placed at a numeric X, carrying a code string and a night flag that
    /// defaults to false.
    /// </summary>
    public class PrecisDataConfigPoint
    {
        /// <summary>
        /// Whole number on the x-axis; compare it with the config's XAxisMin and XAxisMax.
        /// </summary>
        [JsonProperty("x")]
        public long X { get; set; }

        [JsonProperty("precisCode")]
        public string PrecisCode { get; set; }

        [JsonProperty("night")]
        public bool Night { get; set; }
    }

    public class ForecastGraphsWind
    {
        [JsonProperty("dataConfig")]
        public WindDataConfig DataConfig { get; set; }

        [JsonProperty("carousel")]
        public Carousel Carousel { get; set; }

        [JsonProperty("units")]
        public WindUnits Units { get; set; }

        [JsonProperty("issueDateTime")]
        public string IssueDateTime { get; set; }

        [JsonProperty("nextIssueDateTime")]
        public string NextIssueDateTime { get; set; }
    }

    /// <summary>
    /// Wind graph axis range and series, mirroring PrecisDataConfig but with wind groups.
    /// </summary>
    public class WindDataConfig
    {
        [JsonProperty("series")]
        public WindDataConfigSeries Series { get; set; }

        [JsonProperty("xAxisMin")]
        public long XAxisMin { get; set; }

        [JsonProperty("xAxisMax")]
        public long XAxisMax { get; set; }
    }

    /// <summary>
    /// Same fields as the precis series; only the group element type differs.
    /// </summary>
    public class WindDataConfigSeries
    {
        [JsonProperty("config")]
        public Config Config { get; set; }

        [JsonProperty("yAxisDataMin")]
        public double? YAxisDataMin { get; set; }

        [JsonProperty("yAxisDataMax")]
        public double? YAxisDataMax { get; set; }

        [JsonProperty("yAxisMin")]
        public double? YAxisMin { get; set; }

        [JsonProperty("yAxisMax")]
        public double? YAxisMax { get; set; }

        [JsonProperty("groups")]
        public List<WindGroup> Groups { get; set; }

        [JsonProperty("controlPoints")]
        public DataConfigSeriesControlPoints ControlPoints { get; set; }

        [JsonProperty("controlPoint")]
        public object ControlPoint { get; set; }
    }

    public class WindGroup
    {
        [JsonProperty("dateTime")]
        public long DateTime { get; set; }

        [JsonProperty("points")]
        public List<WindDataConfigPoint> Points { get; set; }
    }

    /// <summary>
    /// One wind point: X is a whole number, Y a double, and direction arrives both as a number and
    /// as text.
    /// </summary>
    public class WindDataConfigPoint
    {
        [JsonProperty("x")]
        public long X { get; set; }

        /// <summary>
        /// Double, so fractional speeds keep their precision; a missing key reads as 0.
        /// </summary>
        [JsonProperty("y")]
        public double Y { get; set; }

        [JsonProperty("direction")]
        public long Direction { get; set; }

        [JsonProperty("directionText")]
        public string DirectionText { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// Null when the point carries no style object.
        /// </summary>
        [JsonProperty("pointStyle")]
        public PointStyle PointStyle { get; set; }
    }

    /// <summary>
    /// Fill and Stroke are kept as raw strings; nothing here validates their format.
    /// </summary>
    public class PointStyle
    {
        [JsonProperty("fill")]
        public string Fill { get; set; }

        [JsonProperty("stroke")]
        public string Stroke { get; set; }
    }

    public class ForecastGraphsRainfallProbability
    {
        [JsonProperty("dataConfig")]
        public DataConfig DataConfig { get; set; }

        [JsonProperty("carousel")]
        public Carousel Carousel { get; set; }

        [JsonProperty("units")]
        public RainfallProbabilityUnits Units { get; set; }

        [JsonProperty("issueDateTime")]
        public string IssueDateTime { get; set; }

        [JsonProperty("nextIssueDateTime")]
        public string NextIssueDateTime { get; set; }
    }

    /// <summary>
    /// Sunrise and sunset graph section; it has a Carousel but no units or issue times.
    /// </summary>
    public class ForecastGraphsSunriseSunset
    {
        [JsonProperty("dataConfig")]
        public SunriseSunsetDataConfig DataConfig { get; set; }

        [JsonProperty("carousel")]
        public Carousel Carousel { get; set; }
    }

    public class SunriseSunsetDataConfig
    {
        [JsonProperty("series")]
        public SunriseSunsetSeries Series { get; set; }

        [JsonProperty("xAxisMin")]
        public long XAxisMin { get; set; }

        [JsonProperty("xAxisMax")]
        public long XAxisMax { get; set; }
    }

    public class SunriseSunsetSeries
    {
        [JsonProperty("config")]
        public Config Config { get; set; }

        [JsonProperty("yAxisDataMin")]
        public double? YAxisDataMin { get; set; }

        [JsonProperty("yAxisDataMax")]
        public double? YAxisDataMax { get; set; }

        [JsonProperty("yAxisMin")]
        public double? YAxisMin { get; set; }

        [JsonProperty("yAxisMax")]
        public double? YAxisMax { get; set; }

        [JsonProperty("groups")]
        public List<SunriseSunsetGroup> Groups { get; set; }

        [JsonProperty("controlPoints")]
        public DataConfigSeriesControlPoints ControlPoints { get; set; }

        [JsonProperty("controlPoint")]
        public object ControlPoint { get; set; }
    }

    public class SunriseSunsetGroup
    {
        [JsonProperty("dateTime")]
        public long DateTime { get; set; }

        [JsonProperty("points")]
        public List<SunriseSunsetPoint> Points { get; set; }
    }

    /// <summary>
    /// A labelled marker at X; Type and Description are free strings that this code does not check.
    /// </summary>
    public class SunriseSunsetPoint
    {
        [JsonProperty("x")]
        public long X { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// Plain string, so any value the JSON sends is accepted as-is.
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; set; }
    }

    public class ForecastGraphsUv
    {
        [JsonProperty("dataConfig")]
        public DataConfig DataConfig { get; set; }

        [JsonProperty("carousel")]
        public Carousel Carousel { get; set; }

        [JsonProperty("issueDateTime")]
        public string IssueDateTime { get; set; }

        [JsonProperty("nextIssueDateTime")]
        public string NextIssueDateTime { get; set; }
    }

    /// <summary>
    /// Tides section; Units.Height names the unit of the plotted heights.
    /// </summary>
    public class ForecastGraphsTides
    {
        [JsonProperty("dataConfig")]
        public DataConfig DataConfig { get; set; }

        [JsonProperty("carousel")]
        public Carousel Carousel { get; set; }

        [JsonProperty("units")]
        public ForecastGraphsTidesUnits Units { get; set; }

        [JsonProperty("issueDateTime")]
        public string IssueDateTime { get; set; }

        [JsonProperty("nextIssueDateTime")]
        public string NextIssueDateTime { get; set; }
    }

    /// <summary>
    /// Single height unit label, used only by the tides section.
    /// </summary>
    public class ForecastGraphsTidesUnits
    {
        [JsonProperty("height")]
        public string Height { get; set; }
    }
}
