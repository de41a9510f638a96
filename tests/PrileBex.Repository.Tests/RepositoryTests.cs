using System;
using System.Linq;
using System.Threading.Tasks;
using PrileBex.Core;
using PrileBex.Core.Models;
using PrileBex.Core.Repository;
using Xunit;

namespace PrileBex.Repository.Tests;

public sealed class RepositoryTests : IDisposable
{
    readonly TempSQLite _sqlite = new TempSQLite();

    public void Dispose() => _sqlite.Dispose();

    [Fact]
    public async Task SavedPlacesAreUpsertedOrderedAndOverwritten()
    {
        var repository = new LocationRepository(_sqlite);
        Assert.Empty(await repository.GetMyLocations());
        Assert.False((await repository.GetFollowMyLocation()).HasValue);

        await repository.InsertMyLocation(new MyLocation(2, 2, "Melbourne", "VIC", "Australia/Melbourne", 1));
        await repository.InsertMyLocation(new MyLocation(1, 1, "Sydney", "NSW", "Australia/Sydney", 2));
        await repository.InsertMyLocation(new MyLocation(Constants.FollowMyLocationId, 3, "Hobart", "TAS", "Australia/Hobart", 0));

        // Moving the follow entry to another place replaces its row instead of adding one.
        var follow = (await repository.GetFollowMyLocation()).Value;
        follow.UpdateLocation(4, "Perth", "WA", "Australia/Perth");
        await repository.InsertMyLocation(follow);

        var saved = await repository.GetMyLocations();
        Assert.Equal(new[] { "Perth", "Melbourne", "Sydney" }, saved.Select(x => x.City));
        Assert.Equal(4, (await repository.GetFollowMyLocation()).Value.LocationId);

        // Deleting Melbourne and renumbering, as the places page does, leaves exactly the new list.
        saved.RemoveAt(1);
        for (var i = 0; i < saved.Count; i++)
            saved[saved.Count - 1 - i].ChangeOrderNum(i);
        await repository.OverwriteMyLocations(saved);

        var overwritten = await repository.GetMyLocations();
        Assert.Equal(new[] { "Sydney", "Perth" }, overwritten.Select(x => x.City));
        Assert.Equal(new[] { 0, 1 }, overwritten.Select(x => x.OrderNum));
    }

    [Fact]
    public async Task WeatherCacheIsKeyedByLocationAndKnowsItsAge()
    {
        var repository = new WeatherRepository(_sqlite);
        await repository.InsertWeather(new WeatherData { LocationId = 5, Name = "Old", CachedTimestamp = DateTimeOffset.UtcNow.AddHours(-1), WillyWeatherJson = "{}" });
        await repository.InsertWeather(new WeatherData { LocationId = 5, Name = "Sydney", Latitude = -33.87, Longitude = 151.21, CachedTimestamp = DateTimeOffset.UtcNow, WillyWeatherJson = "{}" });
        await repository.InsertWeather(new WeatherData { LocationId = 6, Name = "Stale", CachedTimestamp = DateTimeOffset.UtcNow.AddHours(-5), WillyWeatherJson = "{}" });

        var cached = await repository.GetWeather(5);
        Assert.Equal("Sydney", cached.Value.Name);
        Assert.True(cached.Value.IsFresh(Constants.StoreCacheDuration));
        Assert.False((await repository.GetWeather(6)).Value.IsFresh(Constants.LongCacheDuration));
        Assert.Equal("Sydney", (await repository.GetWeatherByCoordinates(-33.87, 151.21)).Value.Name);
        Assert.False((await repository.GetWeatherByCoordinates(-33.88, 151.21)).HasValue);

        // Only cached ids come back, one row each.
        var some = await repository.GetWeatherForLocations(new long[] { 5, 7 });
        Assert.Equal(5, some.Single().LocationId);

        await repository.DeleteWeather(5);
        Assert.False((await repository.GetWeather(5)).HasValue);
    }

    [Fact]
    public async Task NotificationsAreKeptPerDevice()
    {
        var repository = new NotificationRepository(_sqlite);
        var notifications = new MyNotifications("device-1", "token", 0, "", "", "", 0, "", "", "", "Off", "Off", "Off", "Off", true, false);
        await repository.UpdateMyNotifications(notifications);

        Assert.True(notifications.SetMorning("7:00"));
        Assert.False(notifications.SetMorning("7:00"));
        notifications.SetToken("token-2", false, true);
        await repository.UpdateMyNotifications(notifications);

        var stored = (await repository.GetMyNotifications("device-1")).Value;
        Assert.Equal("7:00", stored.Morning);
        Assert.Equal(DeviceType.AppleiOSDev, stored.DeviceType);
        Assert.False((await repository.GetMyNotifications("device-2")).HasValue);
    }
}
