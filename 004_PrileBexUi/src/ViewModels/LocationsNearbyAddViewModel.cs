/*
 * Lists places near the device and lets the user save one. When the page appears, the saved
 * locations are read once, the device is asked for a high-accuracy position, and the weather
 * service is asked for the closest places. NearbyLocations is then filled with items that say
 * whether each place is already saved. Tapping an item through LocationTappedCommand stores it if
 * it is new and returns to the root page. The tap handler reads _myLocations, which only
 * GetNearbyLocations fills, so a tap needs that load to have finished. Most locating and fetching
 * failures end in a dialog and telemetry rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AsyncAwaitBestPractices.MVVM;
using PrileBex.Core;
using PrileBex.Core.Data;
using PrileBex.Core.Extensions;
using PrileBex.Core.Helpers;
using PrileBex.Core.Models;
using PrileBex.Core.Repository;
using PrileBex.Core.Services;
using PrileBex.Ui.Models;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PrileBex.Ui.ViewModels
{
    public class LocationsNearbyAddViewModel : BasePageModel
    {
        private readonly ILocationRepository _locationRepository;
        private readonly IWeatherService _weatherService;
        private readonly IUserDialogs _userDialogs;
        private readonly IAppInsights _appInsights;
        /// <summary>
        /// Title shared by the generic location alerts below.
        /// </summary>
        private const string LocationErrorTitle = "Location error";
        /// <summary>
        /// Null until the first GetNearbyLocations call, then cached for the life of this view
        /// model and not reloaded after an insert.
        /// </summary>
        private List<MyLocation> _myLocations;
        private bool _isGettingLocations = false;

        public ObservableRangeCollection<LocationItem> NearbyLocations { get; }

        public bool IsGettingLocations
        {
            get { return _isGettingLocations; }
            set
            {
                // Skipping equal values keeps repeated true/false writes from raising redundant
                // change notifications to the UI.
                if (value == _isGettingLocations)
                    return;
                _isGettingLocations = value;
                RaisePropertyChanged(nameof(IsGettingLocations));
            }
        }

        public IAsyncCommand<LocationItem> LocationTappedCommand { get; }

        public LocationsNearbyAddViewModel(ILocationRepository locationRepository, IWeatherService weatherService,
            IUserDialogs userDialogs, IAppInsights appInsights) : base(appInsights)
        {
            NearbyLocations = new ObservableRangeCollection<LocationItem>();
            _locationRepository = locationRepository;
            _weatherService = weatherService;
            _userDialogs = userDialogs;
            _appInsights = appInsights;

            // Lets NearbyLocations be changed from a continuation that may not run on the UI
            // thread; each binding access goes through this callback and runs under a lock on the
            // collection itself.
            BindingBase.EnableCollectionSynchronization(NearbyLocations, null, (collection, context, accessMethod, writeAccess) =>
            {
                lock (collection)
                {
                    accessMethod?.Invoke();
                }
            });

            LocationTappedCommand = new AsyncCommand<LocationItem>(ExecuteLocationTappedCommandAsync);

            Title = "Nearby Locations";
            _appInsights.Track(Title);
        }

        /// <summary>
        /// async void because it overrides an event-style handler, so an exception rethrown by
        /// GetNearbyLocations escapes from here rather than to a caller.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            await GetNearbyLocations();
        }

        private async Task ExecuteLocationTappedCommandAsync(LocationItem locationItem)
        {
            try
            {

                // The follow-my-location entry (Id 0) does not count, so a location it points at
                // is inserted again rather than skipped.
                if (!_myLocations.Exists(x => x.LocationId == locationItem.LocationId && x.Id != Constants.FollowMyLocationId))
                {
                    // The location id fills both of the first two constructor arguments, and the
                    // last is the current count of saved locations, e.g. 3 saved entries pass 3.
                    await _locationRepository.InsertMyLocation(new MyLocation(locationItem.LocationId,
                        locationItem.LocationId,
                        locationItem.City,
                        locationItem.State,
                        locationItem.TimeZone,
                        _myLocations.Count));

                    _appInsights.Track("Nearby Locations (added location)");
                }

                // Runs whether or not an insert happened, so tapping an already-saved place simply
                // goes back.
                await CurrentPage.Navigation.PopToRootAsync();
            }
            catch (Exception exception)
            {
                // Reported, then rethrown so the AsyncCommand still sees the failure.
                AsyncErrorHandler.HandleException(exception);
                throw;
            }
        }

        private async Task GetNearbyLocations()
        {
            try
            {
                IsGettingLocations = true;
                // Loads saved locations only when nothing is cached; later appearances reuse the
                // first list.
                _myLocations = _myLocations ?? await _locationRepository.GetMyLocations();

                try
                {
                    // The same timeout constant is given both to the request constructor and to
                    // its Timeout property.
                    var geoLoc = await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.High, Constants.GettingLocationTimeout)
                    {
                        Timeout = Constants.GettingLocationTimeout
                    });

                    // A null position skips this block and falls through to the "unable to
                    // determine" alert below.
                    if (geoLoc.ToMaybe().HasValue)
                    {
                        var result = await _weatherService.GetClosestLocationsByCoordinates(geoLoc.Latitude, geoLoc.Longitude, CancellationToken.None);

                        // The spinner stops as soon as the service answers, before the items are
                        // built or any error is shown.
                        IsGettingLocations = false;

                        if (result.Locations.HasValue)
                        {
                            var items = new List<LocationItem>();

                            foreach (var closestLocation in result.Locations.Value)
                            {
                                // Each item is flagged as already saved using the same test as the
                                // tap handler, so the follow-my-location entry never marks a place
                                // as saved.
                                items.Add(UiHelpers.CreateLocationItem(closestLocation, _myLocations.Exists(x => x.LocationId == closestLocation.Id && x.Id != Constants.FollowMyLocationId)));
                            }

                            // Each appearance of the page replaces the earlier batch.
                            NearbyLocations.Clear();
                            NearbyLocations.AddRange(items, NotifyCollectionChangedAction.Add);
                        }
                        else
                        {
                            // Hides any loading dialog before an alert may be shown.
                            _userDialogs.HideLoading();

                            var errorMessage = "We were unable to determine your location.";

                            switch (result.Status)
                            {
                                case ApiCallStatusEnum.NoInternet:
                                    errorMessage += " Your internet connection must have dropped out.";
                                    _userDialogs.Alert(errorMessage, LocationErrorTitle);
                                    break;
                                case ApiCallStatusEnum.Error:
                                    errorMessage += " Please try again";
                                    _userDialogs.Alert(errorMessage, LocationErrorTitle);
                                    _appInsights.Debug(nameof(LocationsNearbyAddViewModel), errorMessage, null);
                                    break;
                                // Ok and SerializationIssue with no locations show nothing to
                                // the user.
                                case ApiCallStatusEnum.Ok:
                                case ApiCallStatusEnum.SerializationIssue:
                                    break;
                                default:
                                    // An unknown status throws here, and the generic catch below
                                    // turns it into the error alert.
                                    throw new ArgumentOutOfRangeException();
                            }
                        }

                        // Returning here keeps a successful or already-reported service call from
                        // also showing the no-position alert.
                        return;
                    }

                    // Reached only when the device returned no position.
                    IsGettingLocations = false;
                    _userDialogs.Alert("We were unable to determine your location. Please try again", LocationErrorTitle);
                    _appInsights.Debug(nameof(LocationsNearbyAddViewModel), "We were unable to determine your location. Please try again", null);
                }
                catch (FeatureNotSupportedException featureNotSupportedException)
                {
                    // Each handler clears the spinner itself, because the success path cleared it
                    // only after the service call.
                    IsGettingLocations = false;
                    _userDialogs.Alert("It looks like your device does not support location services. You can not use your current location to get the weather.", "Location service not supported");
                    _appInsights.Debug(nameof(LocationsNearbyAddViewModel), @"It looks like your device does not support location services. You can not use your current location to get the weather.", featureNotSupportedException);
                }
                catch (PermissionException permissionEx)
                {
                    IsGettingLocations = false;
                    // True when the user picks "Go to app settings", false for "Cancel".
                    var openSettings = await _userDialogs.ConfirmAsync(
                        @"You have not given PrileBex app access to your location. Access to your location is required to get the weather of your current location.",
                        @"Location persmission is requied", @"Go to app settings", "Cancel");

                    if (openSettings)
                    {
                        _appInsights.Debug(nameof(LocationsNearbyAddViewModel), @"Opened settings UI. You have not given PrileBex app access to your location. Access to your location is required to get the weather of your current location.", permissionEx);
                        // Opens the system settings page for this app; nothing here retries the
                        // lookup afterwards.
                        AppInfo.ShowSettingsUI();
                    }
                    else
                        _appInsights.Debug(nameof(LocationsNearbyAddViewModel), @"You have not given PrileBex app access to your location. Access to your location is required to get the weather of your current location.", permissionEx);
                }
                catch (Exception exception)
                {
                    IsGettingLocations = false;
                    _userDialogs.Alert("An error has occured getting your location. Please try again.", LocationErrorTitle);
                    _appInsights.Error(nameof(LocationsNearbyAddViewModel), "An error has occured getting your location. Please try again.", exception);
                }
            }
            catch (Exception exception)
            {
                // The inner handlers catch every exception from locating and fetching, so this
                // mostly sees a failure to load saved locations. It reports the error and rethrows
                // into the async void ViewIsAppearing.
                AsyncErrorHandler.HandleException(exception);
                throw;
            }
        }
    }
}
