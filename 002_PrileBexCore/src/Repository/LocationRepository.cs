namespace PrileBex.Core.Repository;

using Newtonsoft.Json;
using PrileBex.Core.Converters;
using PrileBex.Core.Data;
using PrileBex.Core.Extensions;
using PrileBex.Core.Models;
using SQLite;
using System.Collections.Generic;
using System.Threading.Tasks;

/// <summary>
/// Saved places in the MyLocation table (one row per Id), and the two place-lookup caches, which
/// keep each result list as its JSON: LocationsByQuery keyed by the query text, ClosestLocations
/// keyed by locationId.
/// </summary>
public class LocationRepository : SQLiteRepository, ILocationRepository
{
    public LocationRepository(ISQLite sqlite)
        : base(sqlite, typeof(MyLocation), typeof(LocationsByQuery), typeof(ClosestLocations))
    {
    }

    public async Task<List<MyLocation>> GetMyLocations()
    {
        var connection = await GetConnection().ConfigureAwait(false);
        return await connection.Table<MyLocation>().OrderBy(x => x.OrderNum).ToListAsync().ConfigureAwait(false);
    }

    public async Task<Maybe<MyLocation>> GetFollowMyLocation()
    {
        var connection = await GetConnection().ConfigureAwait(false);
        return (await connection.FindAsync<MyLocation>(Constants.FollowMyLocationId).ConfigureAwait(false)).ToMaybe();
    }

    public async Task InsertMyLocation(MyLocation myLocation)
    {
        // Replaces the entry of the same Id, which is how the follow-my-location entry is updated.
        var connection = await GetConnection().ConfigureAwait(false);
        await connection.InsertOrReplaceAsync(myLocation).ConfigureAwait(false);
    }

    public async Task OverwriteMyLocations(IEnumerable<MyLocation> myLocations)
    {
        var connection = await GetConnection().ConfigureAwait(false);
        await connection.RunInTransactionAsync(c =>
        {
            c.DeleteAll<MyLocation>();
            c.InsertAll(myLocations, false);
        }).ConfigureAwait(false);
    }

    public async Task<Maybe<List<Location>>> GetLocationsByQuery(string query)
    {
        var connection = await GetConnection().ConfigureAwait(false);
        var row = await connection.FindAsync<LocationsByQuery>(query).ConfigureAwait(false);
        return row == null ? Maybe<List<Location>>.None : FromJson(row.LocationsJson).ToMaybe();
    }

    public async Task AddLocationsByQuery(string query, List<Location> locations)
    {
        var connection = await GetConnection().ConfigureAwait(false);
        await connection.InsertOrReplaceAsync(new LocationsByQuery { Query = query, LocationsJson = ToJson(locations) }).ConfigureAwait(false);
    }

    public async Task<Maybe<List<Location>>> GetClosestLocations(long locationId)
    {
        var connection = await GetConnection().ConfigureAwait(false);
        var row = await connection.FindAsync<ClosestLocations>(locationId).ConfigureAwait(false);
        return row == null ? Maybe<List<Location>>.None : FromJson(row.LocationsJson).ToMaybe();
    }

    public async Task AddClosestLocations(long locationId, List<Location> locations)
    {
        var connection = await GetConnection().ConfigureAwait(false);
        await connection.InsertOrReplaceAsync(new ClosestLocations { LocationId = locationId, LocationsJson = ToJson(locations) }).ConfigureAwait(false);
    }

    private static string ToJson(List<Location> locations) => JsonConvert.SerializeObject(locations, WillyWeatherJsonConverter.Settings);

    private static List<Location> FromJson(string json) => JsonConvert.DeserializeObject<List<Location>>(json, WillyWeatherJsonConverter.Settings);

    private class LocationsByQuery
    {
        [PrimaryKey]
        public string Query { get; set; }

        public string LocationsJson { get; set; }
    }

    private class ClosestLocations
    {
        [PrimaryKey]
        public long LocationId { get; set; }

        public string LocationsJson { get; set; }
    }
}
