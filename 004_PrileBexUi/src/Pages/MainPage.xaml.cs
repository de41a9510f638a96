/*
 * Builds the main page's code-made sections, gives the forecast and tides strips template
 * selectors that draw each item by its kind, and subscribes to messenger commands that scroll
 * those strips to now. The view model is read from BindingContext only in OnAppearing, so scroll
 * events before the first appearance are ignored. Horizontal scroll offsets go to the view model's
 * commands, and on iOS the main scroll view is locked while a swipe runs.
 */
using PrileBex.Core;
using PrileBex.Core.Commands;
using PrileBex.Ui.Controls.Templates;
using PrileBex.Ui.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrileBex.Ui.Pages
{
    public partial class MainPage : BasePage
    {
        #region Fields

        private MainViewModel _pageModel;

        #endregion

        #region Constructors

        public MainPage(IMessenger messenger)
        {
            InitializeComponent();

            // The page's sections that are built in code: the observation tiles, the seven day rows
            // and the details of the scrolling forecast. A tap on the minimum tile switches its text.
            AddObservationTiles(ObservationTiles);
            // The binding has no explicit source, so the command is looked up on the binding
            // context the recognizer gets from the tile.
            var tempMinTap = new TapGestureRecognizer();
            tempMinTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(MainViewModel.TempMinAlternateTappedCommand));
            // Index 0 requires AddObservationTiles to have added at least one child first; an
            // empty collection would throw here.
            ObservationTiles.Children[0].GestureRecognizers.Add(tempMinTap);
            for (var day = 1; day <= 7; day++)
            {
                // Days are numbered from 1, so the rows are built for days 1 to 7.
                DayRows.Children.Add(BuildDayForecastRow(day));
            }
            // Added after the loop, so the label sits below all seven day rows.
            DayRows.Children.Add(BuildLastUpdatedLabel());
            // Inserting at index 0 puts the built details ahead of any children the layout already
            // has.
            ScrollingForecastDetails.Children.Insert(0, BuildScrollingForecastDetails());

            // Each item of the two strips is drawn by the template of its kind.
            BindableLayout.SetItemTemplateSelector(ChartAbsoluteLayout, new ScrollingForecastTemplateSelector
            {
                MainChartTemplate = new DataTemplate(LoadForecastsScrollTemplate),
                ActualTemperatureChartTemplate = CreateObservedTemperatureChartTemplate(),
                ApparentTemperatureChartTemplate = new DataTemplate(CreateApparentTemperatureChart),
                WindChartTemplate = (DataTemplate)Resources["ForecastsScrollWindTemplate"],
                RainTemplate = (DataTemplate)Resources["ForecastsScrollRainTemplate"],
                PrecisTemplate = CreateForecastsScrollPrecisIconTemplate(),
                SunriseSunsetTemplate = CreateForecastsScrollTintedIconTemplate(),
                TimeTemplate = CreateForecastsScrollTimeTemplate()
            });
            BindableLayout.SetItemTemplateSelector(TidesAbsoluteLayout, new ScrollingTidesTemplateSelector
            {
                MainChartTemplate = CreateTidesScrollTemplate(),
                TimeTemplate = CreateForecastsScrollTimeTemplate()
            });

            // The page itself is the subscriber; the lambda passes the sender and command on
            // unchanged.
            messenger.Subscribe<ScrollToForecastNowCommand>(this, (s, c) =>
            {
                OnScrollToForecastNow(s, c);
            });

            messenger.Subscribe<ScrollToTidesNowCommand>(this, (s, c) =>
            {
                OnScrollToTidesNow(s, c);
            });
        }

        #endregion

        #region Overriden Methods

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The `as` cast leaves the field null when the binding context is not a MainViewModel,
            // and the scroll handlers then do nothing.
            _pageModel = BindingContext as MainViewModel;
        }

        #endregion

        #region Methods

        private void ForecastScroll_OnScrolled(object sender, ScrolledEventArgs e)
        {
            // Only the horizontal offset is passed, since the strip scrolls sideways.
            _pageModel?.ForecastsScrollingCommand.Execute(e.ScrollX);
        }

        private void TidesScroll_OnScrolled(object sender, ScrolledEventArgs e)
        {
            _pageModel?.TidesScrollingCommand.Execute(e.ScrollX);
        }

        private void SwipeView_SwipeStarted(object sender, SwipeStartedEventArgs e)
        {
            // On other platforms the main scroll view stays enabled during swipes.
            if (Device.RuntimePlatform == Device.iOS)
                MainScrollView.IsEnabled = false;
        }

        private void SwipeView_SwipeEnded(object sender, SwipeEndedEventArgs e)
        {
            // Turns back on what SwipeView_SwipeStarted turned off.
            if (Device.RuntimePlatform == Device.iOS)
                MainScrollView.IsEnabled = true;
        }

        #endregion
    }
}
