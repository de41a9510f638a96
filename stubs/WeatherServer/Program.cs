// Stand-in for the app's backend (IWeatherServiceApi at Constants.BaseApiUrl) and the BoM
// locations API (IBomApiServiceApi at Constants.BomApiUrl): an ASP.NET Core minimal API bound to
// 127.0.0.1 that answers every route of both from its data file (places.json) and the request.
//
//   dotnet run --project stubs/WeatherServer -- [port] [--data <file>] [--test-hooks]
//
// The port defaults to 5080. --test-hooks adds the routes under /test/ that only tests call.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using NodaTime;
using NodaTime.Text;
using PrileBex.Core.Billing;
using PrileBex.Core.Data;
using PrileBex.Core.Models;

namespace WeatherServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var app = Create(args);
            app.Start();
            Console.WriteLine("WeatherServer listening on " + string.Join(", ", app.Urls));
            app.WaitForShutdown();
        }

        /// <summary>
        /// The server, not yet started. Port 0 takes a free port; app.Urls tells it once started.
        /// </summary>
        public static WebApplication Create(string[] args)
        {
            var port = 5080;
            var dataFile = Path.Combine(AppContext.BaseDirectory, "places.json");
            var testHooks = false;
            for (var i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data")
                    dataFile = args[++i];
                else if (args[i] == "--test-hooks")
                    testHooks = true;
                else
                    port = int.Parse(args[i]);
            }

            var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.WebHost.ConfigureKestrel(o => o.Listen(IPAddress.Loopback, port));
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var app = builder.Build();
            Map(app, PlaceData.Load(dataFile), SystemClock.Instance, testHooks);
            return app;
        }

        const int NearestCount = 10;
        const int SearchCount = 20;

        static IResult Json(object value) => Results.Text(JsonConvert.SerializeObject(value), "application/json");

        static async Task<T> Body<T>(HttpRequest request)
        {
            using var reader = new StreamReader(request.Body);
            try
            {
                return JsonConvert.DeserializeObject<T>(await reader.ReadToEndAsync());
            }
            catch (JsonException)
            {
                return default;
            }
        }

        static Location ToLocation(Place p, double distance) => new Location
        {
            Id = p.Id, Name = p.Name, Region = p.Region, State = p.State, Postcode = p.Postcode,
            TimeZone = p.TimeZone, Lat = p.Lat, Lng = p.Lng, TypeId = p.TypeId, Distance = Math.Round(distance, 2)
        };

        static void Map(WebApplication app, PlaceData data, IClock clock, bool testHooks)
        {
            var registrations = new ConcurrentDictionary<string, MyNotifications>();
            var billingValid = false;

            app.MapGet("/api/weather/{locationId}", (long locationId) =>
            {
                var place = data.Find(locationId);
                return place == null ? Results.NotFound() : Json(new WeatherBuilder(place, clock.GetCurrentInstant()).Build(0));
            });

            app.MapGet("/api/weatherbycoordinates", (double latitude, double longitude) =>
            {
                var (place, distance) = data.Nearest(latitude, longitude, 1).First();
                return Json(new WeatherBuilder(place, clock.GetCurrentInstant()).Build(distance));
            });

            app.MapGet("/api/closestlocationsbycoordinates", (double latitude, double longitude) =>
                Json(data.Nearest(latitude, longitude, NearestCount).Select(x => ToLocation(x.Place, x.Distance)).ToList()));

            app.MapGet("/api/closestlocationsbyid", (long id) =>
            {
                var place = data.Find(id);
                return place == null ? Results.NotFound() : Json(data.Nearest(place.Lat, place.Lng, NearestCount).Select(x => ToLocation(x.Place, x.Distance)).ToList());
            });

            app.MapGet("/api/locationsbyquery", (string query) =>
                Json(data.Search(query, SearchCount).Select(p => ToLocation(p, 0)).ToList()));

            // A state's warnings, timed from now in the state's time zone.
            app.MapGet("/api/warnings/{state}", (string state) =>
            {
                var place = data.Places.FirstOrDefault(p => string.Equals(p.State, state, StringComparison.OrdinalIgnoreCase));
                if (place == null)
                    return Results.NotFound();
                var zone = DateTimeZoneProviders.Tzdb[place.TimeZone];
                var pattern = LocalDateTimePattern.CreateWithInvariantCulture("yyyy-MM-dd HH:mm:ss");
                var now = clock.GetCurrentInstant().InZone(zone).LocalDateTime;
                var hour = now.Date.At(new LocalTime(now.Hour, 0));
                return Json(data.Warnings.Where(w => string.Equals(w.State, place.State, StringComparison.OrdinalIgnoreCase)).Select(w => new WillyWarning
                {
                    Name = w.Name,
                    Code = w.Code,
                    IssueDateTime = pattern.Format(hour.PlusHours(-w.IssuedHoursAgo)),
                    ExpireDateTime = pattern.Format(hour.PlusHours(w.ValidHours - w.IssuedHoursAgo)),
                    WarningType = new WarningType { Name = w.Type },
                    Content = new WarningContent { Html = w.Html }
                }).ToList());
            });

            app.MapPost("/api/pushregistration", async (HttpRequest request) =>
            {
                var registration = await Body<MyNotifications>(request);
                if (string.IsNullOrWhiteSpace(registration?.DeviceId))
                    return Results.BadRequest();
                registrations[registration.DeviceId] = registration;
                return Results.Ok();
            });

            // Purchases are not valid here: there is no store to check them with.
            app.MapPost("/api/billingverifyandroid", async (HttpRequest request) =>
            {
                var receipt = await Body<GoogleReceipt>(request);
                return receipt == null ? Results.BadRequest() : Json(new GooglePurchaseValidation { IsValid = billingValid, ExpiryDate = Expires(billingValid, clock) });
            });

            app.MapPost("/api/billingverifyios", async (HttpRequest request) =>
            {
                var receipt = await Body<AppleReceipt>(request);
                return receipt == null ? Results.BadRequest() : Json(new ApplePurchaseValidation { IsValid = billingValid, ExpiryDate = Expires(billingValid, clock) });
            });

            // The BoM's places (name and geohash) of a postcode, or whose name starts with the text.
            app.MapGet("/v1/locations", (string search) =>
            {
                search = (search ?? "").Trim();
                var found = data.Places.Where(p => search.Length > 0 && (p.Postcode == search || p.Name.StartsWith(search, StringComparison.OrdinalIgnoreCase)));
                return Json(new BomLocations { Data = found.Select(p => new BomLocation { Name = p.Name, Geohash = PlaceData.Geohash(p.Lat, p.Lng) }).ToList() });
            });

            if (!testHooks)
                return;

            // Test hooks: only with --test-hooks, for a test's own calls.
            app.MapPost("/test/billing/valid", (bool value) =>
            {
                billingValid = value;
                return Results.Ok();
            });

            app.MapGet("/test/pushregistration/{deviceId}", (string deviceId) =>
                registrations.TryGetValue(deviceId, out var registration) ? Json(registration) : Results.NotFound());

            // While set, the app's routes under /api/ answer 500, as a failing backend does.
            var apiFails = false;
            app.MapPost("/test/api/fails", (bool value) =>
            {
                apiFails = value;
                return Results.Ok();
            });
            app.Use(async (context, next) =>
            {
                if (apiFails && context.Request.Path.StartsWithSegments("/api"))
                    context.Response.StatusCode = StatusCodes.Status500InternalServerError;
                else
                    await next();
            });
        }

        /// <summary>
        /// A valid monthly subscription runs a month from now; an invalid one has no expiry.
        /// </summary>
        static DateTime Expires(bool valid, IClock clock) =>
            valid ? clock.GetCurrentInstant().ToDateTimeUtc().AddMonths(1) : DateTime.MinValue;
    }
}
