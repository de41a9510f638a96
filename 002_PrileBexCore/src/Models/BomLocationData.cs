namespace PrileBex.Core.Models;

using Newtonsoft.Json;
using PrileBex.Core.Converters;
using PrileBex.Core.Data;
using SQLite;

/// <summary>
/// Cached BoM location search of one postcode, one row per Postcode, kept as its JSON.
/// </summary>
public class BomLocationData
{
    [PrimaryKey]
    public string Postcode { get; set; }

    public string BomLocationDataJson { get; set; }

    [Ignore]
    public BomLocations BomLocations => JsonConvert.DeserializeObject<BomLocations>(BomLocationDataJson, WillyWeatherJsonConverter.Settings);
}
