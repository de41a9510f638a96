using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AsyncAwaitBestPractices.MVVM;
using PrileBex.Core;
using PrileBex.Core.Commands;
using PrileBex.Core.Entities;
using PrileBex.Core.Extensions;
using PrileBex.Core.Messages;
using PrileBex.Core.Models;
using PrileBex.Core.Repositories;
using PrileBex.Core.Services;
using PrileBex.Ui.Base;
using PrileBex.Ui.Helpers;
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
        private async Task ExecuteDay2TappedAsync()
        {
            _appInsights.Track("Weather (day 2 tapped)");
            await ExecuteForecastTappedAsync(Days.Day2);
        }

        private async Task ExecuteDay3TappedAsync()
        {
            _appInsights.Track("Weather (day 3 tapped)");
            await ExecuteForecastTappedAsync(Days.Day3);
        }

        private async Task ExecuteDay4TappedAsync()
        {
            _appInsights.Track("Weather (day 4 tapped)");
            await ExecuteForecastTappedAsync(Days.Day4);
        }

        private async Task ExecuteDay5TappedAsync()
        {
            _appInsights.Track("Weather (day 5 tapped)");
            await ExecuteForecastTappedAsync(Days.Day5);
        }

        private async Task ExecuteDay6TappedAsync()
        {
            _appInsights.Track("Weather (day 6 tapped)");
            await ExecuteForecastTappedAsync(Days.Day6);
        }

        private async Task ExecuteDay7TappedAsync()
        {
            _appInsights.Track("Weather (day 7 tapped)");
            await ExecuteForecastTappedAsync(Days.Day7);
        }

        /// <summary>
        /// Every day tap goes through here. It sets the page title, plays a light haptic and pushes
        /// the forecast page with the selected day and both temperature graph sets.
        /// </summary>
        private async Task ExecuteForecastTappedAsync(Days day)
        {
            Title = "Week Forecast";

            _feedbackGenerator.LightImpact();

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

        /// <summary>
        /// Pull-to-refresh handler. A refresh that starts while another load or refresh is running
        /// is not started again; it only keeps the spinner showing.
        /// </summary>
        private async Task ExecuteRefreshAsync()
        {

            // Early exit path. The follow-location marker shows "navmarker" only when the current
            // location id is 0, otherwise "empty.png".
            if (IsBusy || IsRefreshing)
            {
                FollowLocationImage = _currentLocationId == 0 ? "navmarker" : "empty.png";
                IsRefreshing = true;
                return;
            }

            _appInsights.Track("Weather (pull to refresh)");

            IsRefreshing = true;

            await BindWeather(_currentLocationId);

            // On Android the refresh indicator stays up another 250 ms after binding finishes
            // before it is cleared.
            if (Device.RuntimePlatform == Device.Android)
            {
                await Task.Delay(250);
            }

            IsRefreshing = false;
        }

        /// <summary>
        /// Moves to the next or previous saved location, ordered by OrderNum. This only works for
        /// subscribers and does nothing otherwise.
        /// </summary>
        private async Task ExecuteLocationSwipeTappedAsync(string direction)
        {
            if (Constants.IsSubscriptionActive)
            {
                var currentId = Preferences.Get("CurrentLocation", 0);
                var locations = await _locationRepository.GetMyLocations();

                // Single throws if no saved location, or more than one, has the id stored in
                // "CurrentLocation" (default 0).
                var current = locations.Single(x => x.Id == currentId);
                var next = Maybe<MyLocation>.None;

                // Only "Right" and "Left" are matched. Any other direction leaves next empty, so
                // it ends in the error haptic.
                switch (direction)
                {
                    case "Right":
                        next = GetNext(locations.OrderBy(x => x.OrderNum), current).ToMaybe();
                        break;
                    case "Left":
                        next = GetPrevious(locations.OrderBy(x => x.OrderNum), current).ToMaybe();
                        break;
                }

                // An empty result, such as swiping past either end of the list, gives error
                // feedback and leaves the location unchanged.
                if (next.HasValue)
                {
                    _feedbackGenerator.LightImpact();
                    Location = next.Value.City;
                    // The preference is written before the change message is sent, so handlers
                    // reading "CurrentLocation" see the new id.
                    Preferences.Set("CurrentLocation", next.Value.Id);
                    var id = next.Value.Id;
                    _messenger.Send(new ChangeLocationCommand(ref id));
                }
                else
                {
                    _feedbackGenerator.Error();
                }
            }
        }

        private async Task ExecuteWarningsAsync()
        {
            var page = FreshPageModelResolver.ResolvePageModel<WarningsViewModel>();
            await CurrentPage.Navigation.PushModalAsync(new ExtNavigationPage(page), true);
        }

        private async Task ExecuteBomRadarAsync()
        {
            var page = FreshPageModelResolver.ResolvePageModel<BomRadarViewModel>();
            await CurrentPage.Navigation.PushModalAsync(new ExtNavigationPage(page), true);
        }
    }
}
