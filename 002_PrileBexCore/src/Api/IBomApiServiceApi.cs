/*
 * Refit GET that places the postcode into the location search query and returns the raw HTTP
 * response.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Refit;

namespace PrileBex.Core.Api
{
    public interface IBomApiServiceApi
    {
        [Get("/v1/locations?search={postcode}")]
        Task<HttpResponseMessage> GetLocation(string postcode, CancellationToken cancellationToken = default);
    }
}
