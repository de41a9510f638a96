using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using PrileBex.Core.Api;
using PrileBex.Core.Billing;
using PrileBex.Core.Data;
using PrileBex.Core.Extensions;
using PrileBex.Core.Models;
using PrileBex.Core.Repository;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Refit;
using System;
using System.Collections.Generic;
using PrileBex.Core.Converters;
using FreshMvvm;
using Polly;
using Xamarin.Essentials;
using Location = PrileBex.Core.Data.Location;

namespace PrileBex.Core.Services
{
    /// <summary>
    /// Serves weather, warnings and place lookups from the local repositories when possible,
    /// falling back to the remote API through ResilientCall. Each call returns a Maybe paired with
    /// a status, so callers can tell fresh data (Ok) from cached data served offline (NoInternet)
    /// or after a failed fetch (Error).
    /// </summary>
    public class WeatherService : IWeatherService
    {
        private readonly IWeatherRepository _weatherRepository;
        private readonly ILocationRepository _locationRepository;
        private readonly IWarningsRepository _warningsRepository;
        private readonly IAppInsights _appInsights;
        private readonly IWeatherServiceApi _weatherServiceApi;

        public WeatherService(IWeatherRepository weatherRepository, ILocationRepository locationRepository, IWarningsRepository warningsRepository, IAppInsights appInsights)
        {
            _weatherRepository = weatherRepository;
            _locationRepository = locationRepository;
            _warningsRepository = warningsRepository;
            _appInsights = appInsights;

            // The error handler is attached to the shared settings object from
            // WillyWeatherJsonConverter. Every other user of those settings gets this handler too.
            var settings = WillyWeatherJsonConverter.Settings;
            // Deserialization errors are swallowed and logged rather than thrown, so one malformed
            // field leaves a default value instead of failing the whole response.
            settings.Error = HandleDeserializationError;

            // The named HttpClient must be registered in the FreshIOC container before this
            // service is constructed, or resolution fails here.
            var httpClient = FreshIOC.Container.Resolve<HttpClient>(Constants.BaseApiInstanceName);
            // Refit parses responses with the adjusted settings. The methods below read the raw
            // content and call JsonConvert directly, so the error handler reaches them only
            // through the global defaults, if at all.
            _weatherServiceApi = RestService.For<IWeatherServiceApi>(httpClient, new RefitSettings
            {
                ContentSerializer = new NewtonsoftJsonContentSerializer(settings)
            });
        }

        //Return cached weather data for an array of locations
        public Task<List<Models.WeatherData>> GetCachedWeatherForLocations(IEnumerable<long> locationIds)
        {
            // This is a cache read only. It never hits the network, so locations with nothing
            // cached are absent from the result.
            return _weatherRepository.GetWeatherForLocations(locationIds);
        }

