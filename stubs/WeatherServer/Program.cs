// Stand-in for the app's backend (IWeatherServiceApi at Constants.BaseApiUrl) and the BoM
// locations API (IBomApiServiceApi at Constants.BomApiUrl): an ASP.NET Core minimal API bound to
// 127.0.0.1 that answers every route of both from its data file (places.json) and the request.
//
//   dotnet run --project stubs/WeatherServer -- [port] [--data <file>]
//
// The port defaults to 5080. The test hooks below are set only by a test's own call, in the test's
// own process (the tests start the server in-process); no start, setting or request sets them.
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
            for (var i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data")
                    dataFile = args[++i];
                else
                    port = int.Parse(args[i]);
            }

            var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.WebHost.ConfigureKestrel(o => o.Listen(IPAddress.Loopback, port));
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var app = builder.Build();
            Map(app, PlaceData.Load(dataFile), SystemClock.Instance);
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

        /// <summary>
        /// Test hook: the billing verification's answer, not valid unless a test sets it.
        /// </summary>
        public static bool BillingValid { get; set; }

        /// <summary>
        /// Test hook: while set, the app's routes under /api/ answer 500, as a failing backend does.
        /// </summary>
        public static bool ApiFails { get; set; }

        /// <summary>
        /// The push registrations kept, by device id, for tests to read back.
        /// </summary>
        public static readonly ConcurrentDictionary<string, MyNotifications> Registrations = new ConcurrentDictionary<string, MyNotifications>();

        static void Map(WebApplication app, PlaceData data, IClock clock)
        {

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
                Registrations[registration.DeviceId] = registration;
                return Results.Ok();
            });

            // Purchases are not valid here, there is no store to check them with, unless a test set BillingValid.
            app.MapPost("/api/billingverifyandroid", async (HttpRequest request) =>
            {
                var receipt = await Body<GoogleReceipt>(request);
                return receipt == null ? Results.BadRequest() : Json(new GooglePurchaseValidation { IsValid = BillingValid, ExpiryDate = Expires(BillingValid, clock) });
            });

            app.MapPost("/api/billingverifyios", async (HttpRequest request) =>
            {
                var receipt = await Body<AppleReceipt>(request);
                return receipt == null ? Results.BadRequest() : Json(new ApplePurchaseValidation { IsValid = BillingValid, ExpiryDate = Expires(BillingValid, clock) });
            });

            // The BoM's places (name and geohash) of a postcode, or whose name starts with the text.
            app.MapGet("/v1/locations", (string search) =>
            {
                search = (search ?? "").Trim();
                var found = data.Places.Where(p => search.Length > 0 && (p.Postcode == search || p.Name.StartsWith(search, StringComparison.OrdinalIgnoreCase)));
                return Json(new BomLocations { Data = found.Select(p => new BomLocation { Name = p.Name, Geohash = PlaceData.Geohash(p.Lat, p.Lng) }).ToList() });
            });

            app.Use(async (context, next) =>
            {
                if (ApiFails && context.Request.Path.StartsWithSegments("/api"))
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
