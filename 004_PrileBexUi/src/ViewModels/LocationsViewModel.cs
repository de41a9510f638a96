/*
 * Shows the saved weather locations in a modal page, lets the user reorder, delete or add them and
 * choose one as current, and stores every change through the location repository. Init calls
 * BindMyLocations to build one Locations row per saved place from cached weather, and BindLocation
 * queues each row whose cache is missing or stale into a shared bag. ViewIsAppearing then drains
 * that bag in parallel through GetWeatherForMyLocation, which rewrites the matching row in place.
 * The current location id is kept in the field and in the "CurrentLocation" preference. CloseModal
 * publishes it, pops the page and cancels the shared token so pending fetches stop.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Acr.UserDialogs;
using AsyncAwaitBestPractices.MVVM;
using PrileBex.Core;
using PrileBex.Core.Commands;
using PrileBex.Core.Data;
using PrileBex.Core.Extensions;
using PrileBex.Core.Helpers;
using PrileBex.Core.Models;
using PrileBex.Core.Repository;
using PrileBex.Core.Services;
using PrileBex.Images;
using PrileBex.Ui.Models;
using Dasync.Collections;
using FreshMvvm;

namespace PrileBex.Ui.ViewModels
{
    /// <summary>
    /// Rows in Locations are kept in the same order as each saved location's OrderNum. Every
    /// reorder or delete renumbers the rows from the first changed index and then writes the list
    /// back to the repository.
    /// </summary>
    public class LocationsViewModel : BasePageModel
    {
        private readonly ILocationRepository _locationRepository;
        private readonly IWeatherService _weatherService;
        private readonly IUserDialogs _userDialogs;
        private readonly IMessenger _messenger;
        private readonly IFeedbackGenerator _feedbackGenerator;
        private readonly IAppInsights _appInsights;
        /// <summary>
        /// One source serves the whole view model and is cancelled only in CloseModal. A cancelled
        /// source stays cancelled, so any fetch started after closing ends at once.
        /// </summary>
        private readonly CancellationTokenSource _cancellationToken;

        /// <summary>
        /// Holds the saved locations as loaded. Without a subscription this is cut down to at most
        /// one entry, so it may be fewer than the repository holds.
        /// </summary>
        private List<MyLocation>? _myLocations;
        /// <summary>
        /// Loaded only while still null, so later rebinds reuse the first result. A location added
        /// after that has no cache entry and is queued for a fetch.
        /// </summary>
        private List<WeatherData>? _cachedWeatherForLocations;
        /// <summary>
        /// Mirrors the "CurrentLocation" preference, except after a delete, when only this field
        /// changes until CloseModal writes it.
        /// </summary>
        private long _currentLocationId = Constants.NoCurrentLocationId;
        private bool _showWelcome;
        /// <summary>
        /// Set when the page disappears, for example while the add page is pushed, so the next
        /// appearance reloads the list before fetching.
        /// </summary>
        private bool _executeOnAppearing;
        
        /// <summary>
        /// Locations whose weather must be fetched. BindLocation adds to it and parallel tasks take
        /// from it, which is why it is a concurrent bag.
        /// </summary>
        private readonly ConcurrentBag<MyLocation> _getWeatherForLocations = new ConcurrentBag<MyLocation>();

        public ObservableRangeCollection<LocationsModel> Locations { get; } = new ObservableRangeCollection<LocationsModel>();
        public bool ShowWelcome
        {
            get => _showWelcome;
            set
            {
                // Raises PropertyChanged only when the value really changes.
                if (_showWelcome == value) return;
                _showWelcome = value;
                RaisePropertyChanged(nameof(ShowWelcome));
            }
        }

        public IAsyncCommand CloseModalTappedCommand { get; }
        public IAsyncCommand AddLocationTappedCommand { get; }
        public IAsyncCommand<LocationsModel> DeleteCommand { get; }
        public IAsyncCommand<LocationsModel> MoveUpCommand { get; }
        public IAsyncCommand<LocationsModel> MoveDownCommand { get; }
        public IAsyncCommand<LocationsModel> LocationTappedCommand { get; }

        public LocationsViewModel(ILocationRepository locationRepository,
            IWeatherService weatherService,
            IUserDialogs userDialogs,
            IMessenger messenger,
            IFeedbackGenerator feedbackGenerator,
            IAppInsights appInsights) : base(appInsights)
        {
            _cancellationToken = new CancellationTokenSource();
            _locationRepository = locationRepository;
            _weatherService = weatherService;
            _userDialogs = userDialogs;
            _messenger = messenger;
            _feedbackGenerator = feedbackGenerator;
            _appInsights = appInsights;
            
            // Registers a callback that makes Xamarin.Forms lock on the collection around each
            // access, so the list can be changed from threads other than the UI thread.
            BindingBase.EnableCollectionSynchronization(Locations, null, 
                (collection, context, accessMethod, writeAccess) =>
                {
                    lock (collection)
                    {
                        accessMethod?.Invoke();
                    }
                });
            
            // Each command passes its exceptions to LogException with its own name, so a failing
            // tap is logged and does not escape the async command.
            CloseModalTappedCommand = new AsyncCommand(ExecuteCloseModalTappedAsync,
                onException: ex =>
                {
                    const string title = nameof(LocationsViewModel);
                    const string message = "Calling " + nameof(CloseModalTappedCommand);
                    LogException(title, message, ex);
                });
            
            AddLocationTappedCommand = new AsyncCommand(ExecuteAddLocationTappedCommandAsync,
                onException: ex =>
                {
                    const string title = nameof(LocationsViewModel);
                    const string message = "Calling " + nameof(AddLocationTappedCommand);
                    LogException(title, message, ex);
                });
            
            LocationTappedCommand = new AsyncCommand<LocationsModel>(ExecuteLocationItemTappedCommandAsync,
                onException: ex =>
                {
                    const string title = nameof(LocationsViewModel);
                    const string message = "Calling " + nameof(LocationTappedCommand);
                    LogException(title, message, ex);
                });
            
            DeleteCommand = new AsyncCommand<LocationsModel>(ExecuteDeleteCommandAsync,
                onException: ex =>
                {
                    const string title = nameof(LocationsViewModel);
                    const string message = "Calling " + nameof(DeleteCommand);
                    LogException(title, message, ex);
                });
            
            MoveUpCommand = new AsyncCommand<LocationsModel>(ExecuteMoveUpCommandAsync,
                onException: ex =>
                {
                    const string title = nameof(LocationsViewModel);
                    const string message = "Calling " + nameof(MoveUpCommand);
                    LogException(title, message, ex);
                });
            
            MoveDownCommand = new AsyncCommand<LocationsModel>(ExecuteMoveDownCommandAsync,
                onException: ex =>
                {
                    const string title = nameof(LocationsViewModel);
                    const string message = "Calling " + nameof(MoveDownCommand);
                    LogException(title, message, ex);
                });
            
            Title = "Locations";
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            
            _appInsights.Track(Title);
            _messenger.Send(new SetUiNavigationBarAppearanceCommand("#000000"));
            // Runs synchronously, so Locations, ShowWelcome and the current id are already set
            // when Init returns.
            AsyncHelper.RunSync(BindMyLocations);
        }

        /// <summary>
        /// On the first appearance the rebind is skipped because Init has just done it.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            // After a return from another page, rebinding adds rows for newly saved locations.
            // BindMyLocations skips rows that already exist, so existing rows are not duplicated.
            if (_executeOnAppearing)
            {
                _executeOnAppearing = false;
                await BindMyLocations();
            }
            
            // Fetches weather for whatever BindLocation queued, whether during Init or during the
            // rebind just above.
            await GetFreshWeatherForMyLocations();
        }
        
        protected override void ViewIsDisappearing(object sender, EventArgs e)
        {
            base.ViewIsDisappearing(sender, e);

            _executeOnAppearing = true;
        }

        /// <summary>
        /// Loads the saved locations, adds a row for each one not yet shown, and settles the
        /// current location id. It does not remove rows for locations that are gone.
        /// </summary>
        private async Task BindMyLocations()
        {
            _myLocations = await _locationRepository.GetMyLocations();
            // Only entries with a nonzero Id whose LocationId is in the capital-city list qualify.
            // The one with the lowest OrderNum is kept, so the result holds zero or one location.
            if (!Constants.IsSubscriptionActive)
            {
                // Only take 1st row, if no subscription
                _myLocations = _myLocations
                    .Where(x => (x.Id != 0 && Constants.CapitalCityLocationIds.Contains(x.LocationId)))
                    .OrderBy(x => x.OrderNum)
                    .Take(1).ToList();
            }
            var locationsIds = _myLocations.Select(x => x.LocationId);

            if (_cachedWeatherForLocations == null)
            {
                _cachedWeatherForLocations = await _weatherService.GetCachedWeatherForLocations(locationsIds);
            }

            var hasMyLocations = _myLocations.Count != 0;
            ShowWelcome = !hasMyLocations;
            
            // Reads the stored current id, falling back to NoCurrentLocationId when none has been
            // saved.
            _currentLocationId = Preferences.Get("CurrentLocation", Constants.NoCurrentLocationId);

            foreach (var myLocation in _myLocations.OrderBy(x => x.OrderNum))
            {
                // With no stored current id, the first location by OrderNum becomes current and is
                // saved at once.
                if (_currentLocationId == Constants.NoCurrentLocationId)
                {
                    _currentLocationId = myLocation.Id;
                    Preferences.Set("CurrentLocation", _currentLocationId);
                }

                // Rows are matched by Id, so calling this again adds only locations that are new
                // since the last call.
                var locationItem = Locations.FirstOrDefault(x => x.Id == myLocation.Id);
                if (locationItem != null) continue;

                var cachedWeatherForLocation = Maybe<WeatherData>.None;
                // Single assumes at most one cached entry per LocationId; two entries would throw.
                if (_cachedWeatherForLocations.Exists(x => x.LocationId == myLocation.LocationId))
                {
                    cachedWeatherForLocation = _cachedWeatherForLocations
                        .Single(x => x.LocationId == myLocation.LocationId)
                        .ToMaybe();
                }
                
                var item = BindLocation(myLocation, cachedWeatherForLocation);
                Locations.Add(item);
            }

            // After the loop the current id is checked again, because the stored id may belong to
            // a location that was deleted or filtered out.
            if (!hasMyLocations)
            {
                _currentLocationId = Constants.NoCurrentLocationId;
                Preferences.Set("CurrentLocation", Constants.NoCurrentLocationId);
            }
            else if (!_myLocations.Exists(x => x.Id == _currentLocationId))
            {
                // Uses the first entry in list order, which is the repository's order rather than
                // OrderNum order whenever the subscription filter did not reorder the list.
                _currentLocationId = _myLocations[0].Id;
                Preferences.Set("CurrentLocation", _currentLocationId);
            }
        }

        /// <summary>
        /// Takes locations out of the bag and fetches their weather, with at most
        /// MaxDegreeOfParallelismForLocationsRefresh fetches running at once.
        /// </summary>
        private async Task GetFreshWeatherForMyLocations()
        {
            // An empty bag means every row already had fresh cached weather.
            if (_getWeatherForLocations.IsEmpty) return;
            
            try
            {
                // The item count is read once at the start. Locations added to the bag during the
                // run stay there until the next appearance.
                await Enumerable.Range(0, _getWeatherForLocations.Count)
                    .ParallelForEachAsync(async _ =>
                    {
                        // The bag may already be empty when another fetch run took its items.
                        if (_getWeatherForLocations.TryTake(out var myLocation))
                            await GetWeatherForMyLocation(myLocation);
                    }, Constants.MaxDegreeOfParallelismForLocationsRefresh, _cancellationToken.Token);
            }
            catch (Exception e)
            {
                const string title = nameof(LocationsViewModel);
                const string message = "Error getting fresh weather for locations";
                LogException(title, message, e);
            }
        }

        /// <summary>
        /// Builds a row from a location and optional weather. bindOnly marks the row as loaded and
        /// keeps it out of the fetch bag; GetWeatherForMyLocation uses this to redraw a row after a
        /// fetch without queuing it again.
        /// </summary>
        private LocationsModel BindLocation(MyLocation myLocation, Maybe<WeatherData> weatherData, bool bindOnly = false)
        {
            var precis = "--";
            var precisImage = "";
            var precisImageOverlay = "";
            var temperatureMin = "--";
            var temperatureMax = "--";
            // The result decides whether the row shows a loading state. It is true when there is
            // no cache, when the cache is older than LongCacheDuration, or when the row is the
            // follow-my-location entry, which is therefore always refetched.
            var loadingWeather = weatherData.Match(
                x =>
                {
                    // Shows only the first entry of the first forecast day, so the weather data
                    // must hold at least one day with one entry.
                    var firstEntry = x.WillyWeather.Forecasts.Weather.Days[0].Entries[0];
                    
                    precis = firstEntry.Precis;
                    precisImage = firstEntry.PrecisCode.GetPrecisCodeForecastImage();
                    precisImageOverlay = firstEntry.PrecisOverlayCode.GetPrecisOverlayCodeImage();
                    temperatureMin = firstEntry.Min.ToString();
                    temperatureMax = firstEntry.Max.ToString();
                    
                    return weatherData.Value.IsFresh(Constants.LongCacheDuration) == false ||
                           myLocation.Id == Constants.FollowMyLocationId;
                },
                () =>
                {
                    // No cache for this location
                    return true;
                });

            // The label shows the city in bold grey followed by the state in light grey, then the
            // forecast summary in black on a second line. A missing state becomes an empty span.
            var forecastSpanned = new FormattedString();
            forecastSpanned.Spans.Add(new Span
            {
                Text = myLocation.City + " ",
                FontAttributes = FontAttributes.Bold,
                ForegroundColor = (Color) Application.Current.Resources["ColorGrey"],
            });
            forecastSpanned.Spans.Add(new Span()
            {
                Text = myLocation.State ?? "",
                ForegroundColor = (Color) Application.Current.Resources["ColorLightGrey"],
            });
            forecastSpanned.Spans.Add(new Span {Text = Environment.NewLine});
            forecastSpanned.Spans.Add(new Span
            {
                Text = precis + " ",
                ForegroundColor = (Color) Application.Current.Resources["ColorBlack"],
            });

            // When bindOnly is set the row is never queued, even if the data counts as stale,
            // which would always be the case for the follow entry.
            if (bindOnly)
            {
                loadingWeather = false;
            }
            else if (loadingWeather)
            {
                _getWeatherForLocations.Add(myLocation);
            }

            // Fields left at "--" or empty show that no cached weather was available.
            return new LocationsModel(myLocation.Id, myLocation.LocationId, forecastSpanned, precisImage,
                precisImageOverlay, temperatureMin, temperatureMax) {IsLoadingWeather = loadingWeather};
        }

        /// <summary>
        /// Fetches fresh weather for one location and copies it into that location's existing row.
        /// The follow-my-location entry first needs a device position; other entries are fetched by
        /// LocationId.
        /// </summary>
        private async Task GetWeatherForMyLocation(MyLocation myLocation)
        {
            if (myLocation.Id == Constants.FollowMyLocationId)
            {
                try
                {
                    // The location request and its timeout use the shared token, so closing the
                    // page stops a pending GPS lookup.
                    var locationMaybe = (await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.High, Constants.GettingLocationTimeout)
                    {
                        Timeout = Constants.GettingLocationTimeout,
                    }, _cancellationToken.Token)).ToMaybe();
                    
                    // A null position from the platform gives an empty Maybe, and the row then
                    // keeps its loading state.
                    if (locationMaybe.HasValue)
                    {
                        var location = locationMaybe.Value;
                        var weatherResult =
                            (await _weatherService.GetWeatherByCoordinates(location.Latitude, location.Longitude,
                                Constants.LongCacheDuration, _cancellationToken.Token)).Item1;
                        
                        if (weatherResult.HasValue)
                        {
                            var weatherForFollow = weatherResult.Value;
                            // The follow row is found by its fixed Id, because its LocationId
                            // changes with the device position.
                            var locationItem = Locations.SingleOrDefault(x => x.Id == Constants.FollowMyLocationId);
                            if (locationItem != null)
                            {
                                // Moves the follow entry to the place the weather service resolved
                                // for these coordinates, so the row label shows that place's name
                                // and state.
                                myLocation.UpdateLocation(weatherForFollow.Location.Id, weatherForFollow.Location.Name, weatherForFollow.Location.State, weatherForFollow.Location.TimeZone);
                                // The freshly fetched forecast is wrapped as WeatherData stamped
                                // now, so it counts as fresh and flows through the same display
                                // code as cached data.
                                var bindLocation = BindLocation(myLocation,
                                    new WeatherData
                                    {
                                        LocationId = myLocation.LocationId,
                                        Name = myLocation.City,
                                        CachedTimestamp = DateTimeOffset.UtcNow,
                                        WillyWeatherJson = WillyWeather.ToJson(weatherForFollow)
                                    }.ToMaybe(), true);
                                
                                // Properties are copied onto the existing row instead of replacing
                                // it, so the list keeps the same item and only its bound values
                                // change.
                                locationItem.Forecast = bindLocation.Forecast;
                                locationItem.PrecisImageSource = bindLocation.PrecisImageSource;
                                locationItem.PrecisImageOverlaySource = bindLocation.PrecisImageOverlaySource;
                                locationItem.ForecastMin = bindLocation.ForecastMin;
                                locationItem.ForecastMax = bindLocation.ForecastMax;
                                locationItem.IsLoadingWeather = bindLocation.IsLoadingWeather;
                            }

                            // Saves the resolved place for the follow entry, whether or not its
                            // row is on screen.
                            await _weatherService.UpdateFollowMyLocation(weatherForFollow.Location.Id, weatherForFollow.Location.Name,
                                weatherForFollow.Location.State, weatherForFollow.Location.TimeZone).ConfigureAwait(false);
                        }
                    }
                } 
                catch (OperationCanceledException) { }
                catch (Exception e)
                {
                    const string title = nameof(LocationsViewModel);
                    const string message = "Error in GetWeatherForMyLocation for FollowMyLocation";
                    _appInsights.Error(title, message, e);
                }
            }
            else
            {
                // This branch has no catch of its own. Failures, including cancellation, reach the
                // catch in GetFreshWeatherForMyLocations and are logged there.
                var weatherResult =
                    (await _weatherService.GetWeatherByLocation(myLocation.LocationId,
                        cancellationToken: _cancellationToken.Token)).Item1;

                if (weatherResult.HasValue)
                {
                    var weather = weatherResult.Value;
                    // The follow row is excluded because after UpdateLocation its LocationId can
                    // equal that of a saved place; SingleOrDefault would throw if two rows
                    // matched.
                    var locationItem =
                        Locations.SingleOrDefault(
                            x => x.Id != Constants.FollowMyLocationId && x.LocationId == myLocation.LocationId);
                    if (locationItem != null)
                    {
                        var bindLocation = BindLocation(myLocation,
                            new WeatherData
                            {
                                LocationId = myLocation.LocationId,
                                Name = myLocation.City,
                                CachedTimestamp = DateTimeOffset.UtcNow,
                                WillyWeatherJson = WillyWeather.ToJson(weather)
                            }.ToMaybe(), true);
                        
                        locationItem.Forecast = bindLocation.Forecast;
                        locationItem.PrecisImageSource = bindLocation.PrecisImageSource;
                        locationItem.PrecisImageOverlaySource = bindLocation.PrecisImageOverlaySource;
                        locationItem.ForecastMin = bindLocation.ForecastMin;
                        locationItem.ForecastMax = bindLocation.ForecastMax;
                        locationItem.IsLoadingWeather = bindLocation.IsLoadingWeather;
                    }
                }
            }
        }
        
        /// <summary>
        /// Tapping a row makes it the current location and closes the page.
        /// </summary>
        private async Task ExecuteLocationItemTappedCommandAsync(LocationsModel location)
        {
            _appInsights.Track("Locations (closed)");
            
            await CloseModal(location.Id);
        }
        
        /// <summary>
        /// Closing is refused while there is no current location, which happens only when the list
        /// is empty.
        /// </summary>
        private async Task ExecuteCloseModalTappedAsync()
        {
            if (_currentLocationId == Constants.NoCurrentLocationId)
            {
                _appInsights.Track("Locations (tried to close without location)");
                
                _userDialogs.Alert("You must add a location before continuing.");
            }
            else
            {
                await CloseModal(_currentLocationId);
            }
        }
        
        /// <summary>
        /// The preference and the ChangeLocationCommand message are both set before the page is
        /// popped, so the rest of the app learns the chosen id first.
        /// </summary>
        private async Task CloseModal(long id)
        {
            Preferences.Set("CurrentLocation", id);
            
            _messenger.Send(new ChangeLocationCommand(id));
            
            await CoreMethods.PopPageModel(true, true);
            // Cancels the shared token after the pop, stopping any weather or location requests
            // still running for this page.
            _cancellationToken.Cancel();

            // Detaches the page from this view model and drops its toolbar items once it has
            // closed.
            CurrentPage.BindingContext = null;
            CurrentPage.ToolbarItems?.Clear();
        }

        /// <summary>
        /// Removes a row, renumbers the rows that follow it, saves the result and repairs the
        /// current id if it was deleted.
        /// </summary>
        private async Task ExecuteDeleteCommandAsync(LocationsModel location)
        {
            // The index is read before the removal so that renumbering can start at the gap the
            // deleted row leaves.
            var index = Locations.IndexOf(location);
            
            
            Locations.Remove(location);
            
            // First throws if the row has no matching saved location, so the row list and
            // _myLocations must stay in step.
            var savedItem = _myLocations.First(x => x.Id == location.Id);
            _myLocations.Remove(savedItem);
            
            for (var i = 0; i < Locations.Count; i++)
            {
                if (i >= index)
                {
                    // Each location's OrderNum becomes its row index, e.g. deleting row 1 of 4
                    // renumbers the old rows 2 and 3 to 1 and 2.
                    _myLocations.First(x => x.Id == Locations[i].Id)
                        .ChangeOrderNum(in i);
                }
            }

            // Without a subscription _myLocations holds only the place shown, so the other saved
            // places are kept as stored.
            await _locationRepository.OverwriteMyLocations(Constants.IsSubscriptionActive ? _myLocations
                : (await _locationRepository.GetMyLocations()).Where(x => x.Id != location.Id));
            
            // Deleting the last row brings back the welcome view and clears the stored current
            // location.
            var hasMyLocations = Locations.Count != 0;
            ShowWelcome = !hasMyLocations;
            if (!hasMyLocations)
            {
                Preferences.Set("CurrentLocation", Constants.NoCurrentLocationId);
                _currentLocationId = Constants.NoCurrentLocationId;
            }
            else if (!_myLocations.Exists(x => x.Id == _currentLocationId))
            {
                // The new current id is kept only in this field; CloseModal stores it in
                // Preferences when the page closes.
                _currentLocationId = _myLocations.First().Id;
            }
            
            _feedbackGenerator.LightImpact();
            
            _appInsights.Track("Locations (deleted location)");
        }

        /// <summary>
        /// Swaps a row with the one above it and saves the new order.
        /// </summary>
        private async Task ExecuteMoveUpCommandAsync(LocationsModel location)
        {
            var currentIndex = Locations.IndexOf(location);

            // The top row (index 0) cannot move up, and a row not found in the list (IndexOf gives
            // -1) is ignored too.
            if (currentIndex >= 1)
            {
                var upIndex = currentIndex - 1;
                Locations.Move(currentIndex, upIndex);

                for (var i = 0; i < Locations.Count; i++)
                {
                    // Because upIndex is one less than currentIndex, this test is the same as i >=
                    // upIndex. For example, moving row 2 of 4 up renumbers rows 1, 2 and 3 to
                    // OrderNum 1, 2 and 3.
                    if (i >= currentIndex || i >= upIndex)
                    {
                        _myLocations.First(x => x.Id == Locations[i].Id)
                            .ChangeOrderNum(in i);
                    }
                }

                // All of _myLocations is written back, so its OrderNum values must match the row
                // order at this point.
                await _locationRepository.OverwriteMyLocations(_myLocations);
                
                _feedbackGenerator.LightImpact();
                
                _appInsights.Track("Locations (moved location up)");
            }
        }

        /// <summary>
        /// Swaps a row with the one below it and saves the new order.
        /// </summary>
        private async Task ExecuteMoveDownCommandAsync(LocationsModel location)
        {
            var currentIndex = Locations.IndexOf(location);

            // Leaves the last row where it is, because it has no row below to swap with.
            if (currentIndex < Locations.Count - 1)
            {
                var downIndex = currentIndex + 1;
                Locations.Move(currentIndex, downIndex);

                for (var i = 0; i < Locations.Count; i++)
                {
                    // Because downIndex is one more than currentIndex, this test is the same as i
                    // >= currentIndex. For example, moving row 1 of 3 down renumbers rows 1 and 2.
                    if (i >= currentIndex || i >= downIndex)
                    {
                        _myLocations.First(x => x.Id == Locations[i].Id)
                            .ChangeOrderNum(in i);
                    }
                }

                await _locationRepository.OverwriteMyLocations(_myLocations);
                
                _feedbackGenerator.LightImpact();
                
                _appInsights.Track("Locations (moved location down)");
            }
        }

        /// <summary>
        /// Either offers the subscription page, warns about the location limit, or opens the add
        /// page.
        /// </summary>
        private async Task ExecuteAddLocationTappedCommandAsync()
        {
            _appInsights.Track("Locations (add location tapped)");
            
            // Because _myLocations is filtered without a subscription, this counts only a
            // qualifying capital-city location; other saved places do not block adding.
            if (!Constants.IsSubscriptionActive && _myLocations.Count > 0)
            {
                var goToSubscriptions = await _userDialogs.ConfirmAsync(message: "An PrileBex monthly susbcription is" +
                                                                        " required for more than 1 location.",
                        title: "Subscription required",
                        okText: "Go to subscriptions page",
                        cancelText: "Cancel");
                if (goToSubscriptions)
                {
                    _appInsights.Track("Locations (no subscription, went to subscriptions page)");
                    
                    await CloseModal(_currentLocationId);
                    
                    _messenger.Send(new ChangePageCommand("Subscription"));
                }
                else
                {
                    _appInsights.Track("Locations (no subscription, did not go to subscriptions page)");
                }
                
                return;
            }
            else if (_myLocations.Count == Constants.MaxLocations)
            {
                // Adding is blocked only when the count equals MaxLocations exactly.
                _userDialogs.Alert("Up to 7 locations can be added at a time. Please " +
                                        "remove a location if you need to add another one.",
                        title: "Locations limit reached",
                        "OK");
            }
            else
            {
                // Pushes the add page onto this page's own navigation stack. The page then
                // disappears, and returning to it triggers the reload in ViewIsAppearing.
                var newLocationsAddPage = FreshPageModelResolver.ResolvePageModel<LocationsAddViewModel>();
                await CurrentPage.Navigation.PushAsync(newLocationsAddPage);
            }
        }
    }
}