        public async Task<(Maybe<WillyWeather>, ApiCallStatusEnum)> GetWeatherByLocation(long locationId, TimeSpan? cacheDuration = null, CancellationToken cancellationToken = default)
        {
            // When no duration is given, the store's standard freshness window applies.
            cacheDuration ??= Constants.StoreCacheDuration;

            //first look and see if we have this data in the cache and return it if hit and it's not stale
            var cachedWeather = await GetWeatherDataByLocationCache(locationId).ConfigureAwait(false);
            // A fresh cache hit is returned before connectivity is checked, so it works offline
            // and costs no request.
            if (cachedWeather.HasValue && cachedWeather.Value.IsFresh(cacheDuration.Value))
            {
                return (cachedWeather.Value.WillyWeather.ToMaybe(), ApiCallStatusEnum.Ok);
            }

            //failed the cache case - now check if we're offline because calling at that point would cause an error
            var status = Connectivity.NetworkAccess;

            //if we have cached data return that since it will probably be a three hour update and may be ok to grab anyhow caller can then choose to try again later
            if (cachedWeather.HasValue && status != NetworkAccess.Internet)
            {
                // Stale data is still returned here, but the NoInternet status lets the caller
                // know it may be out of date.
                return (cachedWeather.Value.WillyWeather.ToMaybe(), ApiCallStatusEnum.NoInternet);
            }

            //finally return empty let caller choose what to do
            if (status != NetworkAccess.Internet)
            {
                return (Maybe<WillyWeather>.None, ApiCallStatusEnum.NoInternet);
            }
            
            //doing this should give me a decent resilience chance to get cached data or get a good return when WW inevitably fails
            PolicyResult<HttpResponseMessage> policyResult;
            try
            {
                policyResult = await ResilientCall
                    .ExecuteWithRetry(async () => await _weatherServiceApi.GetWeatherByLocation(locationId, cancellationToken));

                // Both checks are needed. A successful Polly outcome can still carry a non-success
                // HTTP status once retries are exhausted on a handled result.
                if (policyResult.Outcome == OutcomeType.Successful && policyResult.Result.IsSuccessStatusCode)
                {
                    //cancel check so we don't waste time
                    if (cancellationToken.IsCancellationRequested) return (Maybe<WillyWeather>.None, ApiCallStatusEnum.Error);

                    // Disposing the content releases the response stream once it has been read
                    // into a string.
                    using var content = policyResult.Result.Content;
                    var json = await content.ReadAsStringAsync().ConfigureAwait(false);
                    var result = JsonConvert.DeserializeObject<WillyWeather>(json);

                    // The cache row is keyed by the requested locationId, not by the id in the
                    // response, so a later lookup by the same id hits it.
                    var weatherData = new WeatherData
                    {
                        LocationId = locationId,
                        Name = result.Location.Name,
                        CachedTimestamp = DateTimeOffset.UtcNow,
                        WillyWeatherJson = WillyWeather.ToJson(result),
                    };
                    // The write happens before returning. If the insert throws, the catch below
                    // returns the old cached data (or none) with Error, even though the fetch
                    // succeeded.
                    await _weatherRepository.InsertWeather(weatherData).ConfigureAwait(false);
                    return (result.ToMaybe(), ApiCallStatusEnum.Ok);
                }
                
                // FinalException is null when the failure was a non-success status rather than an
                // exception, so only the message identifies the call.
                _appInsights.Error("WeatherService", $"API error in GetWeatherByLocation {locationId}", policyResult.FinalException);
            }
            catch (Exception ex)
            {
                _appInsights.Error("WeatherService", $"API error in GetWeatherByLocation {locationId}, {ex.Message}", ex);
            }

            //if we have cached data return that since it will probably be a three hour update and may be ok to grab anyhow caller can then choose to try again later
            if (cachedWeather.HasValue)
                return (cachedWeather.Value.WillyWeather.ToMaybe(), ApiCallStatusEnum.Error);
            // No cache and a failed call leave the caller with nothing and Error.
            return (Maybe<WillyWeather>.None, ApiCallStatusEnum.Error);
        }

