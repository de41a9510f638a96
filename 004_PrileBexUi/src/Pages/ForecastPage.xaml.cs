using AsyncAwaitBestPractices;
using PrileBex.Core;
using PrileBex.Core.Commands;
using PrileBex.Core.Infrastructure.Messages;
using PrileBex.Core.Models;
using PrileBex.Core.Services;
using PrileBex.Ui.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrileBex.Ui.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForecastPage : BasePage
    {
        readonly IMessenger _messenger;
        readonly IAppInsights _appInsights;
        ForecastViewModel _pageModel;
        bool _scrollEventsActive = true;

        public ForecastPage(
            IFeedbackGenerator feedbackGenerator,
            IMessenger messenger,
            IAppInsights appInsights)
        {
            _messenger = messenger;
            _appInsights = appInsights;

            InitializeComponent();

            // The subscription is made in the constructor but removed in OnDisappearing, so scroll
            // requests that arrive after the page has disappeared are not handled.
            _messenger.Subscribe<ScrollToForecastDayCommand>(this, command =>
            {
                BaseForecast forecast = null;

                // ForecastDay is zero-based; values outside 0 to 6 leave forecast null and the
                // request is ignored.
                switch(command.ForecastDay)
                {
                    case 0:
                        forecast = _pageModel.Day1Forecast;
                        break;
                    case 1:
                        forecast = _pageModel.Day2Forecast;
                        break;
                    case 2:
                        forecast = _pageModel.Day3Forecast;
                        break;
                    case 3:
                        forecast = _pageModel.Day4Forecast;
                        break;
                    case 4:
                        forecast = _pageModel.Day5Forecast;
                        break;
                    case 5:
                        forecast = _pageModel.Day6Forecast;
                        break;
                    case 6:
                        forecast = _pageModel.Day7Forecast;
                        break;
                }

                if(forecast != null)
                {
                    ForecastsScroll.Focus();

                    // The scroll happens only when GenerateFeedback returns true.
                    if(feedbackGenerator.GenerateFeedback())
                    {
                        // The horizontal offset is kept and the page scrolls vertically to the
                        // forecast view's Y position without animation; a failure is sent to
                        // telemetry rather than thrown.
                        ForecastsScroll.ScrollToAsync(ForecastsScroll.ScrollX, forecast.Y, false)
                                       .SafeFireAndForget(onException: ex =>
                                               appInsights.Error(nameof(ForecastPage),
                                                   $"Scrolling to {nameof(ScrollToForecastDayCommand)}", ex));
                    }
                }
            });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The view model is read here, after the binding context is set, so the handlers above
            // depend on the page having appeared first.
            _pageModel = BindingContext as ForecastViewModel;
        }

        void Handle_Scrolled(object sender, Xamarin.Forms.ScrolledEventArgs e)
        {
            // Overscroll past the top gives a negative ScrollY; beyond 150 units the pull counts
            // as a close gesture. The flag keeps the repeated Scrolled events of one pull from
            // running the close command more than once.
            if(e.ScrollY < -150 && _scrollEventsActive)
            {
                // Cleared before the command starts and never set back, so each page instance
                // closes at most once.
                _scrollEventsActive = false;

                _pageModel.CloseModalTappedCommand.ExecuteAsync()
                          .SafeFireAndForget(onException: ex =>
                                  _appInsights.Error(nameof(ForecastPage),
                                      $"Calling {nameof(ForecastViewModel.CloseModalTappedCommand)} in {nameof(Handle_Scrolled)}", ex));
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            _messenger.Unsubscribe<ScrollToForecastDayCommand>(this);
        }
    }
}
