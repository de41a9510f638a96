using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using PrileBex.Core.Api;
using PrileBex.Core.Extensions;
using PrileBex.Core.Models;
using PrileBex.Core.Repository;
using Newtonsoft.Json;
using Refit;
using Xamarin.Essentials;
using FreshMvvm;

using Newtonsoft.Json.Serialization;
using PrileBex.Core.Data;
using PrileBex.Core.Converters;

namespace PrileBex.Core.Services
{
    public class BomService : IBomService
    {
        private readonly IBomRepository _bomRepository;
        private readonly IAppInsights _appInsights;
        private readonly IBomApiServiceApi _bomApiServiceApi;

        public BomService(IBomRepository bomRepository, IAppInsights appInsights)
        {
            _bomRepository = bomRepository;
            _appInsights = appInsights;
            var serializerSettings = WillyWeatherJsonConverter.Settings;
            // Json errors met while Refit deserialises through this serializer go to
            // HandleDeserializationError instead of being thrown.
            serializerSettings.Error = HandleDeserializationError;
            // Resolved by name, so the HttpClient must be registered under
            // Constants.BomApiInstanceName before this service is built.
            var client = FreshIOC.Container.Resolve<HttpClient>(Constants.BomApiInstanceName);
            _bomApiServiceApi = RestService.For<IBomApiServiceApi>(client, new RefitSettings
            {
                ContentSerializer = new NewtonsoftJsonContentSerializer(serializerSettings)
            });
        }

        /// <summary>
        /// Order is cache, then connectivity, then network. A cache hit returns Ok without any
        /// network call. Without internet and without a cache entry, the result is None with
        /// NoInternet.
        /// </summary>
        public async Task<(Maybe<BomLocations>, ApiCallStatusEnum)> GetBomLocationsByPostcode(string postcode, CancellationToken cancellationToken = default)
        {
            // Do we have cached places for this postcode?
            var cachedBomLocations = await GetBomLocationsByPostcodeCache(postcode).ConfigureAwait(false);
            if (cachedBomLocations.HasValue)
                return (cachedBomLocations.Value.BomLocations.ToMaybe(), ApiCallStatusEnum.Ok);

            // No! Check if we have an internet connection
            var current = Connectivity.NetworkAccess;

            // If we have cached places, but no internet connection
            // then return the cached data with an ApiCallStatusEnum.NoInternet status
            if (cachedBomLocations.HasValue && current != NetworkAccess.Internet)
                return (cachedBomLocations.Value.BomLocations.ToMaybe(), ApiCallStatusEnum.NoInternet);

            // We haven't got an internet connnection and we have no data cached
            if (current != NetworkAccess.Internet)
                return (Maybe<BomLocations>.None, ApiCallStatusEnum.NoInternet);

            try
            {
                var result = await ResilientCall.ExecuteWithRetry(async () => { return await _bomApiServiceApi.GetLocation(postcode, cancellationToken); }, 2);

                // Success needs both a successful Polly outcome and a success status code.
                // Anything else is logged below.
                if (result.Outcome == Polly.OutcomeType.Successful && result.Result.IsSuccessStatusCode)
                {
                    // Checked after the call returns, so a cancelled lookup neither reads the body
                    // nor writes to the cache.
                    if (cancellationToken.IsCancellationRequested)
                        return (Maybe<BomLocations>.None, ApiCallStatusEnum.Error);

                    using var content = result.Result.Content;
                    var json = await content.ReadAsStringAsync().ConfigureAwait(false);
                    var bomLocations = Newtonsoft.Json.JsonConvert.DeserializeObject<BomLocations>(json);
                    var bomLocationData = new BomLocationData
                    {
                        Postcode = postcode,
                        BomLocationDataJson = BomLocations.ToJson(bomLocations)
                    };
                    // Stored by postcode, so the next lookup for it can be served from the cache
                    // without the network.
                    await _bomRepository.InsertBomLocationsByPostcode(bomLocationData).ConfigureAwait(false);

                    return (bomLocations.ToMaybe(), ApiCallStatusEnum.Ok);
                }

                // Reached on a failed outcome or a non-success status. The final exception is
                // logged with the postcode.
                _appInsights.Error("WeatherService", "API error in GetWeatherByLocation " + postcode,
                    result.FinalException);
            }
            catch (Exception e)
            {
                _appInsights.Error("WeatherService", "API error in GetWeatherByLocation " + postcode + ", " + e.Message, e);
            }

            return cachedBomLocations.HasValue ? (cachedBomLocations.Value.BomLocations.ToMaybe(), ApiCallStatusEnum.Error) : (Maybe<BomLocations>.None, ApiCallStatusEnum.Error);
        }

        Task<Maybe<BomLocationData>> GetBomLocationsByPostcodeCache(string postcode)
        {
            return _bomRepository.GetBomLocationsByPostcodeCache(postcode);
        }

        /// <summary>
        /// Marking the error handled makes Json.NET skip the failing member and carry on, so one
        /// bad field does not fail the whole response. The error is still logged.
        /// </summary>
        void HandleDeserializationError(object? sender, ErrorEventArgs errorArgs)
        {
            // Just ignore errors on the incoming data
            errorArgs.ErrorContext.Handled = true;
            _appInsights.Error("WeatherService", "HandleDeserializationError", errorArgs.ErrorContext.Error);
        }
    }
}
