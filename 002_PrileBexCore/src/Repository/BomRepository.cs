namespace PrileBex.Core.Repository;

using PrileBex.Core.Extensions;
using PrileBex.Core.Models;
using System.Threading.Tasks;

/// <summary>
/// BoM location cache in the BomLocationData table, one row per Postcode.
/// </summary>
public class BomRepository : SQLiteRepository, IBomRepository
{
    public BomRepository(ISQLite sqlite)
        : base(sqlite, typeof(BomLocationData))
    {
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
}
