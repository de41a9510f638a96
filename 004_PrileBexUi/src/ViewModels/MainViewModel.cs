/*
 * Holds the bindable state of the main weather page: current conditions and temperature texts, the
 * hero image and colours, the week forecast, scrolling forecast and tide readouts with their chart
 * data, and four moon quarters. Service and repository dependencies sit in readonly fields, beside
 * a few private working fields for refresh and location state. Each public property has a private
 * backing field and a setter that returns early when the new value equals the stored one;
 * otherwise it stores the value and passes a property name to RaisePropertyChanged from
 * BasePageModel. The ScreenWidth and dictionary setters also pass the names of the two scrolling
 * commands, not only their own names.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using Acr.UserDialogs;
using PrileBex.Core;
using PrileBex.Core.Extensions;
using PrileBex.Core.Models;
using PrileBex.Core.Repository;
using PrileBex.Core.Services;
using PrileBex.Images;
using PrileBex.Ui.Models;
using Microcharts;
using Newtonsoft.Json;
using NodaTime;
using NodaTime.Text;
using Plugin.InAppBilling;
using Xamarin.Forms;

namespace PrileBex.Ui.ViewModels
{
    public partial class MainViewModel : BasePageModel
    {
        /// <summary>
        /// Readonly dependencies, so each can be assigned only in a constructor or field
        /// initializer and then stays the same instance for the life of the view model.
        /// </summary>
        private readonly IWeatherService _weatherService;
        private readonly ILocationRepository _locationRepository;
        private readonly IUserDialogs _userDialogs;
        private readonly IFeedbackGenerator _feedbackGenerator;
        private readonly IMessenger _messenger;
        private readonly IInAppBillingVerifyPurchase _inAppBillingVerifyPurchase;
        private readonly IAppInsights _appInsights;

        /// <summary>
        /// A private readonly object instance, so the same instance is kept for the whole lifetime
        /// of the view model and no outside code can get a reference to it.
        /// </summary>
        private readonly object _updateWeatherByCommandLock = new object();
        /// <summary>
        /// Holds a CancellationTokenSource despite the name; it is not readonly, so the instance
        /// can be replaced later with a new source.
        /// </summary>
        private CancellationTokenSource _cancellationToken;
        /// <summary>
        /// Location id kept as a long; nothing in this block compares it or gives it a range, so
        /// zero is simply the field's default until something assigns it.
        /// </summary>
        private long _currentLocationId;
        /// <summary>
        /// Plain bool with no property or change notification, so setting it never notifies
        /// anything; it is false until assigned.
        /// </summary>
        private bool _viewIsActive;

        /// <summary>
        /// Get-only, so the command instances never change after construction; the ScreenWidth,
        /// ForecastsDictionary and TidesDictionary setters still pass these names to
        /// RaisePropertyChanged.
        /// </summary>
        public Command<double> ForecastsScrollingCommand { get; }
        public Command<double> TidesScrollingCommand { get; }

        /// <summary>
        /// Get-only and with no setter logic, so no change notification is ever raised for this
        /// property from here.
        /// </summary>
        public ILocalSettings LocalSettings { get; }

        private bool _isRefreshing;
        /// <summary>
        /// Value-type pattern used for every bool, int, long and double property below: compare
        /// with ==, return on equality so a repeated value raises nothing, otherwise store first
        /// and then raise, so a handler reading the property sees the new value.
        /// </summary>
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set
            {
                // Setting true twice in a row raises a single notification, so repeated refresh
                // starts do not notify again.
                if (_isRefreshing == value)
                    return;

                _isRefreshing = value;
                RaisePropertyChanged(nameof(IsRefreshing));
            }
        }

        private string _followLocationImage;
        /// <summary>
        /// String pattern used for every string property below: the ordinal comparison is
        /// case-sensitive and ignores culture, so "Sunny" to "sunny" raises a notification, while
        /// null to null counts as equal and raises nothing.
        /// </summary>
        public string FollowLocationImage
        {
            get => _followLocationImage;
            set
            {
                if (string.Equals(_followLocationImage, value, StringComparison.Ordinal))
                    return;

                _followLocationImage = value;
                RaisePropertyChanged(nameof(FollowLocationImage));
            }
        }

        private string _location;
        public string Location
        {
            get => _location;
            set
            {
                if (string.Equals(_location, value, StringComparison.Ordinal))
                    return;

                _location = value;
                RaisePropertyChanged(nameof(Location));
            }
        }

        private string _lastUpdatedText;
        public string LastUpdatedText
        {
            get => _lastUpdatedText;
            set
            {
                if (string.Equals(_lastUpdatedText, value, StringComparison.Ordinal))
                    return;

                _lastUpdatedText = value;
                RaisePropertyChanged(nameof(LastUpdatedText));
            }
        }

        /// <summary>
        /// The texts and their Visible flags are separate properties, so each pair must be set on
        /// its own; changing a text does not change whether it is shown.
        /// </summary>
        private string _observedTemperatureText;
        public string ObservedTemperatureText
        {
            get => _observedTemperatureText;
            set
            {
                if (string.Equals(_observedTemperatureText, value, StringComparison.Ordinal))
                    return;

                _observedTemperatureText = value;
                RaisePropertyChanged(nameof(ObservedTemperatureText));
            }
        }

        /// <summary>
        /// Independent of ObservedTemperatureText; an empty or null text does not turn this flag
        /// off.
        /// </summary>
        private bool _observedTemperatureVisible;
        public bool ObservedTemperatureVisible
        {
            get => _observedTemperatureVisible;
            set
            {
                if (_observedTemperatureVisible == value)
                    return;

                _observedTemperatureVisible = value;
                RaisePropertyChanged(nameof(ObservedTemperatureVisible));
            }
        }

        private string _apparentTemperatureText;
        public string ApparentTemperatureText
        {
            get => _apparentTemperatureText;
            set
            {
                if (string.Equals(_apparentTemperatureText, value, StringComparison.Ordinal))
                    return;

                _apparentTemperatureText = value;
                RaisePropertyChanged(nameof(ApparentTemperatureText));
            }
        }


        private bool _apparentTemperatureVisible;
        public bool ApparentTemperatureVisible
        {
            get => _apparentTemperatureVisible;
            set
            {
                if (_apparentTemperatureVisible == value)
                    return;

                _apparentTemperatureVisible = value;
                RaisePropertyChanged(nameof(ApparentTemperatureVisible));
            }
        }


        /// <summary>
        /// Paired with WindChartVisible below, in the same way as the observed and apparent
        /// temperature pairs.
        /// </summary>
        private string _windChartText;
        public string WindChartText
        {
            get => _windChartText;
            set
            {
                if (string.Equals(_windChartText, value, StringComparison.Ordinal))
                    return;

                _windChartText = value;
                RaisePropertyChanged(nameof(WindChartText));
            }
        }

        private bool _windChartVisible;
        public bool WindChartVisible
        {
            get => _windChartVisible;
            set
            {
                if (_windChartVisible == value)
                    return;

                _windChartVisible = value;
                RaisePropertyChanged(nameof(WindChartVisible));
            }
        }

        private string _forecastedTemperatureText;
        public string ForecastedTemperatureText
        {
            get => _forecastedTemperatureText;
            set
            {
                if (string.Equals(_forecastedTemperatureText, value, StringComparison.Ordinal))
                    return;

                _forecastedTemperatureText = value;
                RaisePropertyChanged(nameof(ForecastedTemperatureText));
            }
        }

        private string _temperature;
        public string Temperature
        {
            get => _temperature;
            set
            {
                if (string.Equals(_temperature, value, StringComparison.Ordinal))
                    return;

                _temperature = value;
                RaisePropertyChanged(nameof(Temperature));
            }
        }

        /// <summary>
        /// Reference-type pattern: the static Equals returns true when both are the same reference
        /// or both null, and otherwise calls the stored value's own Equals, so a type that does not
        /// override it is compared by reference.
        /// </summary>
        private FormattedString _feelsLike;
        public FormattedString FeelsLike
        {
            get => _feelsLike;
            set
            {
                // With a type compared by reference, editing the spans of the stored
                // FormattedString in place and assigning it again raises nothing; assign a new
                // instance to notify.
                if (Equals(_feelsLike, value))
                    return;

                _feelsLike = value;
                RaisePropertyChanged(nameof(FeelsLike));
            }
        }

        /// <summary>
        /// Stored as a long, separately from TemperatureDirectionImageSource; setting one does not
        /// update the other.
        /// </summary>
        private long _temperatureDirection;
        public long TemperatureDirection
        {
            get => _temperatureDirection;
            set
            {
                if (_temperatureDirection == value)
                    return;

                _temperatureDirection = value;
                RaisePropertyChanged(nameof(TemperatureDirection));
            }
        }

        /// <summary>
        /// Compared with the static Equals, so the same ImageSource instance assigned again is
        /// ignored.
        /// </summary>
        private ImageSource _temperatureDirectionImageSource;
        public ImageSource TemperatureDirectionImageSource
        {
            get => _temperatureDirectionImageSource;
            set
            {
                if (Equals(_temperatureDirectionImageSource, value))
                    return;

                _temperatureDirectionImageSource = value;
                RaisePropertyChanged(nameof(TemperatureDirectionImageSource));
            }
        }

        private string _precisNow;
        public string PrecisNow
        {
            get => _precisNow;
            set
            {
                if (string.Equals(_precisNow, value, StringComparison.Ordinal))
                    return;

                _precisNow = value;
                RaisePropertyChanged(nameof(PrecisNow));
            }
        }

        private string _heroImage;
        public string HeroImage
        {
            get => _heroImage;
            set
            {
                if (string.Equals(_heroImage, value, StringComparison.Ordinal))
                    return;

                _heroImage = value;
                RaisePropertyChanged(nameof(HeroImage));
            }
        }

        private string _heroImageOverlay;
        public string HeroImageOverlay
        {
            get => _heroImageOverlay;
            set
            {
                if (string.Equals(_heroImageOverlay, value, StringComparison.Ordinal))
                    return;

                _heroImageOverlay = value;
                RaisePropertyChanged(nameof(HeroImageOverlay));
            }
        }

        private string _navPageColor;
        public string NavPageColor
        {
            get => _navPageColor;
            set
            {
                if (string.Equals(_navPageColor, value, StringComparison.Ordinal))
                    return;

                _navPageColor = value;
                RaisePropertyChanged(nameof(NavPageColor));
            }
        }

        /// <summary>
        /// List&lt;T&gt; does not override Equals, so the comparison is by reference: adding to the
        /// current list and assigning it back returns early, and only a new list instance raises a
        /// notification.
        /// </summary>
        private List<WeekForecast> _weekForecast;
        public List<WeekForecast> WeekForecast
        {
            get => _weekForecast;
            set
            {
                if (Equals(_weekForecast, value))
                    return;
                
                _weekForecast = value;
                RaisePropertyChanged(nameof(WeekForecast));
            }
        }

        /// <summary>
        /// DateTime equality compares ticks only and ignores Kind, so a UTC value and a local value
        /// with the same ticks count as equal and raise nothing.
        /// </summary>
        private DateTime _forecastIssueDate;
        public DateTime ForecastIssueDate
        {
            get => _forecastIssueDate;
            set
            {
                if (DateTime.Equals(_forecastIssueDate, value))
                    return;
                
                _forecastIssueDate = value;
                RaisePropertyChanged(nameof(ForecastIssueDate));
            }
        }

        /// <summary>
        /// Same ticks-only comparison as ForecastIssueDate; the two issue dates are tracked and
        /// notified separately.
        /// </summary>
        private DateTime _regionPrecisIssueDate;
        public DateTime RegionPrecisIssueDate
        {
            get => _regionPrecisIssueDate;
            set
            {
                if (DateTime.Equals(_regionPrecisIssueDate, value))
                    return;
                
                _regionPrecisIssueDate = value;
                RaisePropertyChanged(nameof(RegionPrecisIssueDate));
            }
        }

        /// <summary>
        /// One of three independent bool flags; each has its own setter and notification, and none
        /// is derived from the others here.
        /// </summary>
        private bool _tempMaxAlternate;
        public bool TempMaxAlternate
        {
            get => _tempMaxAlternate;
            set
            {
                if (_tempMaxAlternate == value)
                    return;
                
                _tempMaxAlternate = value;
                RaisePropertyChanged(nameof(TempMaxAlternate));
            }
        }

        private bool _tempMinAlternate;
        public bool TempMinAlternate
        {
            get => _tempMinAlternate;
            set
            {
                if (_tempMinAlternate == value)
                    return;
                
                _tempMinAlternate = value;
                RaisePropertyChanged(nameof(TempMinAlternate));
            }
        }

        private bool _rainAlternate;
        public bool RainAlternate
        {
            get => _rainAlternate;
            set
            {
                if (_rainAlternate == value)
                    return;
                
                _rainAlternate = value;
                RaisePropertyChanged(nameof(RainAlternate));
            }
        }

        /// <summary>
        /// Uses tabs for indentation, but it follows the same reference-type pattern: the static
        /// Equals returns early on the same instance or on null to null.
        /// </summary>
        private ObservationsModel _observations;
		public ObservationsModel Observations
		{
			get => _observations;
			set
			{
				if (Equals(_observations, value))
					return;

				_observations = value;
				RaisePropertyChanged(nameof(Observations));
			}
		}

        private string _recordedAt;
        public string RecordedAt
        {
            get => _recordedAt;
            set
            {
                if (string.Equals(_recordedAt, value, StringComparison.Ordinal))
                    return;
                
                _recordedAt = value;
                RaisePropertyChanged(nameof(RecordedAt));
            }
        }

        /// <summary>
        /// The double comparison is exact, so 360.0 and 360.0000001 differ and raise; NaN never
        /// equals itself, so assigning NaN raises every time.
        /// </summary>
        private double _screenWidth;
        public double ScreenWidth
        {
            get => _screenWidth;
            set
            {
                if (_screenWidth == value)
                    return;
                
                _screenWidth = value;
                // The two command names are raised before ScreenWidth, so handlers on those names
                // run while the new width is already stored; removing them leaves only the
                // ScreenWidth notification.
                RaisePropertyChanged(nameof(ForecastsScrollingCommand));
                RaisePropertyChanged(nameof(TidesScrollingCommand));
                RaisePropertyChanged(nameof(ScreenWidth));
            }
        }

        /// <summary>
        /// ForecastsModel is compared with the static Equals, so reassigning the same instance is
        /// ignored; a changed model needs a new instance to notify.
        /// </summary>
        private ForecastsModel _forecasts;
        public ForecastsModel Forecasts
        {
            get => _forecasts;
            set
            {
                if (Equals(_forecasts, value))
                    return;

                _forecasts = value;
                RaisePropertyChanged(nameof(Forecasts));
            }
        }

        private bool _rainRadarSection;
        public bool RainRadarSection
        {
            get => _rainRadarSection;
            set
            {
                if (_rainRadarSection == value)
                    return;

                _rainRadarSection = value;
                RaisePropertyChanged(nameof(RainRadarSection));
            }
        }

        /// <summary>
        /// Private, with no property and no notification; this field and _forecastGraphsTempMin
        /// stay at 0 until assigned.
        /// </summary>
        private double _forecastGraphsTempMax;

        private double _forecastGraphsTempMin;

        /// <summary>
        /// Chart entry lists from Microcharts, one per series; being plain private fields,
        /// replacing one raises no notification here.
        /// </summary>
        private List<ChartEntry> _forecastsChartEntries;

        private List<ChartEntry> _actualTemperatureChartEntries;

        private List<ChartEntry> _apparentTemperatureChartEntries;

        private List<ChartEntry> _windChartEntries;

        /// <summary>
        /// Plain double with no notification; it defaults to 0 until assigned.
        /// </summary>
        private double _scrollToForecastNowPosition;

        /// <summary>
        /// Readonly, like the two fields after it, so these widths and the capacity can only be set
        /// in a constructor or initializer and are fixed afterwards.
        /// </summary>
        private readonly int _scrollingForecastWidth;

        private readonly int _scrollingForecastWidthInSeconds;

        private readonly int _scrollingForecastContentCapacity;

        /// <summary>
        /// Must stay consistent with ScrollingForecastPixelsPer10Mins: an hour has six 10-minute
        /// steps, and 6 × 5 = 30, so changing one constant alone breaks that ratio.
        /// </summary>
        private const int ScrollingForecastPixelsPerHour = 30;

        private int _scrollingForecastChartWidthRequest;

        /// <summary>
        /// Five pixels per 10-minute step; with 30 pixels per hour, 90 minutes spans 9 steps × 5 =
        /// 45 pixels, the same as 1.5 hours × 30.
        /// </summary>
        private const int ScrollingForecastPixelsPer10Mins = 5;

        /// <summary>
        /// Equal in value to ScrollingTidesChartOffset but a separate constant, so changing one
        /// leaves the other unchanged.
        /// </summary>
        private const int ScrollingForecastChartOffset = 96;

        /// <summary>
        /// Despite its PascalCase name this is a mutable private field with no property or
        /// notification; it starts at 0.
        /// </summary>
        private double ScrollingForecastLastScrolledPosition;

        /// <summary>
        /// Compared with the static Equals; most IEnumerable implementations do not override it, so
        /// only a different instance raises a notification.
        /// </summary>
        private IEnumerable<ForecastsScroll> _forecastsScrollElements;
        public IEnumerable<ForecastsScroll> ForecastsScrollElements
        {
            get => _forecastsScrollElements;
            set
            {
                if (Equals(_forecastsScrollElements, value))
                    return;

                _forecastsScrollElements = value;
                RaisePropertyChanged(nameof(ForecastsScrollElements));
            }
        }

        /// <summary>
        /// Tide chart entries, kept apart from the forecast series; a private field with no
        /// notification.
        /// </summary>
        private List<ChartEntry> _tidesChartEntries;

        private IEnumerable<TidesScroll> _tidesScrollElements;
        public IEnumerable<TidesScroll> TidesScrollElements
        {
            get => _tidesScrollElements;
            set
            {
                if (Equals(_tidesScrollElements, value))
                    return;

                _tidesScrollElements = value;
                RaisePropertyChanged(nameof(TidesScrollElements));
            }
        }

        /// <summary>
        /// Scrolling forecast readout; date, temperature and time are FormattedString and use the
        /// reference-type comparison, while the fields after them are strings compared ordinally.
        /// </summary>
        private FormattedString _scrollingForecastDate;
        public FormattedString ScrollingForecastDate
        {
            get => _scrollingForecastDate;
            set
            {
                if (Equals(_scrollingForecastDate, value))
                    return;

                _scrollingForecastDate = value;
                RaisePropertyChanged(nameof(ScrollingForecastDate));
            }
        }

        private FormattedString _scrollingForecastTemperature;
        public FormattedString ScrollingForecastTemperature
        {
            get => _scrollingForecastTemperature;
            set
            {
                if (Equals(_scrollingForecastTemperature, value))
                    return;

                _scrollingForecastTemperature = value;
                RaisePropertyChanged(nameof(ScrollingForecastTemperature));
            }
        }

        private FormattedString _scrollingForecastTime;
        public FormattedString ScrollingForecastTime
        {
            get => _scrollingForecastTime;
            set
            {
                if (Equals(_scrollingForecastTime, value))
                    return;

                _scrollingForecastTime = value;
                RaisePropertyChanged(nameof(ScrollingForecastTime));
            }
        }

        private string _scrollingForecastPrecis;
        public string ScrollingForecastPrecis
        {
            get => _scrollingForecastPrecis;
            set
            {
                if (string.Equals(_scrollingForecastPrecis, value, StringComparison.Ordinal))
                    return;

                _scrollingForecastPrecis = value;
                RaisePropertyChanged(nameof(ScrollingForecastPrecis));
            }
        }

        /// <summary>
        /// The backing field is spelled Humidty while the property is spelled Humidity; search for
        /// both spellings when tracing its uses.
        /// </summary>
        private string _scrollingForecastHumidty;
        public string ScrollingForecastHumidity
        {
            get => _scrollingForecastHumidty;
            set
            {
                if (string.Equals(_scrollingForecastHumidty, value, StringComparison.Ordinal))
                    return;

                _scrollingForecastHumidty = value;
                RaisePropertyChanged(nameof(ScrollingForecastHumidity));
            }
        }

        private string _scrollingForecastUv;
        public string ScrollingForecastUv
        {
            get => _scrollingForecastUv;
            set
            {
                if (string.Equals(_scrollingForecastUv, value, StringComparison.Ordinal))
                    return;

                _scrollingForecastUv = value;
                RaisePropertyChanged(nameof(ScrollingForecastUv));
            }
        }

        private string _scrollingForecastWind;
        public string ScrollingForecastWind
        {
            get => _scrollingForecastWind;
            set
            {
                if (string.Equals(_scrollingForecastWind, value, StringComparison.Ordinal))
                    return;

                _scrollingForecastWind = value;
                RaisePropertyChanged(nameof(ScrollingForecastWind));
            }
        }

        private string _scrollingForecastGust;
        public string ScrollingForecastGust
        {
            get => _scrollingForecastGust;
            set
            {
                if (string.Equals(_scrollingForecastGust, value, StringComparison.Ordinal))
                    return;

                _scrollingForecastGust = value;
                RaisePropertyChanged(nameof(ScrollingForecastGust));
            }
        }

        /// <summary>
        /// Backed by _scrollingForecastChartWidthRequest, declared further up with the forecast
        /// scrolling fields rather than next to this property.
        /// </summary>
        public int ScrollingForecastChartWidthRequest
        {
            get => _scrollingForecastChartWidthRequest;
            set
            {
                if (_scrollingForecastChartWidthRequest == value)
                    return;

                _scrollingForecastChartWidthRequest = value;
                RaisePropertyChanged(nameof(ScrollingForecastChartWidthRequest));
            }
        }

        /// <summary>
        /// First of four parallel quarter slots; each index n has its own ImageSource, Date and
        /// Desc properties, and these are set and notified independently, so keep the same n across
        /// all three.
        /// </summary>
        private ImageSource _moonQuarter1ImageSource;
        public ImageSource MoonQuarter1ImageSource
        {
            get => _moonQuarter1ImageSource;
            set
            {
                if (Equals(_moonQuarter1ImageSource, value))
                    return;

                _moonQuarter1ImageSource = value;

                RaisePropertyChanged(nameof(MoonQuarter1ImageSource));
            }
        }

        private ImageSource _moonQuarter2ImageSource;
        public ImageSource MoonQuarter2ImageSource
        {
            get => _moonQuarter2ImageSource;
            set
            {
                if (Equals(_moonQuarter2ImageSource, value))
                    return;

                _moonQuarter2ImageSource = value;

                RaisePropertyChanged(nameof(MoonQuarter2ImageSource));
            }
        }

        private ImageSource _moonQuarter3ImageSource;
        public ImageSource MoonQuarter3ImageSource
        {
            get => _moonQuarter3ImageSource;
            set
            {
                if (Equals(_moonQuarter3ImageSource, value))
                    return;

                _moonQuarter3ImageSource = value;

                RaisePropertyChanged(nameof(MoonQuarter3ImageSource));
            }
        }

        private ImageSource _moonQuarter4ImageSource;
        public ImageSource MoonQuarter4ImageSource
        {
            get => _moonQuarter4ImageSource;
            set
            {
                if (Equals(_moonQuarter4ImageSource, value))
                    return;

                _moonQuarter4ImageSource = value;

                RaisePropertyChanged(nameof(MoonQuarter4ImageSource));
            }
        }

        /// <summary>
        /// Date text for quarter 1, stored as a string and compared ordinally; it is not derived
        /// from the image or description.
        /// </summary>
        private string _moonQuarter1Date;
        public string MoonQuarter1Date
        {
            get => _moonQuarter1Date;
            set
            {
                if (string.Equals(_moonQuarter1Date, value, StringComparison.Ordinal))
                    return;

                _moonQuarter1Date = value;
                RaisePropertyChanged(nameof(MoonQuarter1Date));
            }
        }

        private string _moonQuarter2Date;
        public string MoonQuarter2Date
        {
            get => _moonQuarter2Date;
            set
            {
                if (string.Equals(_moonQuarter2Date, value, StringComparison.Ordinal))
                    return;

                _moonQuarter2Date = value;
                RaisePropertyChanged(nameof(MoonQuarter2Date));
            }
        }

        private string _moonQuarter3Date;
        public string MoonQuarter3Date
        {
            get => _moonQuarter3Date;
            set
            {
                if (string.Equals(_moonQuarter3Date, value, StringComparison.Ordinal))
                    return;

                _moonQuarter3Date = value;
                RaisePropertyChanged(nameof(MoonQuarter3Date));
            }
        }

        private string _moonQuarter4Date;
        public string MoonQuarter4Date
        {
            get => _moonQuarter4Date;
            set
            {
                if (string.Equals(_moonQuarter4Date, value, StringComparison.Ordinal))
                    return;

                _moonQuarter4Date = value;
                RaisePropertyChanged(nameof(MoonQuarter4Date));
            }
        }

        private string _moonQuarter1Desc;
        public string MoonQuarter1Desc
        {
            get => _moonQuarter1Desc;
            set
            {
                if (string.Equals(_moonQuarter1Desc, value, StringComparison.Ordinal))
                    return;

                _moonQuarter1Desc = value;
                RaisePropertyChanged(nameof(MoonQuarter1Desc));
            }
        }

        private string _moonQuarter2Desc;
        public string MoonQuarter2Desc
        {
            get => _moonQuarter2Desc;
            set
            {
                if (string.Equals(_moonQuarter2Desc, value, StringComparison.Ordinal))
                    return;

                _moonQuarter2Desc = value;
                RaisePropertyChanged(nameof(MoonQuarter2Desc));
            }
        }

        private string _moonQuarter3Desc;
        public string MoonQuarter3Desc
        {
            get => _moonQuarter3Desc;
            set
            {
                if (string.Equals(_moonQuarter3Desc, value, StringComparison.Ordinal))
                    return;

                _moonQuarter3Desc = value;
                RaisePropertyChanged(nameof(MoonQuarter3Desc));
            }
        }

        private string _moonQuarter4Desc;
        public string MoonQuarter4Desc
        {
            get => _moonQuarter4Desc;
            set
            {
                if (string.Equals(_moonQuarter4Desc, value, StringComparison.Ordinal))
                    return;

                _moonQuarter4Desc = value;
                RaisePropertyChanged(nameof(MoonQuarter4Desc));
            }
        }

        /// <summary>
        /// Plain visibility flag; setting it does not clear or fill any tide data.
        /// </summary>
        private bool _tidesVisible;
        public bool TidesVisible
        {
            get => _tidesVisible;
            set
            {
                if (_tidesVisible == value)
                    return;
                
                _tidesVisible = value;
                RaisePropertyChanged(nameof(TidesVisible));
            }
        }

        /// <summary>
        /// Tide counterpart of _scrollToForecastNowPosition; a plain double with no notification.
        /// </summary>
        private double _scrollToTidesNowPosition;

        /// <summary>
        /// Readonly like _scrollingForecastWidth, so it is fixed after construction.
        /// </summary>
        private readonly int _scrollingTidesWidth;

        private const int ScrollingTidesChartOffset = 96;

        /// <summary>
        /// Unlike _scrollingForecastContentCapacity this one is not readonly, so it can be
        /// reassigned after construction.
        /// </summary>
        private int _scrollingTidesContentCapacity;

        /// <summary>
        /// Tide readout: date, height and time are FormattedString compared with the static Equals;
        /// the moon text and image follow as a string and an ImageSource.
        /// </summary>
        private FormattedString _scrollingTidesDate;
        public FormattedString ScrollingTidesDate
        {
            get => _scrollingTidesDate;
            set
            {
                if (Equals(_scrollingTidesDate, value))
                    return;

                _scrollingTidesDate = value;
                RaisePropertyChanged(nameof(ScrollingTidesDate));
            }
        }

        private FormattedString _scrollingTidesHeight;
        public FormattedString ScrollingTidesHeight
        {
            get => _scrollingTidesHeight;
            set
            {
                if (Equals(_scrollingTidesHeight, value))
                    return;

                _scrollingTidesHeight = value;
                RaisePropertyChanged(nameof(ScrollingTidesHeight));
            }
        }

        private FormattedString _scrollingTidesTime;
        public FormattedString ScrollingTidesTime
        {
            get => _scrollingTidesTime;
            set
            {
                if (Equals(_scrollingTidesTime, value))
                    return;

                _scrollingTidesTime = value;
                RaisePropertyChanged(nameof(ScrollingTidesTime));
            }
        }

        private string _scrollingTidesMoon;
        public string ScrollingTidesMoon
        {
            get => _scrollingTidesMoon;
            set
            {
                if (string.Equals(_scrollingTidesMoon, value, StringComparison.Ordinal))
                    return;

                _scrollingTidesMoon = value;
                RaisePropertyChanged(nameof(ScrollingTidesMoon));
            }
        }

        private ImageSource _scrollingTidesMoonImageSource;
        public ImageSource ScrollingTidesMoonImageSource
        {
            get => _scrollingTidesMoonImageSource;
            set
            {
                if (Equals(_scrollingTidesMoonImageSource, value))
                    return;

                _scrollingTidesMoonImageSource = value;
                RaisePropertyChanged(nameof(ScrollingTidesMoonImageSource));
            }
        }

        /// <summary>
        /// Has the same shape as ScrollingForecastChartWidthRequest but is a separate value, so the
        /// tide and forecast chart widths do not follow each other.
        /// </summary>
        private int _scrollingTidesChartWidthRequest;
        public int ScrollingTidesChartWidthRequest
        {
            get => _scrollingTidesChartWidthRequest;
            set
            {
                if (_scrollingTidesChartWidthRequest == value)
                    return;

                _scrollingTidesChartWidthRequest = value;
                RaisePropertyChanged(nameof(ScrollingTidesChartWidthRequest));
            }
        }


        /// <summary>
        /// Day counts held as constants, 7 and 1; being const, their values are fixed at compile
        /// time wherever they are used.
        /// </summary>
        private const int iOSDays = 7;

        private const int AndroidDays = 1;

        /// <summary>
        /// Keyed by int; Dictionary does not override Equals, so adding entries to the current
        /// dictionary and assigning it back raises nothing, and a new dictionary is needed to
        /// notify.
        /// </summary>
        private Dictionary<int, ScrollingForecastContent> _forecastsDictionary;
        public Dictionary<int, ScrollingForecastContent> ForecastsDictionary
        {
            get => _forecastsDictionary;
            set
            {
                if (Equals(_forecastsDictionary, value))
                    return;

                _forecastsDictionary = value;
                // Raises the forecast command's name before its own, in the same order as the
                // ScreenWidth setter.
                RaisePropertyChanged(nameof(ForecastsScrollingCommand));
                RaisePropertyChanged(nameof(ForecastsDictionary));
            }
        }

        /// <summary>
        /// Same shape as ForecastsDictionary, with reference comparison; only a new dictionary
        /// instance raises anything.
        /// </summary>
        private Dictionary<int, ScrollingTidesContent> _tidesDictionary;
        public Dictionary<int, ScrollingTidesContent> TidesDictionary
        {
            get => _tidesDictionary;
            set
            {
                if (Equals(_tidesDictionary, value))
                    return;

                _tidesDictionary = value;
                // Announces the tide scrolling command first, then TidesDictionary itself.
                RaisePropertyChanged(nameof(TidesScrollingCommand));
                RaisePropertyChanged(nameof(TidesDictionary));
            }
        }
	}
}
