/*
 * Backs a push-notification settings page. The user first turns notifications on, which needs an
 * active subscription and a push token. Then they pick weekday and weekend locations, morning and
 * evening times, and overview times. Every change edits the single MyNotifications profile held in
 * _myNotifications, stores it through the notification repository, and sends it to the weather
 * service. The constructor loads any existing profile in the background, and ViewIsAppearing fills
 * the pickers from it. Every change handler is gated by PushNotificationsEnabled and _onPage.
 * Location handlers are also gated by _disableLocationChange while the location list is being
 * rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AsyncAwaitBestPractices;
using AsyncAwaitBestPractices.MVVM;
using PrileBex.Core;
using PrileBex.Core.Commands;
using PrileBex.Core.Extensions;
using PrileBex.Core.Helpers;
using PrileBex.Core.Models;
using PrileBex.Core.Repository;
using PrileBex.Core.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PrileBex.Ui.ViewModels
{
    public class NotificationsViewModel : BasePageModel
    {
        readonly INotificationRepository _notificationRepository;
        readonly IWeatherService _weatherService;
        readonly ILocationRepository _locationRepository;
        readonly IMessenger _messenger;
        readonly IUserDialogs _userDialogs;
        readonly IAppInsights _appInsights;

        /// <summary>
        /// In the shown code this becomes true only after _myNotifications has been assigned, so
        /// handlers that pass this check can use the profile without a null test.
        /// </summary>
        bool _pushNotificationsEnabled;
        public bool PushNotificationsEnabled
        {
            get => _pushNotificationsEnabled;
            set
            {
                if (_pushNotificationsEnabled == value)
                    return;

                _pushNotificationsEnabled = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Key used to fetch the stored profile. The constructor reads it from Preferences under
        /// the name "DeviceId". Enabling notifications reuses the stored value or stores a new
        /// Guid.
        /// </summary>
        string _deviceId;
        public string DeviceId
        {
            get => _deviceId;
            set
            {
                if (string.Equals(_deviceId, value, StringComparison.Ordinal))
                    return;

                _deviceId = value;
                RaisePropertyChanged();
            }
        }

        bool _developmentBuild;
        public bool IsDevelopmentBuild
        {
            get => _developmentBuild;
            set
            {
                if (_developmentBuild == value)
                    return;

                _developmentBuild = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Only NetworkAccess.Internet counts as online. Constrained, local-only and no access all
        /// set this to false.
        /// </summary>
        bool _hasInternetAccess;
        public bool HasInternetAccess
        {
            get => _hasInternetAccess;
            set
            {
                if (_hasInternetAccess == value)
                    return;

                _hasInternetAccess = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Null until GetPushNotificationsState loads a stored profile or
        /// ExecuteEnableNotificationsCommandAsync creates one. Every save sends this same instance.
        /// </summary>
        MyNotifications _myNotifications;
        public IAsyncCommand EnableNotificationsCommand { get; }

        /// <summary>
        /// Holds display strings, not MyLocation objects. "Off" comes first, then "City - State"
        /// entries, and GetSelectedLocation parses that format back into a location.
        /// </summary>
        public ObservableRangeCollection<string> Locations { get; }


        string _selectedWeekdayLocation;
        public string SelectedWeekdayLocation
        {
            get => _selectedWeekdayLocation;
            set
            {
                if (string.Equals(_selectedWeekdayLocation, value, StringComparison.Ordinal))
                    return;

                _selectedWeekdayLocation = value;
                RaisePropertyChanged(nameof(SelectedWeekdayLocation));
            }
        }

        string _selectedWeekendLocation;
        public string SelectedWeekendLocation
        {
            get => _selectedWeekendLocation;
            set
            {
                if (string.Equals(_selectedWeekendLocation, value, StringComparison.Ordinal))
                    return;

                _selectedWeekendLocation = value;
                RaisePropertyChanged(nameof(SelectedWeekendLocation));
            }
        }

        public IAsyncCommand<string> LocationsWeekdaySelectedItemCommand { get; }
        public IAsyncCommand<string> LocationsWeekendSelectedItemCommand { get; }

        /// <summary>
        /// Picker entries passed as-is to SetMorning, with "Off" first. A stored Morning value is
        /// shown by assigning the same string to MorningSelectedTime.
        /// </summary>
        List<string> _morningTimeSource = new List<string> {"Off", "4:00am", "4:30am", "5:00am", "5:30am", "6:00am", "6:30am", "7:00am", "7:30am", "8:00am", "8:30am", "9:00am", "9:30am"};
        public List<string> MorningTimeSource
        {
            get => _morningTimeSource;
            set
            {
                if (Equals(_morningTimeSource, value))
                    return;

                _morningTimeSource = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Evening counterpart of MorningTimeSource. Entries are handed unchanged to SetEvening.
        /// </summary>
        List<string> _eveningTimeSource = new List<string> {"Off", "5:00pm", "5:30pm", "6:00pm", "6:30pm", "7:00pm", "7:30pm", "8:00pm", "8:30pm", "9:00pm", "9:30pm", "10:00pm", "10:30pm", "11:00pm", "11:30pm"};
        public List<string> EveningTimeSource
        {
            get => _eveningTimeSource;
            set
            {
                if (Equals(_eveningTimeSource, value))
                    return;

                _eveningTimeSource = value;
                RaisePropertyChanged();
            }
        }

        public IAsyncCommand<string> MorningTimeChangedCommand { get; }
        public IAsyncCommand<string> EveningTimeChangedCommand { get; }

        string _morningSelectedTime;
        public string MorningSelectedTime
        {
            get => _morningSelectedTime;
            set
            {
                if (string.Equals(_morningSelectedTime, value, StringComparison.Ordinal))
                    return;

                _morningSelectedTime = value;
                RaisePropertyChanged();
            }
        }

        string _eveningSelectedTime;
        public string EveningSelectedTime
        {
            get => _eveningSelectedTime;
            set
            {
                if (string.Equals(_eveningSelectedTime, value, StringComparison.Ordinal))
                    return;

                _eveningSelectedTime = value;
                RaisePropertyChanged();
            }
        }


        /// <summary>
        /// The selected segment index indexes into this list, so index 0 means "Off" and index 3
        /// means "7pm".
        /// </summary>
        List<string> _weekdayOverviewSegmentSource = new List<string> {"Off", "5pm", "6pm", "7pm", "8pm", "9pm"};
        public List<string> WeekdayOverviewSegmentSource
        {
            get => _weekdayOverviewSegmentSource;
            set
            {
                if (Equals(_weekdayOverviewSegmentSource, value))
                    return;

                _weekdayOverviewSegmentSource = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Same entries as the weekday list but kept separate. Each overview setting maps its own
        /// index through its own list.
        /// </summary>
        List<string> _weekendOverviewSegmentSource = new List<string> {"Off", "5pm", "6pm", "7pm", "8pm", "9pm"};
        public List<string> WeekendOverviewSegmentSource
        {
            get => _weekendOverviewSegmentSource;
            set
            {
                if (Equals(_weekendOverviewSegmentSource, value))
                    return;

                _weekendOverviewSegmentSource = value;
                RaisePropertyChanged();
            }
        }

        public IAsyncCommand WeekdayOverviewSegmentChangedCommand { get; }
        public IAsyncCommand WeekendOverviewSegmentChangedCommand { get; }

        /// <summary>
        /// Index into WeekdayOverviewSegmentSource. The segment-changed command reads this
        /// property, so the binding must update it before the command runs.
        /// </summary>
        int _weekdayOverviewSelectedSegment;
        public int WeekdayOverviewSelectedSegment
        {
            get => _weekdayOverviewSelectedSegment;
            set
            {
                if (_weekdayOverviewSelectedSegment == value)
                    return;

                _weekdayOverviewSelectedSegment = value;
                RaisePropertyChanged();
            }
        }

        int _weekendOverviewSelectedSegment;
        public int WeekendOverviewSelectedSegment
        {
            get => _weekendOverviewSelectedSegment;
            set
            {
                if (_weekendOverviewSelectedSegment == value)
                    return;

                _weekendOverviewSelectedSegment = value;
                RaisePropertyChanged();
            }
        }


        /// <summary>
        /// Taken from App.BarBackgroundColor once, in the constructor.
        /// </summary>
        public Color TintColor { get; set; }

        /// <summary>
        /// Built once and shown by SaveAndSendNotificationUpdates whenever the server call does not
        /// return Ok.
        /// </summary>
        readonly ToastConfig _errorToastConfig;

        public NotificationsViewModel(INotificationRepository notificationRepository,
            IWeatherService weatherService,
            ILocationRepository locationRepository,
            IMessenger messenger,
            IUserDialogs userDialogs,
            IAppInsights appInsights) : base(appInsights)
        {
            Locations = new ObservableRangeCollection<string>();
            TintColor = App.BarBackgroundColor;

            // Create error toast config
            _errorToastConfig = new ToastConfig("An error has occured communicating with the server. Please try again.")
            {
                Duration = TimeSpan.FromSeconds(3),
                MessageTextColor = (Color)Application.Current.Resources["ColorWhite"],
                BackgroundColor = (Color)Application.Current.Resources["ColorRed"],
                Position = ToastPosition.Top
            };

            _notificationRepository = notificationRepository;
            _weatherService = weatherService;
            _locationRepository = locationRepository;
            _messenger = messenger;
            _userDialogs = userDialogs;
            _appInsights = appInsights;


            // The binding engine calls this delegate for each access to Locations and runs that
            // access inside lock(collection). This allows Locations to be read when it is rebuilt
            // after an await in BindNotificationPreferences.
            BindingBase.EnableCollectionSynchronization(Locations, null, (collection, context, accessMethod, writeAccess) =>
            {
                lock (collection)
                    accessMethod?.Invoke();
            });


            // Each Execute method reports its exception to AsyncErrorHandler and rethrows. The
            // exception then reaches this onException, which logs it with the command name.
            LocationsWeekdaySelectedItemCommand = new AsyncCommand<string>(ExecuteLocationsWeekdaySelectedItemCommandAsync,
                                            onException: ex => LogException(nameof(NotificationsViewModel), "Calling LocationsWeekdaySelectedItemCommand", ex));

            LocationsWeekendSelectedItemCommand = new AsyncCommand<string>(ExecuteLocationsWeekendSelectedItemCommandAsync,
                                            onException: ex => LogException(nameof(NotificationsViewModel), "Calling LocationsWeekendSelectedItemCommand", ex));
         
            MorningTimeChangedCommand = new AsyncCommand<string>(ExecuteMorningTimeChangedCommandAsync,
                                            onException: ex => LogException(nameof(NotificationsViewModel), "Calling MorningTimeChangedCommand", ex));

            EveningTimeChangedCommand = new AsyncCommand<string>(ExecuteEveningTimeChangedCommandAsync,
                                            onException: ex => LogException(nameof(NotificationsViewModel), "Calling EveningTimeChangedCommand", ex));

            EnableNotificationsCommand = new AsyncCommand(ExecuteEnableNotificationsCommandAsync,
                                            onException: ex => LogException(nameof(NotificationsViewModel), "Calling EnableNotificationsCommand", ex));

            WeekdayOverviewSegmentChangedCommand = new AsyncCommand(ExecuteWeekdayOverviewSegmentChangedCommandAsync,
                                            onException: ex => LogException(nameof(NotificationsViewModel), "Calling WeekdayOverviewSegmentChangedCommand", ex));

            WeekendOverviewSegmentChangedCommand = new AsyncCommand(ExecuteWeekendOverviewSegmentChangedCommandAsync,
                                            onException: ex => LogException(nameof(NotificationsViewModel), "Calling WeekendOverviewSegmentChangedCommand", ex));




            Title = "Notifications";

            // Any UpdateNotificationsCommand message starts a save-and-send without awaiting it,
            // so the sender is not blocked and errors do not reach it.
            messenger.Subscribe<UpdateNotificationsCommand>(this, (sender, command) =>
            SaveAndSendNotificationUpdates().SafeFireAndForget());

            // Has internet
            var access = Connectivity.NetworkAccess;
            // Reads the current state once. The ConnectivityChanged handler keeps the property in
            // step afterwards.
            HasInternetAccess = access == NetworkAccess.Internet;
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;

            // Load Device ID
            DeviceId = Preferences.Get(nameof(DeviceId), "");
            // Runs after DeviceId is loaded because it looks up the profile by that id. It is not
            // awaited and does not bind controls itself. If the page appears before it finishes,
            // BindNotificationPreferences returns early on that appearance.
            GetPushNotificationsState().SafeFireAndForget();
        }

        /// <summary>
        /// Applies the same Internet-only rule as the constructor to each connectivity change.
        /// </summary>
        void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            var change = e.NetworkAccess;
            HasInternetAccess = change == NetworkAccess.Internet;
        }


        /// <summary>
        /// True between ViewIsAppearing and ViewIsDisappearing. While false, change handlers do
        /// nothing and binding skips setting the selections.
        /// </summary>
        bool _onPage;
        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            _onPage = true;
            _appInsights.Track(Title);
            // Rebinds each time the page appears, so the location list reflects saved locations
            // changed elsewhere.
            BindNotificationPreferences().SafeFireAndForget();
        }

        protected override void ViewIsDisappearing(object sender, EventArgs e)
        {
            base.ViewIsDisappearing(sender, e);
            _onPage = false;
        }

        /// <summary>
        /// When no subscription is active, notifications are forced off and _myNotifications is
        /// left as is. Otherwise the stored profile is fetched by DeviceId. If none exists, nothing
        /// changes. If one exists, it is kept and notifications are marked enabled.
        /// </summary>
        async Task GetPushNotificationsState()
        {
            try
            {
                if (!Constants.IsSubscriptionActive)
                {
                    PushNotificationsEnabled = false;
                    return;
                }

                var mynotifications = await _notificationRepository.GetMyNotifications(DeviceId);
                if (!mynotifications.HasValue)
                    return;

                _myNotifications = mynotifications.Value;
                PushNotificationsEnabled = true;
            }
            catch (Exception ex)
            {
                AsyncErrorHandler.HandleException(ex);
                throw;
            }
        }

        /// <summary>
        /// Enable flow: check the subscription, register for push, make sure a DeviceId is stored,
        /// and wait with a loading dialog. It then checks that a token exists and creates an
        /// all-off profile. The profile is stored before PushNotificationsEnabled is set and the
        /// controls are bound.
        /// </summary>
        async Task ExecuteEnableNotificationsCommandAsync()
        {
            try
            {
                if (!Constants.IsSubscriptionActive)
                {
                    // Notifications require an active subscription.
                    var choice = await _userDialogs.ConfirmAsync("An PrileBex monthly susbcription is required for push notifications.", "Subscription required", "Go to subscriptions page", "Cancel");
                    if (choice)
                    {
                        _appInsights.Track("Notifications (no subscription, went to subscriptions page)");
                        _messenger.Send(new ChangePageCommand("Subscription"));
                    }
                    else
                    {
                        _appInsights.Track("Notifications (no subscription, did not go to subscriptions page)");
                    }
                    return;
                }

                // First register for push notifications
                IsBusy = true;
                // Registration comes before any GetToken call. The token check further down
                // depends on this call having been made.
                await CrossPushNotification.Current.RegisterForPushNotifications();
                // The stored device id is reused when there is one. A new Guid is only the
                // fallback, and it is stored for the next start.
                DeviceId = Preferences.Get(nameof(DeviceId), Guid.NewGuid().ToString());
                // Writes the id back so the fallback Guid, if one was generated, is reused on
                // later starts and by the constructor.
                Preferences.Set(nameof(DeviceId), DeviceId);

                _userDialogs.ShowLoading("Activating Notifications");
                // The token is read only after this two-second pause, while the loading dialog is
                // shown.
                await Task.Delay(TimeSpan.FromSeconds(2));
                _userDialogs.HideLoading();

                // No push notification token have been issued
                if (string.IsNullOrWhiteSpace(GetToken()))
                {
                    // Suggest user enable notifications in app settings
                    var choice = await _userDialogs.ConfirmAsync("There's been an issue enabling notifications. It's possible you have disabled notifications in settings.", "Notifications persmission is requied", "Go to app settings", "Cancel");
                    // This path resets IsBusy after the dialog closes. The subscription path
                    // returns earlier, before IsBusy was set.
                    IsBusy = false;
                    if (choice)
                    {
                        _appInsights.Track("Notifications (Opened settings UI from Notifications)");
                        // No profile is created on this path, so the user has to run the enable
                        // command again after changing settings.
                        AppInfo.ShowSettingsUI();
                        return;
                    }

                    _appInsights.Track("Notifications (No Notifications permission, did not go to settings.)");
                    return;
                }

                // Create notification preferences from defaults
                _myNotifications = new MyNotifications(DeviceId, GetToken(), 0, "", "", "", 0, "", "", "", "Off", "Off", "Off", "Off", Device.RuntimePlatform == Device.Android, Constants.DevelopmentBuild);

                // Create a new notification profile, dafault is all off.
                await _notificationRepository.UpdateMyNotifications(_myNotifications);
                // Set only after the new profile has been stored by UpdateMyNotifications.
                PushNotificationsEnabled = true;

                // Bind controls
                await BindNotificationPreferences();

                IsBusy = false;
            }
            catch (Exception ex)
            {
                AsyncErrorHandler.HandleException(ex);
                throw;
            }
        }

        /// <summary>
        /// Virtual devices get the fixed text "Simulator", so the blank-token check passes there.
        /// Physical devices use the push plugin's current token.
        /// </summary>
        static string GetToken() => DeviceInfo.DeviceType == Xamarin.Essentials.DeviceType.Virtual ? "Simulator" : CrossPushNotification.Current.Token;

        /// <summary>
        /// Rebuilds Locations from the saved locations plus any locations the profile still
        /// references. When the page is visible, it also sets each picker and segment from the
        /// profile. It does nothing unless notifications are enabled and a profile exists.
        /// </summary>
        async Task BindNotificationPreferences()
        {
            try
            {
                if (!PushNotificationsEnabled || _myNotifications == null)
                    return;

                // Bind locations
                _disableLocationChange = true;
                // _disableLocationChange is already true here, so selection commands fired while
                // the list is cleared and refilled are ignored. _myLocations is replaced on every
                // bind.
                _myLocations = await _locationRepository.GetMyLocations();

                // Check if users has deleted anylocations they had in their notifications
                var softDeletedLocations = false;
                // If the profile points at a location id that is no longer saved, a MyLocation is
                // rebuilt from the profile's own city, state and time zone. For example, a weekend
                // id of 42 that is missing from the list is appended. This keeps it visible and
                // lets GetSelectedLocation find it.
                if (_myNotifications.WeekendLocationId != 0 && _myLocations.All(x => x.LocationId != _myNotifications.WeekendLocationId))
                {
                    softDeletedLocations = true;
                    _myLocations.Add(new MyLocation(_myNotifications.WeekendLocationId, _myNotifications.WeekendLocationId, _myNotifications.WeekendCity, _myNotifications.WeekendState, _myNotifications.WeekendTimeZone));
                }
                // Runs after the weekend check. If both settings share the same missing id, the
                // entry added above already satisfies this test and no second copy is added.
                if (_myNotifications.WeekdayLocationId != 0 && _myLocations.All(x => x.LocationId != _myNotifications.WeekdayLocationId))
                {
                    softDeletedLocations = true;
                    _myLocations.Add(new MyLocation(_myNotifications.WeekdayLocationId, _myNotifications.WeekdayLocationId, _myNotifications.WeekdayCity, _myNotifications.WeekdayState, _myNotifications.WeekdayTimeZone));
                }
                if (softDeletedLocations)
                    _appInsights.Track("Notifications (has deleted locations)");

                // Keeps one entry per LocationId before the display strings are built.
                var distinctLocations = _myLocations.DistinctBy(x => x.LocationId);
                Locations.Clear();

                // The full list is assembled first so Locations is filled in a single AddRange
                // call after the Clear.
                var locations = new List<string> { "Off" };
                foreach (var location in distinctLocations.OrderBy(x => x.OrderNum))
                {
                    locations.Add($"{location.City} - {location.State}");
                }
                Locations.AddRange(locations, System.Collections.Specialized.NotifyCollectionChangedAction.Add);


                // Cleared before the selections are assigned below, so location handlers are
                // active again from here on.
                _disableLocationChange = false;

                // Only update ui if page is visible
                if (_onPage)
                {
                    // Set selected locations
                    var currentWeekdayLocation = _myNotifications.WeekdayCity == "Off" ? "Off" : $"{_myNotifications.WeekdayCity} - {_myNotifications.WeekdayState}";
                    // The selection is only set when the stored "City - State" text, or "Off", is
                    // one of the list entries.
                    if (Locations.Any(x => x == currentWeekdayLocation))
                    {
                        // Produces the same text as the list entries. For example, WeekdayCity
                        // "Austin" with State "TX" gives "Austin - TX". A city of "Off" maps to
                        // the "Off" entry.
                        SelectedWeekdayLocation = _myNotifications.WeekdayCity == "Off" ? "Off" : $"{_myNotifications.WeekdayCity} - {_myNotifications.WeekdayState}";
                    }

                    var currentWeekendLocation = _myNotifications.WeekendCity == "Off" ? "Off" : $"{_myNotifications.WeekendCity} - {_myNotifications.WeekendState}";
                    // Same rule as the weekday location: the selection is left unchanged unless
                    // the built text matches an entry in Locations.
                    if (Locations.Any(x => x == currentWeekendLocation))
                    {
                        SelectedWeekendLocation = _myNotifications.WeekendCity == "Off" ? "Off" : $"{_myNotifications.WeekendCity} - {_myNotifications.WeekendState}";
                    }

                    // Time
                    MorningSelectedTime = _myNotifications.Morning;
                    // Stored strings are assigned directly, so they must match picker entries such
                    // as "6:30am" to show as selected.
                    EveningSelectedTime = _myNotifications.Evening;

                    // Seg
                    WeekdayOverviewSelectedSegment =  String.IsNullOrWhiteSpace(_myNotifications.WeekdayOverview) ? 0 : WeekdayOverviewSegmentSource.IndexOf(_myNotifications.WeekdayOverview);
                    WeekendOverviewSelectedSegment = String.IsNullOrWhiteSpace(_myNotifications.WeekendOverview) ? 0 : WeekendOverviewSegmentSource.IndexOf(_myNotifications.WeekendOverview);
                }
            }
            catch (Exception ex)
            {
                AsyncErrorHandler.HandleException(ex);
                throw;
            }
        }

        /// <summary>
        /// True only while BindNotificationPreferences rebuilds Locations. The two location
        /// handlers check it, while the time and overview handlers do not.
        /// </summary>
        bool _disableLocationChange;
        List<MyLocation> _myLocations;
        /// <summary>
        /// Ignores blank input and changes made while disabled, off-page or during a rebind. When
        /// SetWeekdayLocation returns false, nothing is saved or sent.
        /// </summary>
        async Task ExecuteLocationsWeekdaySelectedItemCommandAsync(string location)
        {
            try
            {
                if (!PushNotificationsEnabled || !_onPage || _disableLocationChange || string.IsNullOrWhiteSpace(location))
                    return;

                var loc = GetSelectedLocation(location);
                if (!_myNotifications.SetWeekdayLocation(loc.LocationId, loc.City, loc.State, loc.TimeZone))
                    return;

                await SaveAndSendNotificationUpdates();
            }
            catch (Exception ex)
            {
                AsyncErrorHandler.HandleException(ex);
                throw;
            }
        }

        /// <summary>
        /// "Off" maps to a MyLocation with id 0 and city "Off", matching how binding turns a city
        /// of "Off" back into the "Off" entry. Other text is split at the last hyphen, so
        /// "Winston-Salem - NC" gives city "Winston-Salem" and state "NC".
        /// </summary>
        MyLocation GetSelectedLocation(string location)
        {
            if (location == "Off")
                return new MyLocation(0, 0, "Off", "", "", 0);

            var stateIndex = location.LastIndexOf("-", StringComparison.Ordinal);
            var city = location.Substring(0, stateIndex).Trim();
            var state = location.Substring(stateIndex + 1, location.Length - stateIndex - 1).Trim();
            // Matches on city and state within _myLocations, which includes any entries appended
            // for deleted locations. First throws when nothing matches.
            return _myLocations.First(x => x.City == city && x.State == state);
        }

        /// <summary>
        /// Weekend counterpart of the weekday handler, with the same guards. It updates the profile
        /// through SetWeekendLocation.
        /// </summary>
        async Task ExecuteLocationsWeekendSelectedItemCommandAsync(string location)
        {
            try
            {
                if (!PushNotificationsEnabled || !_onPage || _disableLocationChange || string.IsNullOrWhiteSpace(location))
                    return;

                var loc = GetSelectedLocation(location);
                if (!_myNotifications.SetWeekendLocation(loc.LocationId, loc.City, loc.State, loc.TimeZone))
                    return;

                await SaveAndSendNotificationUpdates();
            }
            catch (Exception ex)
            {
                AsyncErrorHandler.HandleException(ex);
                throw;
            }
        }



        /// <summary>
        /// The time string comes straight from the picker. When SetMorning returns false, no save
        /// or send happens.
        /// </summary>
        async Task ExecuteMorningTimeChangedCommandAsync(string time)
        {
            try
            {
                if (!PushNotificationsEnabled || !_onPage || !_myNotifications.SetMorning(time))
                    return;

                await SaveAndSendNotificationUpdates();
            }
            catch (Exception ex)
            {
                AsyncErrorHandler.HandleException(ex);
                throw;
            }
        }

        /// <summary>
        /// Mirrors the morning handler using SetEvening. It has no _disableLocationChange check, so
        /// it also runs while locations are being rebuilt.
        /// </summary>
        async Task ExecuteEveningTimeChangedCommandAsync(string time)
        {
            try
            {
                if (!PushNotificationsEnabled || !_onPage || !_myNotifications.SetEvening(time))
                    return;

                await SaveAndSendNotificationUpdates();
            }
            catch (Exception ex)
            {
                AsyncErrorHandler.HandleException(ex);
                throw;
            }
        }

        async Task ExecuteWeekdayOverviewSegmentChangedCommandAsync()
        {
            try
            {
                // The string sent is looked up from the current index, so index 2 sends "6pm".
                // SetWeekdayOverview returning false skips the save.
                if (!PushNotificationsEnabled || !_onPage || !_myNotifications.SetWeekdayOverview(WeekdayOverviewSegmentSource[WeekdayOverviewSelectedSegment]))
                    return;

                await SaveAndSendNotificationUpdates();
            }
            catch (Exception ex)
            {
                AsyncErrorHandler.HandleException(ex);
                throw;
            }
        }

        async Task ExecuteWeekendOverviewSegmentChangedCommandAsync()
        {
            try
            {
                // Same lookup against the weekend list and WeekendOverviewSelectedSegment, saved
                // only when SetWeekendOverview returns true.
                if (!PushNotificationsEnabled || !_onPage || !_myNotifications.SetWeekendOverview(WeekendOverviewSegmentSource[WeekendOverviewSelectedSegment]))
                    return;

                await SaveAndSendNotificationUpdates();
            }
            catch (Exception ex)
            {
                AsyncErrorHandler.HandleException(ex);
                throw;
            }
        }


        /// <summary>
        /// The null check covers the messenger path, which can arrive before any profile exists.
        /// The token and platform flags are refreshed on every save.
        /// </summary>
        async Task SaveAndSendNotificationUpdates()
        {
            try
            {
                if (_myNotifications == null)
                    return;

                IsBusy = true;

                // Get update push registration
                _myNotifications.SetToken(GetToken(), Device.RuntimePlatform == Device.Android, Constants.DevelopmentBuild);

                // The profile is stored locally before the server call, so the local copy is
                // updated even when the server call then fails.
                await _notificationRepository.UpdateMyNotifications(_myNotifications);

                // Send push registration update to server
                var result = await _weatherService.SetPushRegistration(_myNotifications);
                // A non-Ok status only shows the red top toast for three seconds. Nothing is
                // retried.
                if(result != ApiCallStatusEnum.Ok)
                    _userDialogs.Toast(_errorToastConfig);

                // Reached only when no exception occurred. The catch block reports the exception
                // and rethrows it without resetting IsBusy.
                IsBusy = false;
            }
            catch (Exception ex)
            {
                AsyncErrorHandler.HandleException(ex);
                throw;
            }
        }
    }
}
