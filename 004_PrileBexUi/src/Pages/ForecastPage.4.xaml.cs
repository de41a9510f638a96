using System;
using System.Threading.Tasks;
using PrileBex.Core;
using PrileBex.Ui.Models;
using Microcharts;
using Microcharts.Forms;
using SkiaSharp;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace PrileBex.Ui.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForecastPage : BasePage
    {
        protected override void OnAppearing()
        {
            // Content starts hidden so the charts are built before AnimateContentAppearance fades
            // it in.
            Content.Opacity = 0;

            AddCharts();

            // The task is discarded so OnAppearing returns without waiting for the animations.
            _ = AnimateContentAppearance();
        }

        private void AddCharts()
        {
            if (ViewModel.HasPrecisForecast)
            {
                PrecisChart.IsVisible = true;
                // Both values must be non-null here, because casting a null double? to float
                // throws InvalidOperationException.
                PrecisChart.Chart = GetPrecisChart(ViewModel.PrecisMin, ViewModel.PrecisMax);
            }

            if (ViewModel.HasMainForecasts)
            {
                Chart.Chart = GetMainForecastChart(ViewModel.Forecasts.TemperaturesMin, ViewModel.Forecasts.TemperaturesMax);
            }

            if (ViewModel.HasSevenDayForecasts)
                SevenDayForecastsChart.Chart = GetFutureForecastChart(ViewModel.SevenDayForecasts);
        }

        private async void ChartTransition()
        {

            await System.Threading.Tasks.Task.Delay(100);

            // We can animate now
            Chart.IsAnimated = ViewModel.IsMainForecastToday;
            Chart.Chart = ViewModel.IsMainForecastToday
                ? GetMainForecastChart(ViewModel.Forecasts.TemperaturesMin, ViewModel.Forecasts.TemperaturesMax)
                : GetExtendedForecastChart(ViewModel.ExtendedForecast.Forecasts);
            // Animation is switched off again right after assigning, so later chart assignments
            // appear without animation.
            Chart.IsAnimated = false;
        }

        private Chart GetMainForecastChart(double[] temperaturesMin, double[] temperaturesMax)
        {
            // The animation check compares against the previous minimums, so it must run before
            // GetEntries overwrites _previousTemperatureMin. For example, a previous first value
            // of 12 and a new one of 14 animates, while 12 and 12 does not.
            var animated = temperaturesMin != null && temperaturesMin.Length > 0 &&
                           _previousTemperatureMin != null && _previousTemperatureMin.Length > 0 &&
                           temperaturesMin[0] != _previousTemperatureMin[0];

            // Animation is enabled only when the first minimum changed and the forecast is for
            // today. The first call never animates because there is no previous array yet.
            if (animated && ViewModel.ForecastDays.TodayTomorrowOrDay == TodayTomorrowOrDay.Today)
            {
                Chart.IsAnimated = true;
                Chart.BackgroundColor = Color.Transparent;
            }
            else
            {
                Chart.IsAnimated = false;
                Chart.BackgroundColor = Color.Transparent;
            }

            return new LineChart
            {
                BackgroundColor = SKColors.Transparent,
                LabelOrientation = Orientation.Horizontal,
                Margin = 5,
                LineAreaAlpha = 15,
                LabelTextSize = 15,
                LineMode = LineMode.Straight,
                Entries = GetEntries(temperaturesMin, temperaturesMax)
            };
        }

        private ChartEntry[] GetEntries(double[] temperaturesMin, double[] temperaturesMax)
        {
            // A null array on either side gives an empty chart, and the previous minimums are left
            // unchanged.
            if (temperaturesMin == null || temperaturesMax == null) return new ChartEntry[0];

            var entries = new ChartEntry[2];

            var morningColor = new SKColor(255, 140, 110);
            var eveningColor = new SKColor(50, 200, 200);

            // For Today, temperaturesMin needs at least 2 values and temperaturesMax at least 3.
            // For Day, both need at least 2.
            switch (ViewModel.ForecastDays.TodayTomorrowOrDay)
            {
                case TodayTomorrowOrDay.Today:
                
                    entries[0] = new ChartEntry((float)temperaturesMin[1])
                {
                    Color = DeviceHelpers.IsDarkTheme()? morningColor : eveningColor,
                    ValueLabel = $"{temperaturesMin[1]}°"
                };

                    entries[1] = new ChartEntry((float)temperaturesMax[2])
                {
                    Color = DeviceHelpers.IsDarkTheme()? eveningColor : morningColor,
                    ValueLabel = $"{temperaturesMax[2]}°"
                };
                    
                    break;
                
                case TodayTomorrowOrDay.Day:
                    entries[0] = new ChartEntry((float) temperaturesMin[1])
                    {
                        Color = DeviceHelpers.IsDarkTheme()? morningColor : eveningColor,
                        ValueLabel = $"{temperaturesMin[1]}°"
                    };

                    entries[1] = new ChartEntry((float) temperaturesMax[1])
                    {
                        Color = DeviceHelpers.IsDarkTheme()? eveningColor : morningColor,
                        ValueLabel = $"{temperaturesMax[1]}°"
                    };

                    break;
            }

            

            // This is recorded after the entries are built, so the next GetMainForecastChart call
            // compares against this data.
            _previousTemperatureMin = temperaturesMin;
            return entries;
        }

        private Chart GetPrecisChart(double? precisMin, double? precisMax)
        {
            return new LineChart
            {
                BackgroundColor = SKColors.Transparent,
                LabelOrientation = Orientation.Horizontal,
                Margin = 5,
                LineAreaAlpha = 15,
                LineMode = LineMode.Straight,
                LabelTextSize = 15,
                Entries = new[]
                {
                    new ChartEntry((float) precisMin) 
                    {
                        Color = new SKColor(50, 200, 200),
                        ValueLabel = $"{precisMin:#.#}°"
                    },
                    new ChartEntry((float) precisMax) 
                    {
                        Color = new SKColor(255, 140, 110),
                        ValueLabel = $"{precisMax:#.#}°"
                    },
                }
            };
        }
        
        private Chart GetExtendedForecastChart(ExtendedForecast[] extendedForecast)
        {
            // The flag is cleared before building the chart that replaces the main forecast.
            SevenDayForecastChart = false;

            return GetFutureForecastChart(extendedForecast);
        }

        private Chart GetFutureForecastChart(ExtendedForecast[] extendedForecasts
        )
        {
            return GetChart(extendedForecasts);
        }

        private async Task AnimateContentAppearance()
        {
            // The moon image scale and the content fade run together, and the rings change only
            // after both finish.
            await Task.WhenAll(
                MoonPhaseImage.ScaleTo(1, 400, Easing.CubicInOut),
                Content.FadeTo(1, 100)
            );

            switch (ViewModel.ForecastDays.TodayTomorrowOrDay)
            {
                case TodayTomorrowOrDay.Today:
                    // The ring fades are not awaited, so both run at the same time over 1000 ms.
                    sunRings.FadeTo(0, 1000, Easing.Linear);
                    moonRings.FadeTo(1, 1000, Easing.Linear);
                    break;

                case TodayTomorrowOrDay.Day:
                    sunRings.FadeTo(1, 1000, Easing.Linear);
                    moonRings.FadeTo(0, 1000, Easing.Linear);
                    break;
            }


            await System.Threading.Tasks.Task.Yield();
        }
    }
}
