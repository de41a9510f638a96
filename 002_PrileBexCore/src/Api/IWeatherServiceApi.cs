/*
 * Declares the weather backend's HTTP endpoints for Refit: each method maps to a GET or POST route
 * and returns the raw HttpResponseMessage, leaving status checks and deserialization to the
 * caller.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using PrileBex.Core.Billing;
using PrileBex.Core.Models;
using Refit;

namespace PrileBex.Core.Api
{
    /// <summary>
    /// Every request made through this interface carries the header given by
    /// Constants.BaseApiVersionHeader.
    /// </summary>
    [Headers(Constants.BaseApiVersionHeader)]
    public interface IWeatherServiceApi
    {
        [Get("/api/weather/{locationId}")]
        Task<HttpResponseMessage> GetWeatherByLocation(long locationId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Refit turns each [Query] argument into a query-string pair named after the parameter,
        /// such as latitude and longitude.
        /// </summary>
        [Get("/api/weatherbycoordinates")]
        Task<HttpResponseMessage> GetWeatherByCoordinates([Query] double latitude, [Query] double longitude,
            CancellationToken cancellationToken = default);

        [Get("/api/closestlocationsbycoordinates")]
        Task<HttpResponseMessage> GetClosestLocationsByCoordinates([Query] double latitude, [Query] double longitude,
            CancellationToken cancellationToken = default);

        [Get("/api/closestlocationsbyid")]
        Task<HttpResponseMessage> GetClosestLocationsById([Query] long id, CancellationToken cancellationToken = default);

        [Get("/api/locationsbyquery")]
        Task<HttpResponseMessage> GetLocationsByQuery([Query] string query,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// The state string fills a path segment, so Refit URL-encodes it.
        /// </summary>
        [Get("/api/warnings/{state}")]
        Task<HttpResponseMessage> GetWarningsForState(string state, CancellationToken cancellationToken = default);

        /// <summary>
        /// Refit's configured content serializer writes each [Body] payload, here and for the
        /// billing receipts below.
        /// </summary>
        [Post("/api/pushregistration")]
        Task<HttpResponseMessage> SetPushRegistration([Body] MyNotifications payload,
            CancellationToken cancellationToken = default);

        // Billing
        [Post("/api/billingverifyios")]
        Task<HttpResponseMessage> BillingVerifyIos([Body] AppleReceipt payload,
            CancellationToken cancellationToken = default);

        [Post("/api/billingverifyandroid")]
        Task<HttpResponseMessage> BillingVerifyAndroid([Body] GoogleReceipt payload,
            CancellationToken cancellationToken = default);
    }
}