        public async Task<(Maybe<WillyWeather>, ApiCallStatusEnum)> GetWeatherByCoordinates(double latitude, double longitude, TimeSpan? cacheDuration = null, CancellationToken cancellationToken = default)
        {   
            cacheDuration ??= Constants.StoreCacheDuration;

            //since Willy doesn't cache coords, we are going to fudge this up and get the last location we checked
            var lastLongitude = Preferences.Get("LastLocationLongitude", 0d); 
            var lastLatitude = Preferences.Get("LastLocationLatitude", 0d); 
            // Zero serves as the "never stored" marker, so a stored position lying exactly on the
            // equator or meridian is never used for snapping.
            if (!lastLongitude.AboutEquals(0d) && !lastLatitude.AboutEquals(0d))
            {
                //so the weather is roughly the same close by - set this and then only fetch new cache if we go over that..
                if (Xamarin.Essentials.Location.CalculateDistance(latitude, longitude, lastLatitude, lastLongitude, DistanceUnits.Kilometers) < 0.15)
                {
                    latitude = lastLatitude;
                    longitude = lastLongitude;
                }
            }
            
            // After snapping, the coordinates may be the stored ones, so both the lookup and any
            // fetch below use them.
            var cachedWeather = await GetWeatherDataByCoordinatesCache(latitude, longitude).ConfigureAwait(false);
            if (cachedWeather.HasValue && cachedWeather.Value.IsFresh(cacheDuration.Value))
            {
                return (cachedWeather.Value.WillyWeather.ToMaybe(), ApiCallStatusEnum.Ok);
            }

            //failed the cache case - now check if we're offline because calling at that point would cause an error
            var status = Connectivity.NetworkAccess;

            //if we have cached data return that since it will probably be a three hour update and may be ok to grab anyhow caller can then choose to try again later
            if (cachedWeather.HasValue && status != NetworkAccess.Internet)
            {
                return (cachedWeather.Value.WillyWeather.ToMaybe(), ApiCallStatusEnum.NoInternet);
            }
            
            //finally return empty let caller choose what to do
            if (status != NetworkAccess.Internet)
            {
                return (Maybe<WillyWeather>.None, ApiCallStatusEnum.NoInternet);
            }
            
            PolicyResult<HttpResponseMessage> policyResult;
            try
            {
                policyResult = await ResilientCall.ExecuteWithRetry(async () => await _weatherServiceApi.GetWeatherByCoordinates(latitude, longitude, cancellationToken));
                if (policyResult.Outcome == OutcomeType.Successful && policyResult.Result.IsSuccessStatusCode)
                {
                    //cancel check so we don't waste time
                    if (cancellationToken.IsCancellationRequested) return (Maybe<WillyWeather>.None, ApiCallStatusEnum.Error);

                    using var content = policyResult.Result.Content;
                    var json = await content.ReadAsStringAsync().ConfigureAwait(false);
                    var result = JsonConvert.DeserializeObject<WillyWeather>(json);
                    //very rough bit of cache stuff
                    Preferences.Set("LastLocationLatitude", latitude);
                    Preferences.Set("LastLocationLongitude", longitude);
                    
                    //cache
                    var weatherData = new WeatherData
                    {
                        LocationId = result.Location.Id,
                        Latitude = latitude,
                        Longitude = longitude,
                        Name = result.Location.Name,
                        CachedTimestamp = DateTimeOffset.UtcNow,
                        WillyWeatherJson = WillyWeather.ToJson(result),
                    };
                    await _weatherRepository.InsertWeather(weatherData).ConfigureAwait(false);
                    return (result.ToMaybe(), ApiCallStatusEnum.Ok);
                }
                
                _appInsights.Error("WeatherService", $"API error in GetWeatherByCoordinates {latitude}, {longitude}", policyResult.FinalException);
            
            }
            catch (Exception ex)
            {
                _appInsights.Error("WeatherService", $"API error in GetWeatherByCoordinates {latitude}, {longitude}", ex);
                
            }

            //if we have cached data return that since it will probably be a three hour update and may be ok to grab anyhow caller can then choose to try again later
            if (cachedWeather.HasValue)
                return (cachedWeather.Value.WillyWeather.ToMaybe(), ApiCallStatusEnum.Error);
            return (Maybe<WillyWeather>.None, ApiCallStatusEnum.Error);
        }

        public async Task DeleteWeatherByLocation(long locationId)
        {
            await _weatherRepository.DeleteWeather(locationId).ConfigureAwait(false);
        }

        /// <summary>
        /// This rewrites the follow-my-location record only when one exists and points at a
        /// different location. If none exists, nothing is created.
        /// </summary>
        public async Task UpdateFollowMyLocation(long locationId, string city, string state, string timeZone)
        {
            var maybe = await _locationRepository.GetFollowMyLocation().ConfigureAwait(false);
            
            if (maybe.HasValue && maybe.Value.LocationId != locationId)
            {
                var myLocation = maybe.Value;
                myLocation.UpdateLocation(locationId, city, state, timeZone);
                await _locationRepository.InsertMyLocation(myLocation).ConfigureAwait(false);
            }
        }

        public async Task<(Maybe<List<Location>> Locations, ApiCallStatusEnum Status)> GetClosestLocationsByCoordinates(double latitude, double longitude, CancellationToken cancellationToken = default)
        {
            // Nearby places by position are never cached; every call needs the network.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                return (Maybe<List<Location>>.None, ApiCallStatusEnum.NoInternet);
            }
            
