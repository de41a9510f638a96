namespace PrileBex.Core.Data
{
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using PrileBex.Core.Converters;

    /// <summary>
    /// The BoM places found for a postcode (/v1/locations?search=). The radar link is built from a
    /// place's geohash and name.
    /// </summary>
    public class BomLocations
    {
        [JsonProperty("data")]
        public List<BomLocation> Data { get; set; }

        /// <summary>
        /// The text kept in the BoM places cache.
        /// </summary>
        public static string ToJson(BomLocations bomLocations) => JsonConvert.SerializeObject(bomLocations, WillyWeatherJsonConverter.Settings);
    }

    public class BomLocation
    {
        [JsonProperty("geohash")]
        public string Geohash { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
