namespace PrileBex.Core.Repository;

using PrileBex.Core.Models;
using System.Threading.Tasks;

/// <summary>
/// Local cache of location lookups, keyed by postcode.
/// </summary>
public interface IBomRepository
{
    /// <summary>
    /// Get a cached BoM location summary.
    /// </summary>
    /// <param name="postcode">The postcode to query.</param>
    /// <returns>A BomLocationData object if it exists in cache, otherwise a Nothing.</returns>
    Task<Maybe<BomLocationData>> GetBomLocationsByPostcodeCache(string postcode);

    /// <summary>
    /// Insert a BoM location into the Cache.
    /// </summary>
    /// <param name="bomLocations">The BomLocationData to insert.</param>
    Task InsertBomLocationsByPostcode(BomLocationData bomLocations);
}
