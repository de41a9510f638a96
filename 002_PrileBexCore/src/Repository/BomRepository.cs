namespace PrileBex.Core.Repository;

using PrileBex.Core.Extensions;
using PrileBex.Core.Models;
using SQLite;
using System.Threading.Tasks;

/// <summary>
/// BoM location cache in the BomLocationData table, one row per Postcode.
/// </summary>
public class BomRepository : IBomRepository
{
    private readonly ISQLite _sqlite;
    private bool _tableCreated;

    public BomRepository(ISQLite sqlite)
    {
        _sqlite = sqlite;
    }

    public async Task<Maybe<BomLocationData>> GetBomLocationsByPostcodeCache(string postcode)
    {
        var connection = await GetConnection().ConfigureAwait(false);
        return (await connection.FindAsync<BomLocationData>(postcode).ConfigureAwait(false)).ToMaybe();
    }

    public async Task InsertBomLocationsByPostcode(BomLocationData bomLocations)
    {
        var connection = await GetConnection().ConfigureAwait(false);
        await connection.InsertOrReplaceAsync(bomLocations).ConfigureAwait(false);
    }

    private async Task<SQLiteAsyncConnection> GetConnection()
    {
        var connection = _sqlite.Connection;
        if (!_tableCreated)
        {
            await connection.CreateTableAsync<BomLocationData>().ConfigureAwait(false);
            _tableCreated = true;
        }
        return connection;
    }
}
