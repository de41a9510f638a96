using System;
using System.Collections.Generic;
using PrileBex.Core.Data;

namespace PrileBex.Core
{
    public static class Constants
    {
        /// <summary>
        /// Named HttpClient registrations. BomService resolves its client by BomApiInstanceName, so
        /// the registration must use this same string.
        /// </summary>
        public const string BaseApiInstanceName = "PrileBexHttpClient";
        public const string BomApiInstanceName = "BomApiHttpClient";
        public const string BaseApiVersionHeader = "x-api-version: 1.0";
        public const int ApiMaxRequestAgeInSeconds = 300;

        public static bool IsSubscriptionActive = false;
        // A setting (environment variable) may point either base URL elsewhere, e.g. at a local server.
        public static readonly Uri BaseApiUrl = new Uri(Environment.GetEnvironmentVariable("PRILEBEX_BASE_API_URL") ?? "https://api.forecast.example");
        public static readonly Uri BomApiUrl = new Uri (Environment.GetEnvironmentVariable("PRILEBEX_BOM_API_URL") ?? "https://api.weather.bom.gov.au");
        public static string BaseApiAppVersion = "1.0.0";

        public static readonly TimeSpan HttpClientTimeout = TimeSpan.FromSeconds(15);
        public static TimeSpan StoreCacheDuration = TimeSpan.FromMinutes(2);
        public static TimeSpan OnResumeCacheDuration = TimeSpan.FromMinutes(2);
        public static readonly TimeSpan WarningsCacheDuration = TimeSpan.FromMinutes(2.5);
        public static readonly TimeSpan LongCacheDuration = TimeSpan.FromHours(4);
        public static readonly TimeSpan GettingLocationTimeout = TimeSpan.FromSeconds(5);
        public static readonly TimeSpan ErrorToastDuration = TimeSpan.FromSeconds(4);

        /// <summary>
        /// A tick is 100 ns, so there are 10,000,000 per second: 1.5 h = 5,400 s = 54,000,000,000
        /// ticks.
        /// </summary>
        public const long TicksPerHourAndAHalf = 54000000000;
        /// <summary>
        /// 0.5 h = 1,800 s × 10,000,000 = 18,000,000,000 ticks.
        /// </summary>
        public const long TicksPerHalfHour = 18000000000;

        /// <summary>
        /// "O" is the round-trip date format. It keeps all seven fractional digits and the offset
        /// or kind, so a value parsed back matches the one written.
        /// </summary>
        public const string Fmt = "O";

        /// <summary>
        /// Starts at 0, the same value as FollowMyLocationId.
        /// </summary>
        public static long CurrentWeatherLocationId = 0; // DeviceId
        public static string CurrentWeatherPostcode = "";
        public static string CurrentWeatherLocation = "";

        /// <summary>
        /// -1 differs from FollowMyLocationId (0) and from the positive ids of the presets below,
        /// so it cannot be mistaken for either.
        /// </summary>
        public const long NoCurrentLocationId = -1;
        public const long FollowMyLocationId = 0; // DeviceId
        public const int MaxLocations = 7;
        public const int MaxDegreeOfParallelismForLocationsRefresh = 4;
  
        // Constants for Locations table
        public const string WeatherPage = "Weather";
        /// <summary>
        /// Each value matches its field name. Keep values distinct, since two constants with the
        /// same string would name the same entry.
        /// </summary>
        public const string DeviceId = "DeviceId";
        public const string CurrentLocation = "CurrentLocation";
        public const string CurrentState = "CurrentState";
        public const string LastLocationLatitude = "LastLocationLatitude";
        public const string LastLocationLongitude = "LastLocationLongitude";
        public const string LastAccessedWeather = "LastAccessedWeather";
        public const string LastAccessedTimestamp = "LastAccessedTimestamp";
        public const string SubscriptionActive = "SubscriptionActive";

        // Constants for Subscriptions Table
        public const string SubscriptionPage = "Subscription";
        public const string SubscriptionExpires = "SubscriptionExpires";
        public const string SubscriptionLastChecked = "SubscriptionLastChecked";

        // Constant to force weather refresh: ForceRefreshWeather is true for:
        // a) First launch of the app
        // b) Return from background into weather page if cache time exceeded
        public const string ForceRefreshWeather = "ForceRefreshWeather";
        public const string ShowGraphTapToggle = "ShowGraphTapToggle";
        public const string ObservedTemperatureVisible = "ObservedTemperatureVisible";
        public const string ApparentTemperatureVisible = "ApparentTemperatureVisible";

        public const string WindChartVisible = "WindChartVisible";
        // Constant to ensure that on WeatherPage the culture setting is only done once
        public const string AppJustLaunched = "AppJustLaunched"; // True on first App launch then set to false

