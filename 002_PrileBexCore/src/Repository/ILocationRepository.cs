/*
 * Declares storage for saved locations, the follow-my-location entry, and location lists cached
 * per search query or per location id; the Maybe results tell a miss apart from an empty list.
 */
using PrileBex.Core.Data;
using PrileBex.Core.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PrileBex.Core.Repository;

public interface ILocationRepository
{
    Task<List<MyLocation>> GetMyLocations();

    Task<Maybe<MyLocation>> GetFollowMyLocation();

    Task InsertMyLocation(MyLocation myLocation);

    Task OverwriteMyLocations(IEnumerable<MyLocation> myLocations);

    Task<Maybe<List<Location>>> GetLocationsByQuery(string query);

    Task AddLocationsByQuery(string query, List<Location> locations);

    Task<Maybe<List<Location>>> GetClosestLocations(long locationId);

    Task AddClosestLocations(long locationId, List<Location> locations);
}
