/*
 * Shows one guide topic by turning the title it receives at navigation into at most one true flag
 * among five bindable booleans. Init casts the init data to a string, stores it as Title and
 * switches on it to pick the flag. Each property setter raises a change notification only when the
 * value really changes. Each time the view appears, a navigation bar appearance command goes out
 * through the messenger.
 */
using PrileBex.Core;
using PrileBex.Core.Commands;
using PrileBex.Core.Services;
using PrileBex.Ui.Models;

namespace PrileBex.Ui.ViewModels
{
    public class GuideContentViewModel : BasePageModel
    {
        private readonly IMessenger _messenger;
        /// <summary>
        /// Starts as a fresh instance, so Observations is not null before anything assigns it; the
        /// guard uses object.Equals, so assigning the same instance raises nothing.
        /// </summary>
        private ObservationsModel _observationsModel = new ObservationsModel();
        public ObservationsModel Observations
        {
            get => _observationsModel;
            set
            {
                if (Equals(_observationsModel, value))
                    return;

                _observationsModel = value;
                RaisePropertyChanged(nameof(Observations));
            }
        }

        /// <summary>
        /// This flag and the four after it share one pattern: the equality guard skips
        /// RaisePropertyChanged when the value is unchanged, so bound views are not refreshed for
        /// nothing.
        /// </summary>
        private bool _topObservationalArea;
        public bool TopObservationalArea
        {
            get => _topObservationalArea;
            set
            {
                if (_topObservationalArea == value)
                    return;

                _topObservationalArea = value;
                RaisePropertyChanged(nameof(TopObservationalArea));
            }
        }

        private bool _forecast;
        public bool Forecast
        {
            get => _forecast;
            set
            {
                if (_forecast == value)
                    return;

                _forecast = value;
                RaisePropertyChanged(nameof(Forecast));
            }
        }

        private bool _scrollingForecast;
        public bool ScrollingForecast
        {
            get => _scrollingForecast;
            set
            {
                if (_scrollingForecast == value)
                    return;

                _scrollingForecast = value;
                RaisePropertyChanged(nameof(ScrollingForecast));
            }
        }

        private bool _locations;
        public bool Locations
        {
            get => _locations;
            set
            {
                if (_locations == value)
                    return;

                _locations = value;
                RaisePropertyChanged(nameof(Locations));
            }
        }

        private bool _swipingBetweenLocations;
        public bool SwipingBetweenLocations
        {
            get => _swipingBetweenLocations;
            set
            {
                if (_swipingBetweenLocations == value)
                    return;

                _swipingBetweenLocations = value;
                RaisePropertyChanged(nameof(SwipingBetweenLocations));
            }
        }

        /// <summary>
        /// The messenger is kept for ViewIsAppearing, and appInsights goes only to the base class.
        /// </summary>
        public GuideContentViewModel(IMessenger messenger, IAppInsights appInsights) : base(appInsights)
        {
            _messenger = messenger;
        }

        protected override void ViewIsAppearing(object sender, System.EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            // This is sent on each call, after the base handling, so the bar is set again whenever
            // the page appears and not only the first time.
            _messenger.Send(new SetUiNavigationBarAppearanceCommand("#ffffff"));
        }

        public override void Init(object initData)
        {
            base.Init(initData);

            // A non-string initData makes this cast throw InvalidCastException, while a null
            // initData casts to a null Title that matches no case below.
            Title = (string)initData;

            // Matching is exact and case sensitive against the titles GuideViewModel builds; for
            // example "Scrolling Forecast" sets only ScrollingForecast and not Forecast, and an
            // unknown title leaves all five flags false.
            switch (Title)
            {
                case "Top Observational Area":
                    TopObservationalArea = true;
                    break;
                case "Forecast":
                    Forecast = true;
                    break;
                case "Scrolling Forecast":
                    ScrollingForecast = true;
                    break;
                case "Locations":
                    Locations = true;
                    break;
                case "Swiping Between Locations":
                    SwipingBetweenLocations = true;
                    break;
            }            
        }
    }
}
