namespace PrileBex.Core.Models;

using System;
using Newtonsoft.Json;
using PrileBex.Core.Converters;
using PrileBex.Core.Data;
using SQLite;

/// <summary>
/// Cached weather of one place, one row per LocationId. The forecast is kept as its JSON.
/// </summary>
public class WeatherData
{
    [PrimaryKey]
    public long LocationId { get; set; }

    public string Name { get; set; }

    /// <summary>
    /// Set only for rows fetched by coordinates; GetWeatherByCoordinates matches on them exactly.
    /// </summary>
    public double Latitude { get; set; }

    public double Longitude { get; set; }

    public DateTimeOffset CachedTimestamp { get; set; }

    public string WillyWeatherJson { get; set; }

    [Ignore]
    public WillyWeather WillyWeather => JsonConvert.DeserializeObject<WillyWeather>(WillyWeatherJson, WillyWeatherJsonConverter.Settings);

    /// <summary>
    /// True while the row is younger than cacheDuration.
    /// </summary>
    public bool IsFresh(TimeSpan cacheDuration) => DateTimeOffset.UtcNow - CachedTimestamp < cacheDuration;
}
