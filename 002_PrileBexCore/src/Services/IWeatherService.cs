using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PrileBex.Core.Billing;
using PrileBex.Core.Data;
using PrileBex.Core.Models;

namespace PrileBex.Core.Services;

public interface IWeatherService
{
    /// <summary>
    /// This reads only from the cache and makes no request. Ids with no cached entry are simply
    /// absent from the result.
    /// </summary>
    Task<List<WeatherData>> GetCachedWeatherForLocations(IEnumerable<long> locationIds);

    /// <summary>
    /// cacheDuration is optional. The returned status says whether the data came from the network,
    /// the cache only, or is missing because of no internet or an error.
    /// </summary>
    Task<(Maybe<WillyWeather>, ApiCallStatusEnum)> GetWeatherByLocation(long locationId,
        TimeSpan? cacheDuration = null,
        CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// This takes the same cache and status contract as GetWeatherByLocation, with the location
    /// given by coordinates.
    /// </summary>
    Task<(Maybe<WillyWeather>, ApiCallStatusEnum)> GetWeatherByCoordinates(double latitude, double longitude,
        TimeSpan? cacheDuration = null,
        CancellationToken cancellationToken = default(CancellationToken));

    Task DeleteWeatherByLocation(long locationId);

    /// <summary>
    /// This sets the location used for follow-my-location, together with its city, state and time
    /// zone.
    /// </summary>
    Task UpdateFollowMyLocation(long locationId, string city, string state, string timeZone);

    /// <summary>
    /// Get the closest locations to an input lat/lon coordinate, only locations within the server cache area can be returned.
    /// </summary>
    /// <param name="latitude">The input latitude.</param>
    /// <param name="longitude">The input longitude.</param>
    /// <param name="cancellationToken">The CancellationToken object.</param>
    /// <returns>A List of Location objects from the server sorted by distance (closest to furthest).</returns>
    Task<(Maybe<List<Location>> Locations, ApiCallStatusEnum Status)> GetClosestLocationsByCoordinates(double latitude, double longitude,
        CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// Get the closest locations to an input locationId, only locations within the server cache area can be returned.
    /// </summary>
    /// <param name="id">The input locationId.</param>
    /// <param name="cancellationToken">The CancellationToken object.</param>
    /// <returns>A List of Location objects from the server sorted by distance (closest to furthest).</returns>
    Task<(Maybe<List<Location>>, ApiCallStatusEnum)> GetClosestLocationsById(long id,
        CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// A Nothing comes with a status that gives the reason, such as no internet or an error.
    /// </summary>
    Task<(Maybe<List<Location>>, ApiCallStatusEnum)> GetLocationsByQuery(string query,
        CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// cacheDuration is optional and sets how long cached warnings may be reused, following the
    /// same pattern as the weather calls.
    /// </summary>
    Task<(Maybe<List<WillyWarning>>, ApiCallStatusEnum)> GetWarningsForState(string state, TimeSpan? cacheDuration = null,
        CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// Only a status is returned, so callers cannot see the response body.
    /// </summary>
    Task<ApiCallStatusEnum> SetPushRegistration(MyNotifications payload,
        CancellationToken cancellationToken = default(CancellationToken));

    #region In-App Billing

    /// <summary>
    /// The server validates the receipt. The Maybe is Nothing whenever the status is not Ok or no
    /// validation was returned.
    /// </summary>
    Task<(Maybe<ApplePurchaseValidation>, ApiCallStatusEnum)> BillingVerifyIos(AppleReceipt payload,
        CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// This is the Google Play counterpart of BillingVerifyIos, with the same status pairing.
    /// </summary>
    Task<(Maybe<GooglePurchaseValidation>, ApiCallStatusEnum)> BillingVerifyAndroid(GoogleReceipt payload,
        CancellationToken cancellationToken = default(CancellationToken));

    #endregion
}
