/*
 * Command handlers for the main weather page, mostly run from taps, pulls, swipes and scrolls. Day
 * tiles record a tracking event and push a forecast page that carries the whole week, the chosen
 * day and the min/max graphs. Pull-to-refresh rebinds the weather for the current location, and
 * `IsRefreshing` guards against re-entry. Swipes move through the saved locations in `OrderNum`
 * order, store the choice under the "CurrentLocation" preference and send a
 * `ChangeLocationCommand`. Scroll handlers turn a horizontal offset into a ten-minute slot key and
 * look it up in the forecast or tides dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AsyncAwaitBestPractices.MVVM;
using PrileBex.Core;
using PrileBex.Core.Commands;
using PrileBex.Core.Extensions;
using PrileBex.Core.Models;
using PrileBex.Core.Services;
using PrileBex.Ui.Base;
using PrileBex.Ui.Models;
using FreshMvvm;
using Microcharts;
using Xamarin.Essentials;
using Xamarin.Forms;
using Plugin.InAppBilling;
using WeatherConstants = PrileBex.Core.Constants;
using NodaTime;

namespace PrileBex.Ui.ViewModels
{
    public partial class MainViewModel : BasePageModel
    {
        /// <summary>
        /// Each day handler logs its own event name, then hands its `Days` value to the shared
        /// `ExecuteForecastTappedAsync`.
        /// </summary>
        private async Task ExecuteForecastDay2TappedAsync()
        {
            _appInsights.Track("Weather (day 2 tapped)");
            await ExecuteForecastTappedAsync(Days.Day2);
        }

        private async Task ExecuteForecastDay3TappedAsync()
        {
            _appInsights.Track("Weather (day 3 tapped)");
            await ExecuteForecastTappedAsync(Days.Day3);
        }

        private async Task ExecuteForecastDay4TappedAsync()
        {
            _appInsights.Track("Weather (day 4 tapped)");
            await ExecuteForecastTappedAsync(Days.Day4);
        }

        private async Task ExecuteForecastDay5TappedAsync()
        {
            _appInsights.Track("Weather (day 5 tapped)");
            await ExecuteForecastTappedAsync(Days.Day5);
        }

        private async Task ExecuteForecastDay6TappedAsync()
        {
            _appInsights.Track("Weather (day 6 tapped)");
            await ExecuteForecastTappedAsync(Days.Day6);
        }

        private async Task ExecuteForecastDay7TappedAsync()
        {
            _appInsights.Track("Weather (day 7 tapped)");
            await ExecuteForecastTappedAsync(Days.Day7);
        }

        private async Task ExecuteForecastTappedAsync(Days day)
        {
            // The page title becomes "Week Forecast" before the forecast page is pushed.
            Title = "Week Forecast";

            _feedbackGenerator.LightImpact();

            // Everything the forecast page needs travels in one `ForecastWithRegionData` object.
            // The two `true` arguments are FreshMvvm's modal and animate flags.
            await CoreMethods.PushPageModel<ForecastViewModel>(
                new ForecastWithRegionData(
                    Location, 
                    WeekForecast, 
                    day, 
                    ForecastIssueDate, 
                    RegionPrecisIssueDate, 
                    _forecastGraphsTempMax,
                    _forecastGraphsTempMin),
                true,
                true);
        }

        private async Task ExecuteRefreshWeatherAsync()
        {

            // Re-entry guard: while a bind or refresh is running, no second `BindWeather` starts.
            // Only the follow-location marker is updated, showing "navmarker" when the current id
            // is `FollowMyLocationId`, and the spinner is kept on.
            if (IsBusy || IsRefreshing)
            {
                FollowLocationImage = _currentLocationId == Constants.FollowMyLocationId ? "navmarker" : "empty.png";
                IsRefreshing = true;
                return;
            }

            _appInsights.Track("Weather (pull to refresh)");

            // This is set before the await so that a pull arriving during `BindWeather` hits the
            // guard above.
            IsRefreshing = true;

            await BindWeather(_currentLocationId);

            // On Android alone, clearing `IsRefreshing` is held back a further 250 ms after
            // binding finishes.
            if (Device.RuntimePlatform == Device.Android)
            {
                await Task.Delay(250);
            }

            IsRefreshing = false;
        }

        private async Task ExecuteSwipeForLocationCommandAsync(string direction)
        {
            if (Constants.IsSubscriptionActive)
            {
                // The stored id defaults to 0 when no preference exists. `Single` needs exactly
                // one saved location with that id, or it throws.
                var currentId = Preferences.Get("CurrentLocation", 0L);
                var locations = await _locationRepository.GetMyLocations();

                var current = locations.Single(x => x.Id == currentId);
                var next = Maybe<MyLocation>.None;

                // Any direction other than "Right" or "Left" leaves `next` as `None`, which ends
                // in the error haptic.
                switch (direction)
                {
                    case "Right":
                        next = GetNext(locations.OrderBy(x => x.OrderNum), current).ToMaybe();
                        break;
                    case "Left":
                        next = GetPrevious(locations.OrderBy(x => x.OrderNum), current).ToMaybe();
                        break;
                }

                // Example: `OrderNum` order A, B, C with B current. "Right" picks C and "Left"
                // picks A. At either end the helpers return null instead of wrapping around.
                if (next.HasValue)
                {
                    _feedbackGenerator.LightImpact();
                    // The new id is written under the same key read above. Reloading the weather
                    // is not done here; this method only sends the message.
                    Location = next.Value.City;
                    Preferences.Set("CurrentLocation", next.Value.Id);
                    _messenger.Send(new ChangeLocationCommand(next.Value.Id));
                }
                else
                {
                    _feedbackGenerator.Error();
                }
            }
        }

        /// <summary>
        /// Returns the scrolling forecast to the current time.
        /// </summary>
        public Command BackToNowScrollPositionCommand { get; }

        /// <summary>
        /// The place after current in the given order, or null after the last one.
        /// </summary>
        private static MyLocation GetNext(IEnumerable<MyLocation> ordered, MyLocation current)
        {
            // Example: ids 5, 7, 9 with current 7. `SkipWhile` drops 5, `Skip(1)` drops 7, and 9
            // is returned. If current is absent, everything is skipped and the result is null.
            return ordered.SkipWhile(x => x.Id != current.Id).Skip(1).FirstOrDefault();
        }

        /// <summary>
        /// The place before current in the given order, or null before the first one.
        /// </summary>
        private static MyLocation GetPrevious(IEnumerable<MyLocation> ordered, MyLocation current)
        {
            // Example: ids 5, 7, 9 with current 7. `TakeWhile` yields 5, which is returned;
            // current 5 yields nothing, so null. If current is absent, the whole list is taken and
            // its last element is returned.
            return ordered.TakeWhile(x => x.Id != current.Id).LastOrDefault();
        }

        /// <summary>
        /// The chart switches are kept under the preference keys Init reads them from.
        /// </summary>
        private Task ExecuteObservedTemperatureTappedAsync()
        {
            // The new value is written right after flipping it, so the stored preference always
            // matches what is shown.
            ObservedTemperatureVisible = !ObservedTemperatureVisible;
            Preferences.Set(Constants.ObservedTemperatureVisible, ObservedTemperatureVisible);
            return Task.CompletedTask;
        }

        private Task ExecuteApparentTemperatureTappedAsync()
        {
            ApparentTemperatureVisible = !ApparentTemperatureVisible;
            Preferences.Set(Constants.ApparentTemperatureVisible, ApparentTemperatureVisible);
            return Task.CompletedTask;
        }

        private Task ExecuteWindChartTappedAsync()
        {
            WindChartVisible = !WindChartVisible;
            Preferences.Set(Constants.WindChartVisible, WindChartVisible);
            return Task.CompletedTask;
        }

        /// <summary>
        /// The tiles switch between their forecast and observed texts.
        /// </summary>
        private Task ExecuteTempMaxAlternateTappedAsync()
        {
            // Unlike the chart switches, these alternates are not written to preferences here;
            // they live only on the view model.
            TempMaxAlternate = !TempMaxAlternate;
            return Task.CompletedTask;
        }

        private Task ExecuteTempMinAlternateTappedAsync()
        {
            TempMinAlternate = !TempMinAlternate;
            return Task.CompletedTask;
        }

        private Task ExecuteRainAlternateTappedAsync()
        {
            RainAlternate = !RainAlternate;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Shows the forecast of the ten minutes at the strip's scroll position.
        /// </summary>
        private void ExecuteForecastsScrolling(double scrollX)
        {
            // The key is the offset divided by pixels per ten minutes, truncated toward zero.
            // Example: with 10 pixels and `scrollX` 125, 12.5 gives slot 12. A null dictionary or
            // a missing slot returns early and leaves the previous texts on screen.
            if (ForecastsDictionary == null || !ForecastsDictionary.TryGetValue((int)(scrollX / ScrollingForecastPixelsPer10Mins), out var content))
                return;

            // Date and time come from the same `content.Day`. "h:mm tt" gives a 12-hour clock with
            // an AM/PM designator.
            ScrollingForecastDate = new FormattedString { Spans = { new Span { Text = $"{content.Day:dddd d MMMM}" } } };
            ScrollingForecastTime = new FormattedString { Spans = { new Span { Text = $"{content.Day:h:mm tt}" } } };
            // A bold temperature is followed by a plain span marking the value as observed or
            // forecast.
            ScrollingForecastTemperature = new FormattedString
            {
                Spans =
                {
                    new Span { Text = content.Temperature, FontAttributes = FontAttributes.Bold },
                    new Span { Text = content.Observed ? " observed" : " forecast" }
                }
            };
            ScrollingForecastPrecis = content.Precis;
            ScrollingForecastWind = content.Wind;
            ScrollingForecastGust = content.Gust;
            ScrollingForecastUv = content.Uv;
            ScrollingForecastHumidity = content.Humidity;
        }

        /// <summary>
        /// Shows the tide and the moon of the ten minutes at the tides strip's scroll position.
        /// </summary>
        private void ExecuteTidesScrolling(double scrollX)
        {
            // Tides use the same slot arithmetic and the same pixels-per-ten-minutes value as the
            // forecast strip. The keys therefore line up only if both strips share that scale.
            if (TidesDictionary == null || !TidesDictionary.TryGetValue((int)(scrollX / ScrollingForecastPixelsPer10Mins), out var content))
                return;

            ScrollingTidesDate = new FormattedString { Spans = { new Span { Text = $"{content.Day:dddd d MMMM}" } } };
            ScrollingTidesTime = new FormattedString { Spans = { new Span { Text = $"{content.Day:h:mm tt}" } } };
            ScrollingTidesHeight = new FormattedString { Spans = { new Span { Text = content.Height, FontAttributes = FontAttributes.Bold } } };
            // The text uses `MoonPercentageFull`, while the image below is picked from `MoonPhase`
            // together with `PercentageFull`.
            ScrollingTidesMoon = $"{content.MoonPhase} {content.MoonPercentageFull}";
            ScrollingTidesMoonImageSource = UiHelpers.GetMoonImage(content.MoonPhase, content.PercentageFull);
        }

        private async Task ExecuteWarningsTappedAsync()
        {
            // FreshMvvm resolves the page for the view model. It is wrapped in an
            // `ExtNavigationPage` and pushed modally with animation through
            // `CurrentPage.Navigation` rather than `CoreMethods`.
            var page = FreshPageModelResolver.ResolvePageModel<WarningsViewModel>();
            await CurrentPage.Navigation.PushModalAsync(new ExtNavigationPage(page), true);
        }

        private async Task ExecuteBomRadarTappedAsync()
        {
            // The radar page is opened the same way as the warnings page.
            var page = FreshPageModelResolver.ResolvePageModel<BomRadarViewModel>();
            await CurrentPage.Navigation.PushModalAsync(new ExtNavigationPage(page), true);
        }
    }
}
