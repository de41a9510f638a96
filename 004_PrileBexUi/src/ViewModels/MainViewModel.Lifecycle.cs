/*
 * Drives the main weather page: it builds the page's commands, sizes the scrolling forecast and
 * tides charts, and listens on the messenger for fresh-weather, location-change and
 * subscription-change requests. Init restores the chart visibility flags and either starts the
 * location flow or binds the stored weather. ViewIsAppearing then decides whether a fresh fetch is
 * due. Fetched or cached weather goes through BindWeatherData, which fills the hero, observations,
 * forecast, moon and graphs, stores the JSON and reports the call status. The handlers share
 * _currentLocationId, _viewIsActive and _cancellationToken, so the appear and disappear calls gate
 * which refresh requests go ahead.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AsyncAwaitBestPractices;
using AsyncAwaitBestPractices.MVVM;
using PrileBex.Core;
using PrileBex.Core.Commands;
using PrileBex.Core.Data;
using PrileBex.Core.Extensions;
using PrileBex.Core.Helpers;
using PrileBex.Core.Models;
using PrileBex.Ui.Models;
using PrileBex.Core.Repository;
using PrileBex.Core.Services;
using PrileBex.Images;
using Microcharts;
using SkiaSharp;
using Newtonsoft.Json;
using NodaTime;
using Plugin.InAppBilling;
using Xamarin.Essentials;
using Xamarin.Forms;
using Location = PrileBex.Core.Data.Location;

namespace PrileBex.Ui.ViewModels
{
    public partial class MainViewModel : BasePageModel
    {
        public IAsyncCommand LocationTappedCommand { get; }
        public IAsyncCommand ForecastDay1TappedCommand { get; }
        public IAsyncCommand ForecastDay2TappedCommand { get; }
        public IAsyncCommand ForecastDay3TappedCommand { get; }
        public IAsyncCommand ForecastDay4TappedCommand { get; }
        public IAsyncCommand ForecastDay5TappedCommand { get; }
        public IAsyncCommand ForecastDay6TappedCommand { get; }
        public IAsyncCommand ForecastDay7TappedCommand { get; }
        public IAsyncCommand RefreshWeatherCommand { get; }
        public IAsyncCommand ObservedTemperatureTappedCommand { get; }
        public IAsyncCommand ApparentTemperatureTappedCommand { get; }
        public IAsyncCommand WindChartTappedCommand { get; }

        /// <summary>
        /// Takes a string argument from the swipe gesture; every other command here is
        /// parameterless or a synchronous Command&lt;double&gt;.
        /// </summary>
        public IAsyncCommand<string> SwipeForLocationCommand { get; }
        public IAsyncCommand OpenBomRadarSiteCommand { get; }
        public IAsyncCommand TempMaxAlternateTappedCommand { get; }
        public IAsyncCommand TempMinAlternateTappedCommand { get; }
        public IAsyncCommand RainAlternateTappedCommand { get; }

        public MainViewModel(IWeatherService weatherService, ILocationRepository locationRepository, IUserDialogs userDialogs,
            IFeedbackGenerator feedbackGenerator, ILocalSettings localSettings, IMessenger messenger,
            IInAppBillingVerifyPurchase inAppBillingVerifyPurchase, IAppInsights appInsights)
            : base(appInsights)
        {
            _weatherService = weatherService;
            _locationRepository = locationRepository;
            _userDialogs = userDialogs;
            _feedbackGenerator = feedbackGenerator;
            LocalSettings = localSettings;
            _messenger = messenger;
            _inAppBillingVerifyPurchase = inAppBillingVerifyPurchase;
            _appInsights = appInsights;
            // Replaced on each real location change, so each location's load gets its own source.
            _cancellationToken = new CancellationTokenSource();
            Observations = new ObservationsModel();
            Forecasts = new ForecastsModel();

            // The scrolling forecast spans iOSDays days at ScrollingForecastPixelsPerHour, with
            // one content entry per ten minutes; the tides strip spans iOSDays days on every platform.
            _scrollingForecastWidthInSeconds = iOSDays * 24 * 60 * 60;
            _scrollingForecastWidth = iOSDays * 24 * ScrollingForecastPixelsPerHour;
            // One entry per 600 seconds, so each day adds 86,400 / 600 = 144 entries; two days
            // would give 172,800 seconds and 288 entries.
            _scrollingForecastContentCapacity = _scrollingForecastWidthInSeconds / (10 * 60);
            _scrollingTidesWidth = _scrollingForecastWidth;
            ScrollingForecastChartWidthRequest = _scrollingForecastWidth + 2 * ScrollingForecastChartOffset;
            ScrollingTidesChartWidthRequest = _scrollingTidesWidth + 2 * ScrollingTidesChartOffset;

            if (Device.RuntimePlatform == Device.Android)
            {
                RainRadarSection = false;
                // Seconds, pixels and capacity are all divided by the same ratio, so they stay in
                // step. ScrollingTidesChartWidthRequest was already set above from the unreduced
                // width, so the tides strip keeps the full span on Android.
                _scrollingForecastWidth /= iOSDays / AndroidDays;
                _scrollingForecastWidthInSeconds /= iOSDays / AndroidDays;
                _scrollingForecastContentCapacity /= iOSDays / AndroidDays;
                // Recomputed because the request set above still holds the iOS width.
                ScrollingForecastChartWidthRequest = _scrollingForecastWidth + 2 * ScrollingForecastChartOffset;
            }

            // Each AsyncCommand passes any exception from its task to the onException handler,
            // which logs it under the given label instead of letting it escape the UI event.
            LocationTappedCommand = new AsyncCommand(ExecuteLocationTappedAsync, onException: ex => LogException(nameof(MainViewModel), "Calling LocationTappedCommand", ex));
            ForecastDay1TappedCommand = new AsyncCommand(ExecuteForecastDay1TappedAsync, onException: ex => LogException(nameof(MainViewModel), "ForecastDay1TappedCommand", ex));
            ForecastDay2TappedCommand = new AsyncCommand(ExecuteForecastDay2TappedAsync, onException: ex => LogException(nameof(MainViewModel), "ForecastDay2TappedCommand", ex));
            ForecastDay3TappedCommand = new AsyncCommand(ExecuteForecastDay3TappedAsync, onException: ex => LogException(nameof(MainViewModel), "ForecastDay3TappedCommand", ex));
            ForecastDay4TappedCommand = new AsyncCommand(ExecuteForecastDay4TappedAsync, onException: ex => LogException(nameof(MainViewModel), "ForecastDay4TappedCommand", ex));
            ForecastDay5TappedCommand = new AsyncCommand(ExecuteForecastDay5TappedAsync, onException: ex => LogException(nameof(MainViewModel), "ForecastDay5TappedCommand", ex));
            ForecastDay6TappedCommand = new AsyncCommand(ExecuteForecastDay6TappedAsync, onException: ex => LogException(nameof(MainViewModel), "ForecastDay6TappedCommand", ex));
            ForecastDay7TappedCommand = new AsyncCommand(ExecuteForecastDay7TappedAsync, onException: ex => LogException(nameof(MainViewModel), "ForecastDay7TappedCommand", ex));
            RefreshWeatherCommand = new AsyncCommand(ExecuteRefreshWeatherAsync, onException: ex => LogException(nameof(MainViewModel), "Calling RefreshWeatherCommand", ex));
            ObservedTemperatureTappedCommand = new AsyncCommand(ExecuteObservedTemperatureTappedAsync, onException: ex => LogException(nameof(MainViewModel), "Calling ObservedTemperatureTappedCommand", ex));
            ApparentTemperatureTappedCommand = new AsyncCommand(ExecuteApparentTemperatureTappedAsync, onException: ex => LogException(nameof(MainViewModel), "Calling ApparentTemperatureTappedCommand", ex));
            WindChartTappedCommand = new AsyncCommand(ExecuteWindChartTappedAsync, onException: ex => LogException(nameof(MainViewModel), "Calling WindChartTappedCommand", ex));

            SwipeForLocationCommand = new AsyncCommand<string>(ExecuteSwipeForLocationCommandAsync, onException: ex => LogException(nameof(MainViewModel), "Calling SwipeCommand", ex));
            OpenBomRadarSiteCommand = new AsyncCommand(ExecuteBomRadarTappedAsync, onException: ex => LogException(nameof(MainViewModel), "Calling OpenBomRadarSiteCommand", ex));
            TempMaxAlternateTappedCommand = new AsyncCommand(ExecuteTempMaxAlternateTappedAsync, onException: ex => LogException(nameof(MainViewModel), "Calling OpenBomRadarSiteCommand", ex));
            TempMinAlternateTappedCommand = new AsyncCommand(ExecuteTempMinAlternateTappedAsync, onException: ex => LogException(nameof(MainViewModel), "Calling OpenBomRadarSiteCommand", ex));
            RainAlternateTappedCommand = new AsyncCommand(ExecuteRainAlternateTappedAsync, onException: ex => LogException(nameof(MainViewModel), "Calling OpenBomRadarSiteCommand", ex));
            // Synchronous commands that take a double from the scroll views.
            ForecastsScrollingCommand = new Command<double>(ExecuteForecastsScrolling);
            TidesScrollingCommand = new Command<double>(ExecuteTidesScrolling);
            // Sends whatever now-position is stored at the moment of the tap; the message gets the
            // field by readonly reference.
            BackToNowScrollPositionCommand = new Command(() => _messenger.Send(new ScrollToForecastNowCommand(in _scrollToForecastNowPosition)));

            // The names of the scrolling forecast's charts; a tap on one shows or hides its chart.
            ForecastedTemperatureText = "Forecast";
            ObservedTemperatureText = "Observed";
            ApparentTemperatureText = "Feels like";
            WindChartText = "Wind";
            // The hero shows the bar's colour until the weather sets the time of day's colour.
            NavPageColor = (string)Application.Current.Resources["ColorHexBarBackground"];

            // With nothing stored, the page starts with no location, and Init then runs the
            // location flow. The follow-my-location id shows the nav marker.
            _currentLocationId = Preferences.Get("CurrentLocation", Constants.NoCurrentLocationId);
            FollowLocationImage = _currentLocationId == Constants.FollowMyLocationId ? "navmarker" : "empty.png";
            var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
            // Converts physical pixels to device-independent units; for example, 1080 pixels at
            // density 3 gives 360.
            ScreenWidth = mainDisplayInfo.Width / mainDisplayInfo.Density;

            // The lock only serialises starting the bind: BindWeather is fire-and-forget, so the
            // fetch itself runs outside the lock. A forced request skips both checks and binds
            // even while the page is hidden.
            _messenger.Subscribe<GetFreshWeatherCommand>(this, (sender, command) =>
            {
                lock (_updateWeatherByCommandLock)
                {
                    if (!command.Force)
                    {
                        // Unforced requests are dropped while the page is hidden or no location
                        // has been chosen.
                        if (!_viewIsActive || _currentLocationId == Constants.NoCurrentLocationId)
                        {
                            return;
                        }
                    }
                    BindWeather(_currentLocationId).SafeFireAndForget();
                }
            });
            _messenger.Subscribe<ChangeLocationCommand>(this, (sender, command) =>
            {
                // Choosing the already shown location does nothing, so it neither cancels nor
                // refetches.
                if (_currentLocationId == command.Id)
                {
                    return;
                }
                // Cancels the source the earlier load used before swapping in a new one; the id is
                // updated before the bind so later refresh requests use the new location.
                _cancellationToken.Cancel();
                _cancellationToken = new CancellationTokenSource();
                _currentLocationId = command.Id;
                BindWeather(command.Id)
                    .SafeFireAndForget();
            });

            _messenger.Subscribe<ChangeSubscriptionCommand>(this, (sender, command) =>
            {
                // The check is fire-and-forget, so the cached rebind below can run before the
                // check finishes and uses whatever subscription state LocalSettings holds at that
                // moment.
                SubscriptionManager.CheckSubscription(LocalSettings).SafeFireAndForget();
                BindWeatherCached();
            });
            // Also checks once at construction, before any weather is bound.
            SubscriptionManager.CheckSubscription(LocalSettings).SafeFireAndForget();
        }

        public override void Init(object initData)
        {
            base.Init(initData);

            // Each chart is visible unless the user turned it off in an earlier session.
            ObservedTemperatureVisible = Preferences.Get("ObservedTemperatureVisible", true);
            ApparentTemperatureVisible = Preferences.Get("ApparentTemperatureVisible", true);
            WindChartVisible = Preferences.Get("WindChartVisible", true);

            // With no location stored, it runs the location-tapped flow instead of binding.
            // Otherwise it shows the stored copy at once, and ViewIsAppearing decides whether a
            // fresh fetch is needed.
            if (_currentLocationId == Constants.NoCurrentLocationId)
            {
                ExecuteLocationTappedAsync().SafeFireAndForget(ex => LogException(nameof(MainViewModel), "On ExecuteLocationTappedAsync in Init", ex));
            }
            else
            {
                BindWeatherCached();
            }
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            // Uses the name from the last bind, cached or fresh; it is empty until something has
            // been bound.
            Title = Location;

            _appInsights.Track($"Weather: {Title}");

            // Resets the hero colour only when the page comes back from being hidden, not on
            // repeated appearing calls while it is already active.
            if (!_viewIsActive)
            {
                SetHeroBackgroundColor(NavPageColor);
            }

            // Set before any refresh message below is sent, so the GetFreshWeatherCommand handler
            // does not drop an unforced request for an inactive page.
            _viewIsActive = true;

            // Cleared first so that repeated appearances do not stack several Warnings items.
            CurrentPage.ToolbarItems.Clear();
            CurrentPage.ToolbarItems.Add(new ToolbarItem("Warnings", "advisory.png", () => ExecuteWarningsTappedAsync().SafeFireAndForget()));

            if (Preferences.Get("ForceRefreshWeather", false))
            {
                // Cleared before sending, so the forced refresh fires only once per setting of the
                // flag.
                Preferences.Set("ForceRefreshWeather", false);

                _messenger.Send(new GetFreshWeatherCommand(true));
            }
            else
            {
                if (Preferences.Get("AppJustLaunched", false))
                {
                    // With no stored stamp, the default is DateTimeOffset.MinValue in round-trip
                    // form, which counts as stale and triggers a fetch.
                    string value = Preferences.Get("LastAccessedTimestamp", DateTimeOffset.MinValue.ToString("O"));
                    var lastAccessedTimestamp = DateTimeOffset.ParseExact(value, "O", CultureInfo.InvariantCulture);

                    // For example, with a one-hour StoreCacheDuration and a stamp from 90 minutes
                    // ago, the cache is stale and an unforced refresh is sent. A stamp from 20
                    // minutes ago sends nothing.
                    if (lastAccessedTimestamp.Add(Constants.StoreCacheDuration) < DateTimeOffset.UtcNow)
                    {
                        _messenger.Send(new GetFreshWeatherCommand());
                    }
                }
            }

            // Sent on every appearance so both charts return to the stored now-positions.
            _messenger.Send(new ScrollToForecastNowCommand(in _scrollToForecastNowPosition));
            _messenger.Send(new ScrollToTidesNowCommand(in _scrollToTidesNowPosition));
        }

        protected override void ViewIsDisappearing(object sender, EventArgs e)
        {
            base.ViewIsDisappearing(sender, e);

            // From here, unforced refresh requests are ignored until the page appears again.
            _viewIsActive = false;
        }

        /// <summary>
        /// Binds only the stored JSON, with status CacheOnly, so no message is shown and
        /// LastAccessedTimestamp is not updated. Any exception, including a JSON parse failure, is
        /// swallowed and leaves the current bindings as they were.
        /// </summary>
        private void BindWeatherCached()
        {
            try
            {
                var willyWeather = Maybe<WillyWeather>.None;

                var serialisedCachedContent = Preferences.Get("LastAccessedWeather", "");
                if (!string.IsNullOrWhiteSpace(serialisedCachedContent))
                {
                    willyWeather = JsonConvert.DeserializeObject<WillyWeather>(serialisedCachedContent)
                        .ToMaybe();
                }

                // With None, BindWeatherData skips the bind, and the CacheOnly status does
                // nothing, so an empty cache leaves the page as it was.
                BindWeatherData(willyWeather, ApiCallStatusEnum.CacheOnly);

                if (willyWeather.HasValue)
                {
                    Preferences.Set("CurrentState", willyWeather.Value.Location.State);
                }
            }
            catch (Exception)
            {
            }
        }

        private async Task BindWeather(long id)
        {
            // LoadWeather fetches through the service, which answers with its cached copy while
            // offline, binds the result and starts the subscription check.
            await LoadWeather(id);
        }

        /// <summary>
        /// Never set: the weather page lives as long as the app, so its subscription checks run
        /// until the app ends.
        /// </summary>
        private bool Closed { get; set; }

        /// <summary>
        /// Generation number for PeriodicallyCheckSubscriptionStillActive; only the loop holding
        /// the latest number keeps running.
        /// </summary>
        private int _subscriptionCheckLoop;

        private async Task PeriodicallyCheckSubscriptionStillActive()
        {
            // Each load starts a new loop; an older one ends when it wakes.
            var loop = ++_subscriptionCheckLoop;
            while (Closed == false && loop == _subscriptionCheckLoop)
            {
                // Asks the store only when a check is due, then loads the flag it may have changed.
                await CheckSubscriptionActive();
                await SubscriptionManager.CheckSubscription(LocalSettings);

                // The stored value must be in round-trip "O" format: ParseExact throws otherwise,
                // which ends this loop with that exception.
                var llast = await SubscriptionManager.GetSubscriptionLastChecked();
                var lastSubscriptionCheck = DateTimeOffset.ParseExact(llast, "O", CultureInfo.InvariantCulture);

                // Waits until the next due check, capped at 12 hours. A check still overdue (none
                // could be made) is tried again after the 12 hours.
                var nextcheck = lastSubscriptionCheck.Add(Constants.SubscriptionCheckInterval);
                // For example, with a 24-hour interval and a last check 20 hours ago, it waits 4
                // hours. A check 2 days ago gives a negative span, which falls back to 12 hours.
                // DateTime.UtcNow is converted to DateTimeOffset for the subtraction.
                var checkExpiry = TimeSpan.FromTicks(Math.Min((nextcheck - DateTime.UtcNow).Ticks, new TimeSpan(12, 0, 0).Ticks));
                await Task.Delay(checkExpiry > TimeSpan.Zero ? checkExpiry : new TimeSpan(12, 0, 0));
            }
        }

        /// <summary>
        /// With a value, it binds every panel and stores the JSON; with None, it only handles the
        /// status. The status switch always runs, so failures are reported even without data to
        /// show.
        /// </summary>
        private void BindWeatherData(in Maybe<WillyWeather> willyWeather, in ApiCallStatusEnum apiCallStatus)
        {
            if (willyWeather.HasValue)
            {
                var weather = willyWeather.Value;

                var locationTimeZone = weather.Location.TimeZone;
                // These statics hold the shown location for code outside this view model and are
                // overwritten on every successful bind, cached or fresh.
                Constants.CurrentWeatherLocationId = weather.Location.Id;
                Constants.CurrentWeatherPostcode = weather.Location.Postcode;
                Constants.CurrentWeatherLocation = weather.Location.Name;

                // The current date and time at the location, in its own time zone, not the
                // device's; the hero and observations use it to choose today's entries.
                var locationCurrentDateTime = TimeHelpers.GetLocationCurrentDateTime(in locationTimeZone);

                Location = weather.Location.Name;
                ForecastIssueDate = TimeHelpers.LocalTimeToDateTime(weather.Forecasts.Precis.IssueDateTime);
                RegionPrecisIssueDate = TimeHelpers.LocalTimeToDateTime(weather.RegionPrecis.IssueDateTime);
                // "h:mm tt" is formatted with the current culture, so the AM/PM marker follows the
                // device's settings.
                LastUpdatedText = "7 day weather forecast issued at around " + ForecastIssueDate.ToString("h:mm tt");

                BindHeroPanel(weather, locationTimeZone, locationCurrentDateTime);
                BindObservations(weather, locationTimeZone, locationCurrentDateTime);
                // Any status other than Ok, including CacheOnly from a cached bind, names every
                // forecast day by its weekday.
                var displayDaysNames = apiCallStatus != ApiCallStatusEnum.Ok;
                BindForecast(weather, displayDaysNames);
                BindMoon(weather);

                // Each graph is bound in its own try, so a failure in the forecast graph is logged
                // without stopping the tides graph or the saving of state below.
                try
                {
                    BindForecastGraph(weather);
                }
                catch (Exception e)
                {
                    LogException(nameof(BindForecastGraph), e.Message, e);
                }

                try
                {
                    BindTidesGraph(weather);
                }
                catch (Exception e)
                {
                    LogException(nameof(BindTidesGraph), e.Message, e);
                }
                Preferences.Set("CurrentState", weather.Location.State);
                // Saves the bound weather as the copy BindWeatherCached reads next time; a cached
                // bind writes the same content back.
                Preferences.Set("LastAccessedWeather", WillyWeather.ToJson(weather));
            }

            var message = "Weather updated successfully";
            switch (apiCallStatus)
            {
                case ApiCallStatusEnum.Ok:
                    // Only an Ok status plays the success feedback and refreshes
                    // LastAccessedTimestamp, which ViewIsAppearing uses to decide whether the
                    // cache is stale.
                    _feedbackGenerator.Success();
                    Preferences.Set("LastAccessedTimestamp", DateTimeOffset.UtcNow.ToString("O"));
                    _appInsights.Track(in message);
                    break;
                case ApiCallStatusEnum.NoInternet:
                    // The warning that data might be old is added only when there was weather to
                    // show.
                    message = "No internet connection." + (willyWeather.HasValue ? " Weather information might be old." : "");
                    ShowMessage(in message);
                    break;
                case ApiCallStatusEnum.Error:
                    message = "Please try again." + (willyWeather.HasValue ? " Weather information might be old." : "");
                    ShowMessage(in message);
                    _appInsights.Debug(nameof(MainViewModel), in message);
                    break;
                case ApiCallStatusEnum.CacheOnly:
                    break;
                default:
                    // Any enum value not handled above throws rather than passing silently.
                    throw new ArgumentOutOfRangeException(nameof(apiCallStatus), apiCallStatus, null);
            }
        }

        /// <summary>
        /// Shows a status message, such as a failed update, as a toast.
        /// </summary>
        private void ShowMessage(in string message)
        {
            // Every message uses the same ErrorToastDuration, including ones that are not errors.
            _userDialogs.Toast(new ToastConfig(message) { Duration = Constants.ErrorToastDuration });
        }

        private void BindHeroPanel(in WillyWeather weather, string timeZone, LocalDateTime locationCurrentDateTime)
        {
            // The label is plain and the value bold off-white; a missing apparent temperature
            // shows "-", and 21.34 shows as "21.3°".
            var feelsLike = new FormattedString
            {
                Spans =
                {
                    new Span
                    {
                        Text = "Feels like ",
                    },
                    new Span
                    {
                        Text = weather.Observational.Observations.Temperature.ApparentTemperature.ToMaybe().Match(
                            x => $"{x:F1}°",
                            () => "-"),
                        ForegroundColor = (Color)Application.Current.Resources["ColorOffWhite"],
                        FontAttributes = FontAttributes.Bold
                    }
                }
            };

            Title = weather.Location.Name;
            // Unlike the apparent temperature, this value is formatted directly, with no fallback
            // for a missing reading.
            Temperature = $"{weather.Observational.Observations.Temperature.Temperature:F1}°";
            FeelsLike = feelsLike;
            TemperatureDirection = weather.Observational.Observations.Temperature.Trend;
            TemperatureDirectionImageSource = UiHelpers.GetDirectionImage(TemperatureDirection);

            // Today is found by converting each day's timestamp to a date in the location's time
            // zone and comparing it with the location's current date.
            var currentDay = weather.Forecasts.Precis.Days.FirstOrDefault(x => TimeHelpers.LocalTimeToLocalDate(x.DateTime, in timeZone) == locationCurrentDateTime.Date).ToMaybe();
            if (currentDay.HasValue)
            {
                var precisDay = currentDay.Value;

                // Takes the latest entry whose time is at or before the current time. With entries
                // at 06:00, 12:00 and 18:00, a 14:30 visit picks 12:00.
                var currently = precisDay.Entries.LastOrDefault(x => TimeHelpers.LocalDateTimeToLocalTime(x.DateTime, in timeZone) <= locationCurrentDateTime.TimeOfDay);

                // Before the first entry of the day, for example at 05:00 with the entries above,
                // none qualifies, so it falls back to the first entry; this relies on Entries
                // holding at least one item.
                if (currently == null)
                {
                    PrecisNow = precisDay.Entries[0].Precis;
                    HeroImage = ImageResourceHelper.GetPrecisCodeImage(precisDay.Entries[0].PrecisCode, precisDay.Entries[0].Night);
                    HeroImageOverlay = ImageResourceHelper.GetPrecisOverlayCodeImage(precisDay.Entries[0].PrecisOverlayCode);
                }
                else
                {
                    PrecisNow = currently.Precis;
                    HeroImage = ImageResourceHelper.GetPrecisCodeImage(currently.PrecisCode, currently.Night);
                    HeroImageOverlay = ImageResourceHelper.GetPrecisOverlayCodeImage(currently.PrecisOverlayCode);
                }
            }
            else
            {
                // With no forecast day for today, the hero shows placeholders and the gap is
                // logged with the location id.
                PrecisNow = "-";
                HeroImage = "empty.png";
                HeroImageOverlay = "empty.png";
                _appInsights.Debug(nameof(MainViewModel), $"weather.Forecasts.Precis.Days was null for location {weather.Location.Id}");
            }
        }
    }
}
