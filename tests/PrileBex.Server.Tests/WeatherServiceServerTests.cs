using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using FreshMvvm;
using NodaTime;
using NodaTime.Text;
using PrileBex.Core;
using PrileBex.Core.Billing;
using PrileBex.Core.Models;
using PrileBex.Core.Repository;
using PrileBex.Core.Services;
using SQLite;
using Xamarin.Essentials;
using Xunit;

namespace PrileBex.Server.Tests;

/// <summary>
/// The app's WeatherService and BomService against the WeatherServer on 127.0.0.1, reached
/// through the base URLs of Constants.
/// </summary>
public sealed class WeatherServiceServerTests : IDisposable, ISQLite
{
    static readonly Lazy<string> ServerUrl = new Lazy<string>(() =>
    {
        var app = WeatherServer.Program.Create(new[] { "0" });
        app.StartAsync().Wait();
        var url = app.Urls.Single();
        // Set before Constants is first read, so both base URLs name this server.
        Environment.SetEnvironmentVariable("PRILEBEX_BASE_API_URL", url);
        Environment.SetEnvironmentVariable("PRILEBEX_BOM_API_URL", url);
        return url;
    });

    readonly string _folder = Directory.CreateTempSubdirectory("prilebex-server-").FullName;
    SQLiteAsyncConnection _connection;
    readonly WeatherService _service;

    public SQLiteAsyncConnection Connection => _connection ??= new SQLiteAsyncConnection(Path.Combine(_folder, "PrileBexApp.db3"), true);

    public WeatherServiceServerTests()
    {
        _ = ServerUrl.Value;
        _service = CreateService();
    }

    // Apart from the constructor, so that Constants is first read once ServerUrl has set the URLs.
    [MethodImpl(MethodImplOptions.NoInlining)]
    WeatherService CreateService()
    {
        FreshIOC.Container.Register(new HttpClient { BaseAddress = Constants.BaseApiUrl }, Constants.BaseApiInstanceName);
        FreshIOC.Container.Register(new HttpClient { BaseAddress = Constants.BomApiUrl }, Constants.BomApiInstanceName);
        return new WeatherService(new WeatherRepository(this), new LocationRepository(this), new WarningsRepository(this), new AppInsights());
    }

    public void Dispose()
    {
        _connection?.CloseAsync().Wait();
        Directory.Delete(_folder, true);
    }

    [Fact]
    public async Task WeatherByIdIsSevenDaysFromTodayThenServedFromTheCache()
    {
        var (weather, status) = await _service.GetWeatherByLocation(Constants.Hobart.Id);

        Assert.Equal((ApiCallStatusEnum.Ok, "Hobart"), (status, weather.Value.Location.Name));
        var today = SystemClock.Instance.GetCurrentInstant().InZone(DateTimeZoneProviders.Tzdb["Australia/Hobart"]).Date;
        var days = weather.Value.Forecasts.Weather.Days.Select(x => LocalDateTimePattern.CreateWithInvariantCulture("yyyy-MM-dd HH:mm:ss").Parse(x.DateTime).Value.Date);
        Assert.Equal(Enumerable.Range(0, 7).Select(today.PlusDays), days);
        Assert.Equal(weather.Value.Forecasts.Weather.Days.Select(x => x.DateTime), weather.Value.RegionPrecis.Days.Select(x => x.DateTime));

        // Without a network the fresh copy still answers Ok: it comes from the cache.
        Connectivity.NetworkAccess = NetworkAccess.None;
        try
        {
            var (cached, cachedStatus) = await _service.GetWeatherByLocation(Constants.Hobart.Id);
            Assert.Equal((ApiCallStatusEnum.Ok, "Hobart"), (cachedStatus, cached.Value.Location.Name));
        }
        finally
        {
            Connectivity.NetworkAccess = NetworkAccess.Internet;
        }
    }

    [Fact]
    public async Task UnknownIdTakesTheErrorPath()
    {
        var (weather, status) = await _service.GetWeatherByLocation(987654321);

        Assert.Equal((false, ApiCallStatusEnum.Error), (weather.HasValue, status));
    }

    [Fact]
    public async Task QueryFindsPlacesByNameOrPostcode()
    {
        var (byName, status) = await _service.GetLocationsByQuery("port l");
        var (byPostcode, _) = await _service.GetLocationsByQuery("087");

        Assert.Equal(ApiCallStatusEnum.Ok, status);
        Assert.Equal(new[] { "Port Lincoln" }, byName.Value.Select(x => x.Name));
        Assert.Equal(new[] { "Alice Springs" }, byPostcode.Value.Select(x => x.Name));
    }

    [Fact]
    public async Task NearestPlacesComeNearestFirst()
    {
        // A point in Hobart's harbour, between Hobart and Sandy Bay.
        var (places, status) = await _service.GetClosestLocationsByCoordinates(-42.888, 147.335);

        Assert.Equal(ApiCallStatusEnum.Ok, status);
        Assert.Equal(new[] { "Hobart", "Sandy Bay", "Kingston" }, places.Value.Take(3).Select(x => x.Name));
        Assert.Equal(places.Value.Select(x => x.Distance).Order(), places.Value.Select(x => x.Distance));
    }

    [Fact]
    public async Task WarningsAreThoseOfTheState()
    {
        var (vic, status) = await _service.GetWarningsForState("VIC");
        var (sa, _) = await _service.GetWarningsForState("SA");

        Assert.Equal(ApiCallStatusEnum.Ok, status);
        Assert.Contains("Severe Weather Warning", vic.Value.Select(x => x.WarningType.Name));
        Assert.Empty(sa.Value);
    }

    [Fact]
    public async Task BillingVerificationAnswersNotValid()
    {
        var (validation, status) = await _service.BillingVerifyAndroid(new GoogleReceipt { ProductId = Constants.SubscriptionProductId, SignedData = "{}", Signature = "x" });

        Assert.Equal((ApiCallStatusEnum.Ok, false), (status, validation.Value.IsValid));
    }

    [Fact]
    public async Task RadarPlacesOfAPostcodeHaveTheirGeohash()
    {
        var bom = new BomService(new BomRepository(this), new AppInsights());

        var (places, status) = await bom.GetBomLocationsByPostcode(Constants.Darwin.Postcode);

        Assert.Equal(ApiCallStatusEnum.Ok, status);
        var darwin = Assert.Single(places.Value.Data);
        Assert.Equal(("Darwin", "qvv117"), (darwin.Name, darwin.Geohash.Substring(0, 6)));
    }
}
