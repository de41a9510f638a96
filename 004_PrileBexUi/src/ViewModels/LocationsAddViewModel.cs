/*
 * Drives an Add Location page where the user can add one of eight fixed capital cities, search for
 * places, open a nearby-locations page or follow the device's current position. The constructor
 * synchronously loads the saved MyLocation list into _myLocations. Every command then reads that
 * list to mark entries already added and to pick the order index for a new one. Search, nearby and
 * follow-my-location depend on Constants.IsSubscriptionActive; without it they either do nothing
 * or offer to leave for the subscription page through the messenger. Adding a capital or searched
 * place writes to the repository and then pops navigation.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using PrileBex.Core;
using PrileBex.Core.Commands;
using PrileBex.Core.Data;
using PrileBex.Core.Extensions;
using PrileBex.Core.Helpers;
using PrileBex.Core.Models;
using PrileBex.Core.Repository;
using PrileBex.Core.Services;
using PrileBex.Ui.Models;
using AsyncAwaitBestPractices;
using AsyncAwaitBestPractices.MVVM;
using FreshMvvm;
using Xamarin.Essentials;
using Xamarin.Forms;
using Location = PrileBex.Core.Data.Location;

#endregion

namespace PrileBex.Ui.ViewModels
{
    /// <summary>
    /// Page model for the Add Location page; the base class receives the same IAppInsights instance
    /// that is kept here for tracking.
    /// </summary>
    public class LocationsAddViewModel : BasePageModel
    {
        private readonly ILocationRepository _locationRepository;
        private readonly IWeatherService _weatherService;
        private readonly IUserDialogs _userDialogs;
        private readonly IAppInsights _appInsights;
        private readonly IMessenger _messenger;
        /// <summary>
        /// Alert title used only by the follow-my-location error paths.
        /// </summary>
        private const string LocationErrorTitle = "Location error";

        /// <summary>
        /// Loaded once in BindCapitalCities and never reloaded in this class, so its Count, used as
        /// the order index of a new entry, reflects the list as it was when the page opened.
        /// </summary>
        private List<MyLocation> _myLocations;
        /// <summary>
        /// Filled in place by BindCapitalCities; the constructor registers collection
        /// synchronization for this instance.
        /// </summary>
        private ObservableRangeCollection<LocationItem> _capitalCities = new ObservableRangeCollection<LocationItem>();

        public ObservableRangeCollection<LocationItem> CapitalCities
        {
            get => _capitalCities;
            set
            {
                // The setter raises a change only when Equals(object, object) reports the new
                // value differs from the current one.
                if (Equals(_capitalCities, value))
                {
                    return;
                }

                _capitalCities = value;
                RaisePropertyChanged(nameof(CapitalCities));
            }
        }

        public IAsyncCommand NearbyLocationsTappedCommand { get; }
        public IAsyncCommand AddCurrentLocationTappedCommand { get; }
        public IAsyncCommand SearchCommand { get; }
        public IAsyncCommand<LocationItem> CapitalCityItemTappedCommand { get; }

        /// <summary>
        /// Cleared in BindCapitalCities when a follow-my-location entry already exists; it is
        /// written directly, with no change notification, while the constructor is still running.
        /// </summary>
        private bool _showFollowMyLocation = true;

        /// <summary>
        /// Also hidden while a search is active; the IsSearching setter raises the notification for
        /// this derived property.
        /// </summary>
        public bool ShowFollowMyLocation => _showFollowMyLocation && !IsSearching;

        private bool _noLocationsFound;

        public bool NoLocationsFound
        {
            get => _noLocationsFound;
            set
            {
                if (_noLocationsFound == value)
                {
                    return;
                }

                _noLocationsFound = value;
                RaisePropertyChanged(nameof(NoLocationsFound));
            }
        }

        /// <summary>
        /// Last result list applied to SearchLocations; a new search whose results match it element
        /// by element leaves the list untouched.
        /// </summary>
        private List<Location> _previousSearchResults = new List<Location>();

        /// <summary>
        /// Replaced in the constructor with a subscription notice when no subscription is active.
        /// </summary>
        private string _searchQueryPlaceholder = "Search locations";

        public string SearchQueryPlaceholder
        {
            get => _searchQueryPlaceholder;
            set
            {
                if (string.Equals(_searchQueryPlaceholder, value, StringComparison.Ordinal))
                {
                    return;
                }

                _searchQueryPlaceholder = value;
                RaisePropertyChanged(nameof(SearchQueryPlaceholder));
            }
        }

        private string _searchQuery;

        public string SearchQuery
        {
            get => _searchQuery;
            set
            {
                if (string.Equals(_searchQuery, value, StringComparison.Ordinal))
                {
                    return;
                }

                _searchQuery = value;
                RaisePropertyChanged(nameof(SearchQuery));
            }
        }

        private bool _isSearching;

        public bool IsSearching
        {
            get => _isSearching;
            set
            {
                if (_isSearching == value)
                {
                    return;
                }

                _isSearching = value;
                // Notifies the derived ShowFollowMyLocation as well, because it has no setter of
                // its own to raise the change.
                RaisePropertyChanged(nameof(ShowFollowMyLocation));
                RaisePropertyChanged(nameof(IsSearching));
            }
        }

        /// <summary>
        /// Get-only, so searches clear and refill this same instance and bindings never see a new
        /// collection.
        /// </summary>
        public ObservableRangeCollection<LocationItem> SearchLocations { get; } =
            new ObservableRangeCollection<LocationItem>();

        public IAsyncCommand<LocationItem> SearchLocationTappedCommand { get; }

        public LocationsAddViewModel(ILocationRepository locationRepository,
            IWeatherService weatherService,
            IUserDialogs userDialogs,
            IAppInsights appInsights,
            IMessenger messenger) : base(appInsights: appInsights)
        {
            _locationRepository = locationRepository;
            _weatherService = weatherService;
            _userDialogs = userDialogs;
            _appInsights = appInsights;
            _messenger = messenger;

            // Bindings may read CapitalCities while it is being filled; each access runs under a
            // lock on the collection itself. The registration is tied to this instance, so a
            // collection later assigned through the setter is not registered.
            BindingBase.EnableCollectionSynchronization(CapitalCities, null, (collection, context, accessMethod, writeAccess) =>
            {
                lock (collection)
                {
                    accessMethod?.Invoke();
                }
            });

            // Lets bindings read SearchLocations safely while ExecuteSearchCommandAsync clears and
            // refills it.
            BindingBase.EnableCollectionSynchronization(SearchLocations, null, (collection, context, accessMethod, writeAccess) =>
            {
                lock (collection)
                {
                    accessMethod?.Invoke();
                }
            });

            // Each command wraps one of the private async handlers below; the two item commands
            // receive the tapped LocationItem as their parameter.
            NearbyLocationsTappedCommand = new AsyncCommand(ExecuteNearbyLocationsTappedCommandAsync);
            AddCurrentLocationTappedCommand = new AsyncCommand(ExecuteAddCurrentLocationTappedCommandAsync);
            SearchCommand = new AsyncCommand(ExecuteSearchCommandAsync);
            CapitalCityItemTappedCommand = new AsyncCommand<LocationItem>(ExecuteCapitalCityItemTappedCommandAsync);
            SearchLocationTappedCommand = new AsyncCommand<LocationItem>(ExecuteSearchLocationItemTappedCommandAsync);

            // Checked once at construction, so the placeholder does not change if the subscription
            // state changes while the page is open.
            if (!PrileBex.Core.Constants.IsSubscriptionActive)
            {
                SearchQueryPlaceholder = "(Subscription required)";
            }

            Title = "Add Location";
            _appInsights.Track(Title);
            // Blocks the constructor until the saved locations are loaded. Every command
            // dereferences _myLocations, so without this step a command run early would find it
            // null.
            AsyncHelper.RunSync(BindCapitalCities);
        }

        /// <summary>
        /// Reads the saved locations and builds the fixed capital-city list, marking each city that
        /// is already saved.
        /// </summary>
        private async Task BindCapitalCities()
        {
            _myLocations = await _locationRepository.GetMyLocations();

            // An entry whose Id equals FollowMyLocationId is the follow-my-location entry; if one
            // exists, the option to add it is hidden.
            _showFollowMyLocation = !_myLocations.Exists(x => x.Id == Constants.FollowMyLocationId);

            // The last argument is the already-added flag. It ignores the follow-my-location
            // entry, so following a position that resolves to Sydney does not mark Sydney as
            // added.
            var capitalCities = new List<LocationItem>
            {
                new LocationItem(
                    Constants.Sydney.Id,
                    Constants.Sydney.Name,
                    Constants.Sydney.Postcode,
                    Constants.Sydney.State,
                    Constants.Sydney.TimeZone,
                    _myLocations.Exists(x => x.LocationId == Constants.Sydney.Id && x.Id != Constants.FollowMyLocationId)),

                new LocationItem(
                    Core.Constants.Canberra.Id,
                    Core.Constants.Canberra.Name,
                    Core.Constants.Canberra.Postcode,
                    Core.Constants.Canberra.State,
                    Core.Constants.Canberra.TimeZone,
                    _myLocations.Exists(x => x.LocationId == Constants.Canberra.Id && x.Id != Constants.FollowMyLocationId)),

                new LocationItem(
                    Core.Constants.Melbourne.Id,
                    Core.Constants.Melbourne.Name,
                    Core.Constants.Melbourne.Postcode,
                    Core.Constants.Melbourne.State,
                    Core.Constants.Melbourne.TimeZone,
                    _myLocations.Exists(x => x.LocationId == Constants.Melbourne.Id && x.Id != Constants.FollowMyLocationId)),

                new LocationItem(
                    Core.Constants.Brisbane.Id,
                    Core.Constants.Brisbane.Name,
                    Core.Constants.Brisbane.Postcode,
                    Core.Constants.Brisbane.State,
                    Core.Constants.Brisbane.TimeZone,
                    _myLocations.Exists(x => x.LocationId == Constants.Brisbane.Id && x.Id != Constants.FollowMyLocationId)),

                new LocationItem(
                    Core.Constants.Adelaide.Id,
                    Core.Constants.Adelaide.Name,
                    Core.Constants.Adelaide.Postcode,
                    Core.Constants.Adelaide.State,
                    Core.Constants.Adelaide.TimeZone,
                    _myLocations.Exists(x => x.LocationId == Constants.Adelaide.Id && x.Id != Constants.FollowMyLocationId)),

                new LocationItem(
                    Core.Constants.Perth.Id,
                    Core.Constants.Perth.Name,
                    Core.Constants.Perth.Postcode,
                    Core.Constants.Perth.State,
                    Core.Constants.Perth.TimeZone,
                    _myLocations.Exists(x => x.LocationId == Constants.Perth.Id && x.Id != Constants.FollowMyLocationId)),

                new LocationItem(
                    Core.Constants.Hobart.Id,
                    Core.Constants.Hobart.Name,
                    Core.Constants.Hobart.Postcode,
                    Core.Constants.Hobart.State,
                    Core.Constants.Hobart.TimeZone,
                    _myLocations.Exists(x => x.LocationId == Constants.Hobart.Id && x.Id != Constants.FollowMyLocationId)),

                new LocationItem(
                    Core.Constants.Darwin.Id,
                    Core.Constants.Darwin.Name,
                    Core.Constants.Darwin.Postcode,
                    Core.Constants.Darwin.State,
                    Core.Constants.Darwin.TimeZone,
                    _myLocations.Exists(x => x.LocationId == Constants.Darwin.Id && x.Id != Constants.FollowMyLocationId))
            };
            // Appends to the existing, synchronized collection rather than replacing it.
            CapitalCities.AddRange(capitalCities);
        }

        /// <summary>
        /// Saves the tapped capital unless it is already present, using its LocationId as both Id
        /// and LocationId and the current count as the order index; with three saved entries, the
        /// new one gets index 3.
        /// </summary>
        private async Task ExecuteCapitalCityItemTappedCommandAsync(LocationItem capitalCity)
        {
            // The duplicate test excludes the follow-my-location entry, so a city can be saved
            // both as followed and as a fixed entry.
            if (!_myLocations.Exists(x => x.LocationId == capitalCity.LocationId && x.Id != Constants.FollowMyLocationId))
            {
                await _locationRepository.InsertMyLocation(new MyLocation(
                    capitalCity.LocationId,
                    capitalCity.LocationId,
                    capitalCity.City,
                    capitalCity.State,
                    capitalCity.TimeZone,
                    _myLocations.Count));

                _appInsights.Track("Location Add (capital city added)");
            }

            // Pops whether or not an insert happened, so tapping an already-added city just
            // returns.
            await CurrentPage.Navigation.PopAsync();
        }

        /// <summary>
        /// Opens the nearby-locations page, or offers the subscription page when no subscription is
        /// active.
        /// </summary>
        private async Task ExecuteNearbyLocationsTappedCommandAsync()
        {
            _appInsights.Track("Locations Add (go to nearby locations)");

            if (!PrileBex.Core.Constants.IsSubscriptionActive)
            {
                var gotoSubscriptionsResult =
                    await _userDialogs.ConfirmAsync(
                        "An PrileBex monthly susbcription is required for nearby locations.",
                        "Subscription required",
                        "Go to subscriptions page",
                        "Cancel");

                if (gotoSubscriptionsResult)
                {
                    _appInsights.Track(
                        "Locations Add (no subscription, went to subscriptions page)");
                    // The modal is dismissed first, then ChangePageCommand asks for the
                    // Subscription page.
                    await CoreMethods.PopPageModel(modal: true, animate: true);
                    _messenger.Send(new ChangePageCommand("Subscription"));
                }
                else
                {
                    _appInsights.Track(
                        "Locations Add (no subscription, did not go to subscriptions page)");
                }

                return;
            }

            // The resolved page is pushed onto this page's navigation stack, so its back
            // navigation returns here.
            var nearbyLocationsPage = FreshPageModelResolver.ResolvePageModel<LocationsNearbyAddViewModel>();
            await CurrentPage.Navigation.PushAsync(nearbyLocationsPage);
        }

        /// <summary>
        /// Runs a location search for SearchQuery and shows the results in SearchLocations; it
        /// stops early when there is no subscription or the query is too short.
        /// </summary>
        private async Task ExecuteSearchCommandAsync()
        {
            // Without a subscription, searching is switched off and the previous results stay in
            // SearchLocations.
            if (!PrileBex.Core.Constants.IsSubscriptionActive)
            {
                IsSearching = false;
                NoLocationsFound = false;
                return;
            }

            // A query needs at least two characters after trimming: "a " trims to "a" and stops
            // here, while " ab" searches for "ab". The whitespace test runs first so Trim is never
            // called on null.
            if (string.IsNullOrWhiteSpace(SearchQuery) || SearchQuery.Trim().Length < 2)
            {
                IsSearching = false;
                NoLocationsFound = false;
                return;
            }

            // Stays true after the service call returns; only the early returns above set it back
            // to false, for example when the query is cleared.
            IsSearching = true;

            // The rest runs back on the UI thread, so two searches in quick succession replace
            // the list one after the other.
            var apiResponse = await _weatherService
                .GetLocationsByQuery(SearchQuery.Trim());
            // Item1 holds the optional list of places and Item2 the call status explaining an
            // empty result.
            var foundLocations = apiResponse.Item1;
            var apiCallStatus = apiResponse.Item2;

            if (foundLocations.HasValue)
            {
                // Compares the results with the default equality of Location; an identical result
                // set skips the clear and refill, so the list does not redraw.
                if (!_previousSearchResults.SequenceEqual(foundLocations.Value))
                {
                    _previousSearchResults = foundLocations.Value;

                    var foundLocationItems = new List<LocationItem>();
                    foreach (var foundLocation in foundLocations.Value)
                    {
                        // Each item's added flag uses the same rule as the capital cities,
                        // ignoring the follow-my-location entry.
                        foundLocationItems.Add(UiHelpers.CreateLocationItem(foundLocation,
                            _myLocations.Exists(x => x.LocationId == foundLocation.Id && x.Id != Constants.FollowMyLocationId)));
                    }

                    // Clear runs before AddRange, so the list briefly holds nothing; the
                    // synchronization lock guards each call separately.
                    SearchLocations.Clear();
                    SearchLocations.AddRange(foundLocationItems);
                }
            }
            else
            {
                // Any failure lands here, including Ok or NoLocationFound when no value was
                // returned. Those two found no place, so the previous results are cleared.
                _userDialogs.HideLoading();

                var errorMessageSearch = "We were unable to search locations.";
                // Only NoInternet and Error show a message; the two statuses that found no place
                // just empty the list.
                switch (apiCallStatus)
                {
                    case ApiCallStatusEnum.Ok:
                    case ApiCallStatusEnum.NoLocationFound:
                        _previousSearchResults = new List<Location>();
                        SearchLocations.Clear();
                        break;
                    case ApiCallStatusEnum.NoInternet:
                        errorMessageSearch += " Your internet connection must have dropped out.";
                        // Both toast paths need the ColorWhite and ColorRed keys in the
                        // application resources, because the lookups and casts run before the
                        // toast is shown.
                        _userDialogs.Toast(new ToastConfig(errorMessageSearch)
                        {
                            Duration = TimeSpan.FromSeconds(2),
                            MessageTextColor = (Color)Application.Current.Resources["ColorWhite"],
                            BackgroundColor = (Color)Application.Current.Resources["ColorRed"],
                            Position = ToastPosition.Bottom
                        });
                        break;
                    case ApiCallStatusEnum.Error:
                        errorMessageSearch += " Please try again";
                        _userDialogs.Toast(new ToastConfig(errorMessageSearch)
                        {
                            Duration = TimeSpan.FromSeconds(2),
                            MessageTextColor = (Color)Application.Current.Resources["ColorWhite"],
                            BackgroundColor = (Color)Application.Current.Resources["ColorRed"],
                            Position = ToastPosition.Bottom
                        });
                        // Only the Error status is also logged; a dropped connection only shows
                        // the toast.
                        _appInsights.Debug(nameof(LocationsAddViewModel), errorMessageSearch);
                        break;
                    default:
                        // Any other status escapes this method, because there is no surrounding
                        // try here.
                        throw new ArgumentOutOfRangeException();
                }
            }

            // Set after every search that reaches the service. It reflects what the list holds,
            // which can be earlier results if this search failed with an error.
            NoLocationsFound = SearchLocations.Count == 0;
        }

        /// <summary>
        /// Saves the tapped search result unless it is already present, then returns to the root of
        /// the navigation stack.
        /// </summary>
        private async Task ExecuteSearchLocationItemTappedCommandAsync(LocationItem locationItem)
        {
            // Tracked before the duplicate check, so it is also recorded when nothing is inserted.
            _appInsights.Track("Location Add (searched location added)");

            if (!_myLocations.Exists(x => x.LocationId == locationItem.LocationId && x.Id != Constants.FollowMyLocationId))
            {
                // Like a capital city, the place's LocationId is used as both Id and LocationId,
                // with the count as the order index.
                await _locationRepository.InsertMyLocation(new MyLocation(
                    locationItem.LocationId,
                    locationItem.LocationId,
                    locationItem.City,
                    locationItem.State,
                    locationItem.TimeZone,
                    _myLocations.Count));
            }

            // Pops to the root, not one level like the capital-city path, so any pages pushed
            // above it are also left.
            await CurrentPage.Navigation.PopToRootAsync();
        }

        /// <summary>
        /// Resolves the device position to the closest known place and saves it as the
        /// follow-my-location entry; permission, support and other failures become dialogs.
        /// </summary>
        private async Task ExecuteAddCurrentLocationTappedCommandAsync()
        {
            if (!PrileBex.Core.Constants.IsSubscriptionActive)
            {
                var gotoSubscriptionsResult =
                    await _userDialogs.ConfirmAsync(
                        "An PrileBex monthly susbcription is required to follow your location.",
                        "Subscription required",
                        "Go to subscriptions page",
                        "Cancel");

                if (gotoSubscriptionsResult)
                {
                    _appInsights.Track(
                        "Locations Add (no subscription, went to subscriptions page)");
                    await CoreMethods.PopPageModel(modal: true, animate: true);
                    _messenger.Send(new ChangePageCommand("Subscription"));
                }
                else
                {
                    _appInsights.Track(
                        "Locations Add (no subscription, did not go to subscriptions page)");
                }

                return;
            }

            try
            {
                // Each path below, including every catch, hides this loading dialog before showing
                // anything else.
                _userDialogs.ShowLoading("Determing location");
                // Requests high accuracy with the same timeout passed to the constructor and set
                // on the property. ToMaybe wraps the result so a null position takes the else
                // branch.
                var location = (await Geolocation.GetLocationAsync(new GeolocationRequest(
                        GeolocationAccuracy.High,
                        Constants.GettingLocationTimeout)
                    {
                        Timeout = Constants.GettingLocationTimeout
                    }
                )).ToMaybe();

                if (location.HasValue)
                {
                    // Coordinates to location
                    var reverseGeocodedLocationsByCoords = await _weatherService.GetWeatherByCoordinates(
                        location.Value.Latitude,
                        location.Value.Longitude);

                    var closestLocation = reverseGeocodedLocationsByCoords.Item1;
                    var apiCallStatus = reverseGeocodedLocationsByCoords.Item2;

                    // The entry is saved with the fixed FollowMyLocationId as its Id and the
                    // resolved place as its LocationId. Unlike the other add paths, there is no
                    // existing-entry check here.
                    if (closestLocation.HasValue)
                    {
                        await _locationRepository.InsertMyLocation(new MyLocation(
                            Constants.FollowMyLocationId,
                            closestLocation.Value.Location.Id,
                            closestLocation.Value.Location.Name,
                            closestLocation.Value.Location.State,
                            closestLocation.Value.Location.TimeZone,
                            _myLocations.Count));

                        _appInsights.Track("Locations Add (added FollowMyLocation)");

                        // Loading is hidden before the pop, so the dialog does not stay over the
                        // page underneath.
                        _userDialogs.HideLoading();

                        await CurrentPage.Navigation.PopAsync();
                    }
                    else
                    {
                        _userDialogs.HideLoading();

                        var errorMessage = "We were unable to determine your location.";
                        // The default case is listed before Ok and NoLocationFound; C# case order
                        // has no effect here. Those two statuses show nothing and leave the page
                        // open.
                        switch (apiCallStatus)
                        {
                            case ApiCallStatusEnum.NoInternet:
                                errorMessage += " Your internet connection must have dropped out.";
                                _userDialogs.Alert(errorMessage, LocationErrorTitle);
                                break;
                            case ApiCallStatusEnum.Error:
                                errorMessage += " Please try again";
                                _userDialogs.Alert(errorMessage, LocationErrorTitle);
                                _appInsights.Debug(nameof(LocationsAddViewModel), errorMessage);
                                break;
                            default:
                                // Thrown inside the try, so the general catch below turns it into
                                // an alert and an error log.
                                throw new ArgumentOutOfRangeException();
                            case ApiCallStatusEnum.Ok:
                            case ApiCallStatusEnum.NoLocationFound:
                                break;
                        }
                    }
                }
                else
                {
                    // No position came back from the platform, so no service call is made.
                    _userDialogs.HideLoading();
                    _userDialogs.Alert("We were unable to determine your location. Please try again", LocationErrorTitle);
                    _appInsights.Debug(nameof(LocationsAddViewModel),
                        "We were unable to determine your location. Please try again");
                }
            }
            catch (FeatureNotSupportedException fnsEx)
            {
                // Raised when the platform has no location support; the user is only informed,
                // with no retry.
                _userDialogs.HideLoading();
                _userDialogs.Alert("It looks like your device does not support location services. You can not use your current location to get the weather.",
                    "Location service not supported");
                _appInsights.Debug(nameof(LocationsAddViewModel),
                    "It looks like your device does not support location services. You can not use your current location to get the weather.",
                    fnsEx);
            }
            catch (PermissionException pEx)
            {
                // Loading is hidden before the confirm dialog so the two do not overlap.
                _userDialogs.HideLoading();

                var gotToSettings =
                    await _userDialogs.ConfirmAsync(
                        "You have not given PrileBex app access to your location. Access to your location is required to get the weather of your current location.",
                        "Location persmission is requied",
                        "Go to app settings",
                        "Cancel");

                if (gotToSettings)
                {
                    _appInsights.Debug(nameof(LocationsAddViewModel),
                        "Opened settings UI. You have not given PrileBex app access to your location. Access to your location is required to get the weather of your current location.",
                        pEx);
                    // Opens this app's system settings page; the command ends here and does not
                    // retry once permission is granted.
                    AppInfo.ShowSettingsUI();
                }
                else
                {
                    _appInsights.Debug(nameof(LocationsAddViewModel),
                        "You have not given PrileBex app access to your location. Access to your location is required to get the weather of your current location.",
                        pEx);
                }
            }
            catch (Exception ex)
            {
                // Catches anything not handled above, including the ArgumentOutOfRangeException
                // from the status switch; it is logged as an error, not as debug.
                _userDialogs.HideLoading();
                _userDialogs.Alert("An error has occured getting your location. Please try again.",
                    LocationErrorTitle);
                _appInsights.Error(nameof(LocationsAddViewModel),
                    "An error has occured getting your location. Please try again.", ex);
            }
        }
    }
}
