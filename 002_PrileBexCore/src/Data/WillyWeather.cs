namespace PrileBex.Core.Data
{
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using PrileBex.Core.Converters;

    /// <summary>
    /// The weather of one place: the answer of /api/weather/{id} and /api/weatherbycoordinates.
    /// Times are the place's own wall-clock time as text, "yyyy-MM-dd HH:mm:ss" (see TimeHelpers).
    /// </summary>
    public class WillyWeather
    {
        [JsonProperty("location")]
        public Location Location { get; set; }

        [JsonProperty("forecasts")]
        public Forecasts Forecasts { get; set; }

        [JsonProperty("forecastGraphs")]
        public ForecastGraphs ForecastGraphs { get; set; }

        [JsonProperty("observational")]
        public Observational Observational { get; set; }

        [JsonProperty("observationalGraphs")]
        public ObservationalGraphs ObservationalGraphs { get; set; }

        [JsonProperty("regionPrecis")]
        public RegionPrecis RegionPrecis { get; set; }

        /// <summary>
        /// The text kept in the weather cache and in the LastAccessedWeather preference.
        /// </summary>
        public static string ToJson(WillyWeather weather) => JsonConvert.SerializeObject(weather, WillyWeatherJsonConverter.Settings);
    }

    /// <summary>
    /// The daily feeds. Each one lists its days from today on.
    /// </summary>
    public class Forecasts
    {
        [JsonProperty("weather")]
        public Weather Weather { get; set; }

        [JsonProperty("precis")]
        public Precis Precis { get; set; }

        [JsonProperty("rainfall")]
        public Rainfall Rainfall { get; set; }

        [JsonProperty("sunrisesunset")]
        public SunriseSunset SunriseSunset { get; set; }

        [JsonProperty("temperature")]
        public Temperature Temperature { get; set; }

        [JsonProperty("uv")]
        public Uv Uv { get; set; }

        [JsonProperty("wind")]
        public Wind Wind { get; set; }

        [JsonProperty("moonphases")]
        public Moonphases Moonphases { get; set; }
    }

    /// <summary>
    /// Precis through each day, several entries a day. The entries have the weather feed's
    /// fields; Min and Max stay 0 here.
    /// </summary>
    public class Precis
    {
        [JsonProperty("days")]
        public List<WeatherDay> Days { get; set; }

        [JsonProperty("issueDateTime")]
        public string IssueDateTime { get; set; }
    }

    public class Rainfall
    {
        [JsonProperty("days")]
        public List<RainfallDay> Days { get; set; }
    }

    /// <summary>
    /// The region's written forecast, one entry a day; only each entry's Precis text is read.
    /// </summary>
    public class RegionPrecis
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("issueDateTime")]
        public string IssueDateTime { get; set; }

        [JsonProperty("days")]
        public List<WeatherDay> Days { get; set; }
    }

    /// <summary>
    /// Today's observed temperatures, one group of points (see DataConfigPoint).
    /// </summary>
    public class ObservationalGraphs
    {
        [JsonProperty("temperature")]
        public ForecastGraphsTemperature Temperature { get; set; }
    }
}
