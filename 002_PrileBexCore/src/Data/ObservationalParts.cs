namespace PrileBex.Core.Data
{
    using Newtonsoft.Json;

    /// <summary>
    /// The station that supplied each kind of reading. One station may supply several.
    /// </summary>
    public class Stations
    {
        [JsonProperty("temperature")]
        public Station Temperature { get; set; }

        [JsonProperty("dewPoint")]
        public Station DewPoint { get; set; }

        [JsonProperty("humidity")]
        public Station Humidity { get; set; }

        [JsonProperty("pressure")]
        public Station Pressure { get; set; }

        [JsonProperty("rainfall")]
        public Station Rainfall { get; set; }

        [JsonProperty("wind")]
        public Station Wind { get; set; }
    }

    public class Station
    {
        [JsonProperty("name")]
        public string Name { get; set; }
    }

    /// <summary>
    /// Unit labels, shown as given after the readings.
    /// </summary>
    public class ObservationalUnits
    {
        [JsonProperty("amount")]
        public string Amount { get; set; }

        [JsonProperty("speed")]
        public string Speed { get; set; }

        [JsonProperty("pressure")]
        public string Pressure { get; set; }
    }

    public class ObservationsDewPoint
    {
        [JsonProperty("temperature")]
        public double Temperature { get; set; }

        [JsonProperty("trend")]
        public long Trend { get; set; }
    }

    public class ObservationsPressure
    {
        [JsonProperty("pressure")]
        public double PressurePressure { get; set; }

        [JsonProperty("trend")]
        public long Trend { get; set; }
    }

    /// <summary>
    /// Speeds are nullable: a station without a reading sends null, shown as "--".
    /// </summary>
    public class ObservationsWind
    {
        [JsonProperty("speed")]
        public double? Speed { get; set; }

        [JsonProperty("gustSpeed")]
        public double? GustSpeed { get; set; }

        [JsonProperty("directionText")]
        public string DirectionText { get; set; }

        [JsonProperty("trend")]
        public long Trend { get; set; }
    }

    /// <summary>
    /// Amounts are nullable: a missing amount is shown as "-", not as 0.
    /// </summary>
    public class ObservationsRainfall
    {
        [JsonProperty("todayAmount")]
        public double? TodayAmount { get; set; }

        [JsonProperty("lastHourAmount")]
        public double? LastHourAmount { get; set; }

        [JsonProperty("since9AMAmount")]
        public double? Since9AmAmount { get; set; }
    }
}
