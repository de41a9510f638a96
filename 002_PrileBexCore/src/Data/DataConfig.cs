namespace PrileBex.Core.Data
{
    using System.Collections.Generic;
    using Newtonsoft.Json;

    /// <summary>
    /// The plain graph layout (temperature, rain probability, UV, tides and the observed
    /// temperature): one series of groups of (x, y) points.
    /// </summary>
    public class DataConfig
    {
        [JsonProperty("series")]
        public DataConfigSeries Series { get; set; }

        [JsonProperty("xAxisMin")]
        public long XAxisMin { get; set; }

        [JsonProperty("xAxisMax")]
        public long XAxisMax { get; set; }
    }

    public class DataConfigSeries
    {
        /// <summary>
        /// Lowest and highest y of the data. Not nullable, unlike the other series: the readers
        /// take them as plain doubles.
        /// </summary>
        [JsonProperty("yAxisDataMin")]
        public double YAxisDataMin { get; set; }

        [JsonProperty("yAxisDataMax")]
        public double YAxisDataMax { get; set; }

        [JsonProperty("groups")]
        public List<DataConfigGroup> Groups { get; set; }
    }

    /// <summary>
    /// One day of points.
    /// </summary>
    public class DataConfigGroup
    {
        [JsonProperty("dateTime")]
        public long DateTime { get; set; }

        [JsonProperty("points")]
        public List<DataConfigPoint> Points { get; set; }
    }

    public class DataConfigPoint
    {
        /// <summary>
        /// Unix seconds of the place's wall-clock time taken as UTC, so
        /// DateTimeOffset.FromUnixTimeSeconds(X).DateTime is the time on the place's clocks.
        /// </summary>
        [JsonProperty("x")]
        public long X { get; set; }

        [JsonProperty("y")]
        public double Y { get; set; }
    }

    /// <summary>
    /// Drawing settings of a series; the app reads none of them.
    /// </summary>
    public class Config
    {
    }

    /// <summary>
    /// Marked points of a series; the app reads none of them.
    /// </summary>
    public class DataConfigSeriesControlPoints
    {
    }
}
