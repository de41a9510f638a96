/*
 * Maps an observations JSON payload with Newtonsoft.Json. The Observational root holds the grouped
 * readings, station data, an issue time string and units, and Observations holds one object per
 * measured quantity. Most readings pair a value with a whole-number trend, and a missing numeric
 * key reads as zero, so an absent trend looks the same as a reported zero.
 */
namespace PrileBex.Core.Data
{
    using Newtonsoft.Json;

    public class Observational
    {
        [JsonProperty("observations")]
        public Observations Observations { get; set; }

        [JsonProperty("stations")]
        public Stations Stations { get; set; }

        [JsonProperty("issueDateTime")]
        public string IssueDateTime { get; set; }

        [JsonProperty("units")]
        public ObservationalUnits Units { get; set; }
    }

    public class Observations
    {
        [JsonProperty("temperature")]
        public ObservationsTemperature Temperature { get; set; }

        /// <summary>
        /// The JSON key contains a hyphen, which a C# identifier cannot, so this attribute is the
        /// only thing binding it to DeltaT.
        /// </summary>
        [JsonProperty("delta-t")]
        public ObservationsDeltaT DeltaT { get; set; }

        [JsonProperty("cloud")]
        public ObservationsCloud Cloud { get; set; }

        [JsonProperty("humidity")]
        public ObservationsHumidity Humidity { get; set; }

        [JsonProperty("dewPoint")]
        public ObservationsDewPoint DewPoint { get; set; }

        [JsonProperty("pressure")]
        public ObservationsPressure Pressure { get; set; }

        [JsonProperty("wind")]
        public ObservationsWind Wind { get; set; }

        [JsonProperty("rainfall")]
        public ObservationsRainfall Rainfall { get; set; }
    }

    public class ObservationsTemperature
    {
        [JsonProperty("temperature")]
        public double Temperature { get; set; }

        /// <summary>
        /// Nullable, so a JSON null or missing key stays null, while Temperature above reads 0 in
        /// that case.
        /// </summary>
        [JsonProperty("apparentTemperature")]
        public double? ApparentTemperature { get; set; }

        [JsonProperty("trend")]
        public long Trend { get; set; }
    }

    public class ObservationsDeltaT
    {
        [JsonProperty("temperature")]
        public double Temperature { get; set; }

        [JsonProperty("trend")]
        public long Trend { get; set; }
    }

    public class ObservationsCloud
    {
        /// <summary>
        /// Whole-number oktas; a missing key reads as 0, the same as a reported clear sky.
        /// </summary>
        [JsonProperty("oktas")]
        public long Oktas { get; set; }

        [JsonProperty("trend")]
        public long Trend { get; set; }
    }

    public class ObservationsHumidity
    {
        [JsonProperty("percentage")]
        public long Percentage { get; set; }

        [JsonProperty("trend")]
        public long Trend { get; set; }
    }
}