        public const string TempMaxAlternate = "TempMaxAlternate";
        public const string TempMinAlternate = "TempMinAlternate";
        public const string RainAlternate = "RainAlternate";

        public const string EmptyImage = "empty.png";

        // Custom product id
        public static readonly string SubscriptionProductId = "monthly149";
        public static readonly TimeSpan SubscriptionCheckInterval = TimeSpan.FromDays(7);

        /// <summary>
        /// Decoded from Base64 once, at type initialisation. readonly fixes only the array
        /// reference, so a write into the array changes it for every reader.
        /// </summary>
        public static readonly byte[] CryptKey = Convert.FromBase64String("AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA=");
        public static readonly byte[] AuthKey = Convert.FromBase64String("AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA=");

        /// <summary>
        /// Zero until set, meaning no inset.
        /// </summary>
        public static int IPhoneXSafeTop = 0;
        public static int IPhoneXSafeBottom = 0;
        public static int IPhoneXSafeLeft = 0;
        public static int IPhoneXSafeRight = 0;

        public static bool IsLandscape = false;
        /// <summary>
        /// Holds the Id of each preset below, in the order Sydney, Canberra, Melbourne, Brisbane,
        /// Adelaide, Perth, Hobart, Darwin. Keep it in step when a preset changes. The list itself
        /// can still be modified by any caller.
        /// </summary>
        public static readonly List<long> CapitalCityLocationIds = new List<long>
        {
            4950,
            16,
            13960,
            5381,
            8672,
            14576,
            10638,
            5098
        };

        /// <summary>
        /// Each preset is created once and every read returns the same instance, so changing one of
        /// its properties changes it for all callers.
        /// </summary>
        public static Location Sydney { get; } = new Location
        {
            Id = 4950,
            Name = @"Sydney",
            Region = @"Sydney",
            State = @"NSW",
            Postcode = @"2000",
            TimeZone = @"Australia/Sydney",
            Lat = -33.86714,
            Lng = 151.20711,
            TypeId = 1
        };

        public static Location Canberra { get; } = new Location
        {
            Id = 16,
            Name = @"Canberra",
            Region = @"Canberra",
            State = @"ACT",
            Postcode = @"2600",
            TimeZone = @"Australia/Sydney",
            Lat = -35.28204,
            Lng = 149.12858,
            TypeId = 22
        };

        public static Location Melbourne { get; } = new Location
        {
            Id = 13960,
            Name = @"Melbourne",
            Region = @"Melbourne",
            State = @"VIC",
            Postcode = @"3000",
            TimeZone = @"Australia/Melbourne",
            Lat = -37.81425,
            Lng = 144.96317,
            TypeId = 21
        };

        public static Location Brisbane { get; } = new Location
        {
            Id = 5381,
            Name = @"Brisbane",
            Region = @"Brisbane",
            State = @"QLD",
            Postcode = @"4000",
            TimeZone = @"Australia/Brisbane",
            Lat = -27.46758,
            Lng = 153.02789,
            TypeId = 20
        };

        public static Location Adelaide { get; } = new Location
        {
            Id = 8672,
            Name = @"Adelaide",
            Region = @"Adelaide",
            State = @"SA",
            Postcode = @"5000",
            TimeZone = @"Australia/Adelaide",
            Lat = -34.92577,
            Lng = 138.59973,
            TypeId = 1
        };

        public static Location Perth { get; } = new Location
        {
            Id = 14576,
            Name = @"Perth",
            Region = @"Perth",
            State = @"WA",
            Postcode = @"6000",
            TimeZone = @"Australia/Perth",
            Lat = -31.9554,
            Lng = 115.85859,
            TypeId = 4
        };

        public static Location Hobart { get; } = new Location
        {
            Id = 10638,
            Name = @"Hobart",
            Region = @"Hobart",
            State = @"TAS",
            Postcode = @"7000",
            TimeZone = @"Australia/Hobart",
            Lat = -42.88274,
            Lng = 147.33023,
            TypeId = 14
        };

        /// <summary>
        /// Postcodes are strings so the leading zero survives. As a number, "0800" would become
        /// 800.
        /// </summary>
        public static Location Darwin { get; } = new Location
        {
            Id = 5098,
            Name = @"Darwin",
            Region = @"Darwin",
            State = @"NT",
            Postcode = @"0800",
            TimeZone = @"Australia/Darwin",
            Lat = -12.46133,
            Lng = 130.8419,
            TypeId = 14
        };

        /// <summary>
        /// Read by the AppInsights constructor to pick the App Center keys, so it must be set
        /// before that service is created.
        /// </summary>
        public static bool DevelopmentBuild { get; set; }
    }
}
