namespace PrileBex.Core.Repository;

using PrileBex.Core.Extensions;
using PrileBex.Core.Models;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

/// <summary>
/// Weather cache in the WeatherData table, one row per LocationId.
/// </summary>
public class WeatherRepository : SQLiteRepository, IWeatherRepository
{
    public WeatherRepository(ISQLite sqlite)
        : base(sqlite, typeof(WeatherData))
    {
    }

    public async Task<Maybe<WeatherData>> GetWeather(long locationId)
    {
        var connection = await GetConnection().ConfigureAwait(false);
        return (await connection.FindAsync<WeatherData>(locationId).ConfigureAwait(false)).ToMaybe();
    }

    public async Task<Maybe<WeatherData>> GetWeatherByCoordinates(double latitude, double longitude)
    {
        var connection = await GetConnection().ConfigureAwait(false);
        return (await connection.Table<WeatherData>()
            .Where(x => x.Latitude == latitude && x.Longitude == longitude)
            .FirstOrDefaultAsync().ConfigureAwait(false)).ToMaybe();
    }

    public async Task<List<WeatherData>> GetWeatherForLocations(IEnumerable<long> locationIds)
    {
        var ids = locationIds.ToList();
        var connection = await GetConnection().ConfigureAwait(false);
        return await connection.Table<WeatherData>().Where(x => ids.Contains(x.LocationId)).ToListAsync().ConfigureAwait(false);
    }

    public async Task InsertWeather(WeatherData weather)
    {
        // Replaces the row of the same LocationId, so there is never more than one per place.
        var connection = await GetConnection().ConfigureAwait(false);
        await connection.InsertOrReplaceAsync(weather).ConfigureAwait(false);
    }

    public async Task DeleteWeather(long locationId)
    {
        var connection = await GetConnection().ConfigureAwait(false);
        await connection.DeleteAsync<WeatherData>(locationId).ConfigureAwait(false);
    }
}
