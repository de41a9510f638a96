using PrileBex.Core.Commands;
using PrileBex.Core.Services;
using PrileBex.Ui.Services;
using System;
using Xamarin.Forms;

namespace PrileBex.Ui.Pages
{
    public partial class ForecastPage : BasePage
    {
        /// <summary>
        /// Builds the page, wires the scroll-position handler and the jump-to-day subscription,
        /// then starts the forecast load without awaiting it.
        /// </summary>
        public ForecastPage(IMainServicesPlatform platform, IMediaService mediaService, IFeedbackGenerator feedbackGenerator) : base(platform, mediaService)
        {
            this.feedbackGenerator = feedbackGenerator;


            InitializeComponent();


            ForecastsScroll.PropertyChanged += OnForecastsScrollPropertyChanged;

            MessageService.Subscribe(this, (object sender, ScrollToForecastDayCommand command) =>
            {
                // The 750 ms delay comes before scrolling; returning false makes this a one-shot
                // timer.
                Device.StartTimer(TimeSpan.FromMilliseconds(750), () =>
                {
                    // Timer callbacks are not guaranteed to run on the UI thread, so the scroll is
                    // marshalled back to it.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        switch (command.Day)
                        {
                            // Day1 is already at the top, so no scroll and no haptic tap.
                            case Days.Day1:
                                break;
                            case Days.Day2:
                                // The scroll task is not awaited, so the haptic timer below starts
                                // at once rather than after the scroll finishes.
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
                            // The tap fires 250 ms after the scroll starts, about 1000 ms after
                            // the message arrives.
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

            // Discarding the task keeps the constructor synchronous.
            _ = ViewModel.LoadForecastAsync(platform.MainService.SelectedLocation);
        }
    }
}