            PolicyResult<HttpResponseMessage> policyResult;
            try
            {
                policyResult = await ResilientCall
                    .ExecuteWithRetry(async () => await _weatherServiceApi.GetClosestLocationsByCoordinates(latitude, longitude, cancellationToken));

                if (policyResult.Outcome == OutcomeType.Successful && policyResult.Result.IsSuccessStatusCode)
                {
                    using var content = policyResult.Result.Content;
                    var json = await content.ReadAsStringAsync().ConfigureAwait(false);
                    var result = JsonConvert.DeserializeObject<List<Location>>(json);
                    return (result.ToMaybe(), ApiCallStatusEnum.Ok);
                }
                
                //cancel check so we don't waste time
                if (cancellationToken.IsCancellationRequested) return (Maybe<List<Location>>.None, ApiCallStatusEnum.Error);
                
                _appInsights.Error("WeatherService", $"API error in GetClosestLocationsByCoordinates {latitude}, {longitude}", policyResult.FinalException);
            
            }
            catch (Exception ex)
            {
                _appInsights.Error("WeatherService", $"API error in GetClosestLocationsByCoordinates {latitude}, {longitude}", ex);
            }
            
            return (Maybe<List<Location>>.None, ApiCallStatusEnum.Error);
        }
        
        public async Task<(Maybe<List<Location>>, ApiCallStatusEnum)> GetClosestLocationsById(long locationId, CancellationToken cancellationToken = default)
        {
            //first look and see if we have this data in the db, no cance, till API hit
            var maybe = await _locationRepository.GetClosestLocations(locationId);
            // Cached closest-location lists have no freshness check. Once stored, they are
            // returned indefinitely.
            if (maybe.HasValue)
            {
                return (maybe, ApiCallStatusEnum.Ok);
            }

            //failed the cache case - now check if we're offline because calling at that point would cause an error
            var status = Connectivity.NetworkAccess;
            if (status != NetworkAccess.Internet)
            {
                return (Maybe<List<Location>>.None, ApiCallStatusEnum.NoInternet);
            }
            
            PolicyResult<HttpResponseMessage> policyResult;
            try
            {
                policyResult = await ResilientCall
                    .ExecuteWithRetry(async () => await _weatherServiceApi.GetClosestLocationsById(locationId, cancellationToken));

                if (policyResult.Outcome == OutcomeType.Successful && policyResult.Result.IsSuccessStatusCode)
                {
                    using var content = policyResult.Result.Content;
                    var json = await content.ReadAsStringAsync().ConfigureAwait(false);
                    var result = JsonConvert.DeserializeObject<List<Location>>(json);
                    // The result is stored under the source location id so the cache check above
                    // hits next time.
                    await _locationRepository.AddClosestLocations(locationId, result);
                    return (result.ToMaybe(), ApiCallStatusEnum.Ok);
                }
                
                //cancel check so we don't waste time
                if (cancellationToken.IsCancellationRequested) return (Maybe<List<Location>>.None, ApiCallStatusEnum.Error);
                
                _appInsights.Error("WeatherService", $"API error in GetClosestLocationsById {locationId}", policyResult.FinalException);
            
            }
            catch (Exception ex)
            {
                _appInsights.Error("WeatherService", $"API error in GetClosestLocationsById {locationId}", ex);
            }
            
            return (Maybe<List<Location>>.None, ApiCallStatusEnum.Error);
        }

        /// <summary>
        /// Search results are cached per exact query string, and cached results have no expiry.
        /// </summary>
        public async Task<(Maybe<List<Location>>, ApiCallStatusEnum)> GetLocationsByQuery(string query, CancellationToken cancellationToken = default)
        {
            //first look and see if we have this data in the db, no cance, till API hit
            var maybe = await _locationRepository.GetLocationsByQuery(query);
            if (maybe.HasValue)
            {
                return (maybe, ApiCallStatusEnum.Ok);
            }

            //failed the cache case - now check if we're offline because calling at that point would cause an error
            var status = Connectivity.NetworkAccess;
            if (status != NetworkAccess.Internet)
            {
                return (Maybe<List<Location>>.None, ApiCallStatusEnum.NoInternet);
            }
            
            PolicyResult<HttpResponseMessage> policyResult;
            try
            {
                policyResult = await ResilientCall
                    .ExecuteWithRetry(async () => await _weatherServiceApi.GetLocationsByQuery(query, cancellationToken));

                if (policyResult.Outcome == OutcomeType.Successful && policyResult.Result.IsSuccessStatusCode)
                {
                    using var content = policyResult.Result.Content;
                    var json = await content.ReadAsStringAsync().ConfigureAwait(false);
                    var result = JsonConvert.DeserializeObject<List<Location>>(json);
                    // If the insert throws, the catch logs it and the fetched results are
                    // discarded with Error.
                    await _locationRepository.AddLocationsByQuery(query, result);
                    return (result.ToMaybe(), ApiCallStatusEnum.Ok);
                }
                
                //cancel check so we don't waste time
                if (cancellationToken.IsCancellationRequested) return (Maybe<List<Location>>.None, ApiCallStatusEnum.Error);
                
                _appInsights.Error("WeatherService", "API error in GetLocationsByQuery " + query, policyResult.FinalException);
            
            }
            catch (Exception ex)
            {
                _appInsights.Error("WeatherService", "API error in GetLocationsByQuery " + query, ex);
            }
            
            return (Maybe<List<Location>>.None, ApiCallStatusEnum.Error);
        }

