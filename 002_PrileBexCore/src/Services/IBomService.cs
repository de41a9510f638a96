/*
 * Declares a postcode lookup that returns an optional BomLocations result together with an
 * ApiCallStatusEnum, so callers can tell cache, offline and error outcomes apart.
 */
namespace PrileBex.Core.Services;

using PrileBex.Core.Data;
using PrileBex.Core.Models;
using System.Threading;
using System.Threading.Tasks;

public interface IBomService
{
    Task<(Maybe<BomLocations>, ApiCallStatusEnum)> GetBomLocationsByPostcode(string postcode,
        CancellationToken cancellationToken = default(CancellationToken));
}
