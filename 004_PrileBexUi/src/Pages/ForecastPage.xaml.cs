/*
 * Code-behind for a forecast page that scrolls to a requested day and closes its modal when pulled
 * down far enough. The constructor subscribes to ScrollToForecastDayCommand messages. Each message
 * waits 750 ms, then on the main thread scrolls to that day's start element and, except for Day1,
 * fires a medium haptic 250 ms later. OnAppearing caches the view model used by the scroll
 * handler, and OnDisappearing drops the message subscription.
 */
using System;
using AsyncAwaitBestPractices;
using PrileBex.Core;
using PrileBex.Core.Commands;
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
        /// <summary>
        /// Latch that lets the close command run at most once per page instance; nothing here sets
        /// it back to true.
        /// </summary>
        bool _scrollEventsActive = true;

        public ForecastPage(
            IFeedbackGenerator feedbackGenerator,
            IMessenger messenger,
            IAppInsights appInsights)
        {
            _messenger = messenger;
            _appInsights = appInsights;

            InitializeComponent();

            RegisterBindings();

            _messenger.Subscribe<ScrollToForecastDayCommand>(this, (sender, command) =>
            {
                // The 750 ms delay comes before the scroll; returning false at the end of this
                // callback makes the timer fire once.
                Device.StartTimer(TimeSpan.FromMilliseconds(750), () =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        switch (command.Day)
                        {
                            case Days.Day1:
                                // Day1 neither scrolls nor triggers the haptic below.
                                break;
                            case Days.Day2:
                                ForecastsScroll.ScrollToAsync(Day2Start, ScrollToPosition.Start, true);
                                break;
                            case Days.Day3:
                                ForecastsScroll.ScrollToAsync(Day3Start, ScrollToPosition.Start, true);
                                break;
                            case Days.Day4:
                                ForecastsScroll.ScrollToAsync(Day4Start, ScrollToPosition.Start, true);
                                break;
                            case Days.Day5:
                                ForecastsScroll.ScrollToAsync(Day5Start, ScrollToPosition.Start, true);
                                break;
                            case Days.Day6:
                                ForecastsScroll.ScrollToAsync(Day6Start, ScrollToPosition.Start, true);
                                break;
                            case Days.Day7:
                                ForecastsScroll.ScrollToAsync(Day7Start, ScrollToPosition.Start, true);
                                break;
                        }

                        if (command.Day != Days.Day1)
                        {
                            // The haptic runs 250 ms after the animated scroll starts, and
                            // returning false keeps it to a single pulse.
                            Device.StartTimer(TimeSpan.FromMilliseconds(250), () =>
                            {
                                feedbackGenerator.MediumImpact();

                                return false;
                            });
                        }
                    });

                    return false;
                });
            });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Cached once here so Handle_Scrolled can run the close command without recasting
            // BindingContext on every scroll event.
            _pageModel = BindingContext as ForecastViewModel;
        }

        void Handle_Scrolled(object sender, Xamarin.Forms.ScrolledEventArgs e)
        {
            // Only a pull beyond 150 units above the top counts: a ScrollY of -160 closes the
            // page, while -100 does not.
            if(e.ScrollY < -150 && _scrollEventsActive)
            {
                // Cleared before the command starts, so later scroll events from the same pull
                // skip this block.
                _scrollEventsActive = false;

                // Runs without awaiting; any exception is logged under this page's name, together
                // with the command and handler names.
                _pageModel.CloseModalTappedCommand.ExecuteAsync()
                          .SafeFireAndForget(onException: ex =>
                                  _appInsights.Error(nameof(ForecastPage),
                                      $"Calling {nameof(ForecastViewModel.CloseModalTappedCommand)} in {nameof(Handle_Scrolled)}", ex));
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The subscription is made only in the constructor, so once this runs the page ignores
            // scroll messages, even if it appears again.
            _messenger.Unsubscribe<ScrollToForecastDayCommand>(this);
        }
    }
}