        private Task<Maybe<WeatherData>> GetWeatherDataByLocationCache(long locationId)
        {
            return _weatherRepository.GetWeather(locationId); 
        }
        
        private async Task<Maybe<WeatherData>> GetWeatherDataByCoordinatesCache(double latitude, double longitude)
        {
            // The lookup matches on the coordinates passed in, which is why
            // GetWeatherByCoordinates snaps nearby positions first.
            return await _weatherRepository.GetWeatherByCoordinates(latitude, longitude).ConfigureAwait(false); 
        }

        private void HandleDeserializationError(object sender, ErrorEventArgs errorArgs)
        {
            // The error is marked handled before logging, so Newtonsoft continues deserializing
            // past the bad member.
            errorArgs.ErrorContext.Handled = true;
            _appInsights.Error("WeatherService", "HandleDeserializationError", errorArgs.ErrorContext.Error);
        }

        public async Task<(Maybe<List<WillyWarning>>, ApiCallStatusEnum)> GetWarningsForState(string state, TimeSpan? cacheDuration = null, CancellationToken cancellationToken = default)
        {
            // Warnings use their own freshness window, separate from forecasts.
            cacheDuration ??= Constants.WarningsCacheDuration;
            
            //first look and see if we have this data in the cache and return it if hit and it's not stale
            var cachedWarning = await _warningsRepository.GetWarnings(state).ConfigureAwait(false);
            if (cachedWarning.HasValue && cachedWarning.Value.IsFresh(cacheDuration.Value))
            {
                return (cachedWarning.Value.WillyWarnings.ToMaybe(), ApiCallStatusEnum.Ok);
            }

            //failed the cache case - now check if we're offline because calling at that point would cause an error
            var status = Connectivity.NetworkAccess;

            //if we have cached data return that since it will probably be a three hour update and may be ok to grab anyhow caller can then choose to try again later
            if (cachedWarning.HasValue && status != NetworkAccess.Internet)
            {
                return (cachedWarning.Value.WillyWarnings.ToMaybe(), ApiCallStatusEnum.NoInternet);
            }

            //finally return empty let caller choose what to do
            if (status != NetworkAccess.Internet)
            {
                return (Maybe<List<WillyWarning>>.None, ApiCallStatusEnum.NoInternet);
            }
            
            //doing this should give me a decent resilience chance to get cached data or get a good return when WW inevitably fails
            PolicyResult<HttpResponseMessage> policyResult;
            try
            {
                policyResult = await ResilientCall
                    .ExecuteWithRetry(async () => await _weatherServiceApi.GetWarningsForState(state, cancellationToken));

                if (policyResult.Outcome == OutcomeType.Successful && policyResult.Result.IsSuccessStatusCode)
                {
                    //cancel check so we don't waste time
                    if (cancellationToken.IsCancellationRequested) return (Maybe<List<WillyWarning>>.None, ApiCallStatusEnum.Error);

                    using var content = policyResult.Result.Content;
                    var json = await content.ReadAsStringAsync().ConfigureAwait(false);
                    var result = JsonConvert.DeserializeObject<List<WillyWarning>>(json);

                    var warningData = new WarningData
                    {
                        State = state,
                        StateFullName = "",
                        CachedTimestamp = DateTimeOffset.UtcNow,
                        WillyWarningsJson = WillyWarning.ToJson(result),
                    };
                    // The row is keyed by state, matching the GetWarnings(state) lookup above.
                    await _warningsRepository.InsertWarning(warningData).ConfigureAwait(false);
                    return (result.ToMaybe(), ApiCallStatusEnum.Ok);
                }
                
                _appInsights.Error("WeatherService", "API error in GetWarningsForState " + state, policyResult.FinalException);
            }
            catch (Exception ex)
            {
                _appInsights.Error("WeatherService", "API error in GetWarningsForState " + state, ex);
            }

            //if we have cached data return that since it will probably be a three hour update and may be ok to grab anyhow caller can then choose to try again later
            if (cachedWarning.HasValue)
                return (cachedWarning.Value.WillyWarnings.ToMaybe(), ApiCallStatusEnum.Error);
            return (Maybe<List<WillyWarning>>.None, ApiCallStatusEnum.Error);
        }

