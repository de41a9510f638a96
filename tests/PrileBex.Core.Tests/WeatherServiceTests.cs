using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using FreshMvvm;
using PrileBex.Core.Data;
using PrileBex.Core.Models;
using PrileBex.Core.Repository;
using PrileBex.Core.Services;
using Xunit;

namespace PrileBex.Core.Tests
{
    public class WeatherServiceTests
    {
        [Fact]
        public async Task FetchedWeatherIsCachedAndThenServedFromTheCache()
        {
            var server = new AnswerHandler(WillyWeather.ToJson(new WillyWeather { Location = Constants.Brisbane }));
            FreshIOC.Container.Register(new HttpClient(server) { BaseAddress = new Uri("http://127.0.0.1") }, Constants.BaseApiInstanceName);
            var service = new WeatherService(new MemoryWeatherRepository(), null, null, null);

            var first = await service.GetWeatherByLocation(Constants.Brisbane.Id);
            var second = await service.GetWeatherByLocation(Constants.Brisbane.Id);

            Assert.Equal((ApiCallStatusEnum.Ok, "Brisbane"), (first.Item2, first.Item1.Value.Location.Name));
            Assert.Equal((ApiCallStatusEnum.Ok, "Brisbane"), (second.Item2, second.Item1.Value.Location.Name));
            Assert.Equal(new[] { "/api/weather/5381 1.0" }, server.Requests);
        }

        class AnswerHandler : HttpMessageHandler
        {
            readonly string _json;
            public List<string> Requests { get; } = new List<string>();

            public AnswerHandler(string json) => _json = json;

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                Requests.Add(request.RequestUri.AbsolutePath + " " + request.Headers.GetValues("x-api-version").Single());
                return Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(_json) });
            }
        }

        class MemoryWeatherRepository : IWeatherRepository
        {
            readonly Dictionary<long, WeatherData> _rows = new Dictionary<long, WeatherData>();

            public Task<Maybe<WeatherData>> GetWeather(long locationId) =>
                Task.FromResult(_rows.TryGetValue(locationId, out var row) ? new Maybe<WeatherData>(row) : Maybe<WeatherData>.None);

            public Task<Maybe<WeatherData>> GetWeatherByCoordinates(double latitude, double longitude) => throw new NotSupportedException();

            public Task<List<WeatherData>> GetWeatherForLocations(IEnumerable<long> locationIds) => throw new NotSupportedException();

            public Task InsertWeather(WeatherData weather)
            {
                _rows[weather.LocationId] = weather;
                return Task.CompletedTask;
            }

            public Task DeleteWeather(long locationId) => throw new NotSupportedException();
        }
    }
}
