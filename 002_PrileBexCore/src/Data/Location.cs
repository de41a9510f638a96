namespace PrileBex.Core.Data
{
    using Newtonsoft.Json;

    /// <summary>
    /// One place of the weather API, as returned by the place searches and inside WillyWeather. A
    /// record, so two places with the same values are equal: the place search compares its result
    /// lists item by item to skip redrawing an unchanged list.
    /// </summary>
    public record Location
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("region")]
        public string Region { get; set; }

        [JsonProperty("state")]
        public string State { get; set; }

        /// <summary>
        /// Text, so a leading zero survives.
        /// </summary>
        [JsonProperty("postcode")]
        public string Postcode { get; set; }

        /// <summary>
        /// IANA name of the place's time zone, for example "Australia/Sydney".
        /// </summary>
        [JsonProperty("timeZone")]
        public string TimeZone { get; set; }

        [JsonProperty("lat")]
        public double Lat { get; set; }

        [JsonProperty("lng")]
        public double Lng { get; set; }

        [JsonProperty("typeId")]
        public int TypeId { get; set; }

        /// <summary>
        /// Kilometres from the searched position or place; 0 for a search by name.
        /// </summary>
        [JsonProperty("distance")]
        public double Distance { get; set; }
    }
}
