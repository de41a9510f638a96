namespace PrileBex.Core.Models;

using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using PrileBex.Core.Converters;
using PrileBex.Core.Data;
using SQLite;

/// <summary>
/// Cached warnings of one state, one row per State. The warnings are kept as their JSON.
/// </summary>
public class WarningData
{
    [PrimaryKey]
    public string State { get; set; }

    public string StateFullName { get; set; }

    public DateTimeOffset CachedTimestamp { get; set; }

    public string WillyWarningsJson { get; set; }

    [Ignore]
    public List<WillyWarning> WillyWarnings => JsonConvert.DeserializeObject<List<WillyWarning>>(WillyWarningsJson, WillyWeatherJsonConverter.Settings);

    /// <summary>
    /// True while the row is younger than cacheDuration.
    /// </summary>
    public bool IsFresh(TimeSpan cacheDuration) => DateTimeOffset.UtcNow - CachedTimestamp < cacheDuration;
}