        public async Task<ApiCallStatusEnum> SetPushRegistration(MyNotifications payload, CancellationToken cancellationToken = default)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                return ApiCallStatusEnum.NoInternet;
            }
            
            // This call has no try/catch, so exceptions thrown through ResilientCall reach the
            // caller instead of becoming Error.
            var policyResult = await ResilientCall
                .ExecuteWithRetry(async () => await _weatherServiceApi.SetPushRegistration(payload, cancellationToken));

            if (policyResult.Outcome == OutcomeType.Successful && policyResult.Result.IsSuccessStatusCode)
            {
                return ApiCallStatusEnum.Ok;
            }
            
            return ApiCallStatusEnum.Error;
        }

        /// <summary>
        /// Receipt checks are never cached, and there is no fallback. Without the network, the
        /// result is always None.
        /// </summary>
        public async Task<(Maybe<ApplePurchaseValidation>, ApiCallStatusEnum)> BillingVerifyIos(AppleReceipt payload, CancellationToken cancellationToken = default)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                return (Maybe<ApplePurchaseValidation>.None, ApiCallStatusEnum.NoInternet);
            }
            
            PolicyResult<HttpResponseMessage> policyResult;
            try
            {
                policyResult = await ResilientCall
                    .ExecuteWithRetry(async () => await _weatherServiceApi.BillingVerifyIos(payload, cancellationToken));

                if (policyResult.Outcome == OutcomeType.Successful && policyResult.Result.IsSuccessStatusCode)
                {
                    using var content = policyResult.Result.Content;
                    var json = await content.ReadAsStringAsync().ConfigureAwait(false);
                    var result = JsonConvert.DeserializeObject<ApplePurchaseValidation>(json);
                    // A successful response is returned as parsed; deciding whether the purchase
                    // is valid is left to the caller, based on the returned validation.
                    return (result.ToMaybe(), ApiCallStatusEnum.Ok);
                }

                _appInsights.Error("WeatherService", "API error in BillingVerifyIos", policyResult.FinalException);
            
            }
            catch (Exception ex)
            {
                _appInsights.Error("WeatherService", "API error in BillingVerifyIos", ex);
            }
            
            return (Maybe<ApplePurchaseValidation>.None, ApiCallStatusEnum.Error);
        }
        
        public async Task<(Maybe<GooglePurchaseValidation>, ApiCallStatusEnum)> BillingVerifyAndroid(GoogleReceipt payload, CancellationToken cancellationToken = default)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                return (Maybe<GooglePurchaseValidation>.None, ApiCallStatusEnum.NoInternet);
            }
            
            PolicyResult<HttpResponseMessage> policyResult;
            try
            {
                policyResult = await ResilientCall
                    .ExecuteWithRetry(async () => await _weatherServiceApi.BillingVerifyAndroid(payload, cancellationToken));

                if (policyResult.Outcome == OutcomeType.Successful && policyResult.Result.IsSuccessStatusCode)
                {
                    using var content = policyResult.Result.Content;
                    var json = await content.ReadAsStringAsync().ConfigureAwait(false);
                    var result = JsonConvert.DeserializeObject<GooglePurchaseValidation>(json);
                    return (result.ToMaybe(), ApiCallStatusEnum.Ok);
                }

                _appInsights.Error("WeatherService", "API error in BillingVerifyAndroid", policyResult.FinalException);
            
            }
            catch (Exception ex)
            {
                _appInsights.Error("WeatherService", "API error in BillingVerifyAndroid", ex);
            }
            
            return (Maybe<GooglePurchaseValidation>.None, ApiCallStatusEnum.Error);
        }
    }
}
