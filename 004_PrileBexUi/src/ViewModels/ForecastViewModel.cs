/*
 * Turns one location's week of forecast data into bindable values for a week forecast page. These
 * are a chart entry per day, text and image slots for up to seven days in Forecasts, and captions
 * for the issue times. Data arrives two ways: Init receives it when the page opens, and a
 * messenger subscription set up in the constructor delivers later UpdateForecastPageCommand
 * updates. Both paths go through BindForecast, which runs under a static lock and calls
 * GetMoonRiseSet for each day to order the moon rise and set times. The close command tracks the
 * event, gives haptic feedback and pops the modal page.
 */
using AsyncAwaitBestPractices;
using AsyncAwaitBestPractices.MVVM;
using PrileBex.Core;
using PrileBex.Core.Commands;
using PrileBex.Core.Services;
using PrileBex.Images;
using PrileBex.Ui.Commands;
using PrileBex.Ui.Models;
using Microcharts;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PrileBex.Ui.ViewModels
{
    public class ForecastViewModel : BasePageModel
    {
        private readonly IFeedbackGenerator _feedbackGenerator;
        private readonly IMessenger _messenger;
        private readonly IAppInsights _appInsights;
        /// <summary>
        /// Static, so every ForecastViewModel instance shares this one lock and binds from any of
        /// them run one at a time. BindForecast writes Location, WeekForecast, the chart values and
        /// Forecasts inside it, so two binds cannot interleave their writes; code that only reads
        /// these properties does not take the lock.
        /// </summary>
        private static readonly object UpdateForecastLock = new object();

        public string Location { get; set; }
        /// <summary>
        /// Replaced with a new list at the end of each bind instead of being changed in place, so a
        /// reader sees either the old list or the complete new one.
        /// </summary>
        public List<ChartEntry> ForecastChartEntries { get; set; }
        /// <summary>
        /// Chart scale bounds are copied from the incoming data, not computed from the chart
        /// entries, so they can differ from the plotted Max values.
        /// </summary>
        public double ForecastChartMaxValue { get; set; }
        public double ForecastChartMinValue { get; set; }
        /// <summary>
        /// Holds the incoming list itself. GetMoonRiseSet reads it by index, so it must be assigned
        /// before the per-day loop runs.
        /// </summary>
        public List<WeekForecast> WeekForecast { get; set; }
        public string ForecastIssueDateText { get; set; }
        public string RegionIssueDateText { get; set; }

        /// <summary>
        /// The same instance is reused across binds and only the slots for indexes present in the
        /// new list are written. If a later list has fewer days than an earlier one, the higher Day
        /// slots keep the older values.
        /// </summary>
        public ForecastsModel Forecasts { get; set; } = new ForecastsModel();
        /// <summary>
        /// Fixed icons, looked up once per view model by name through UiHelpers.GetWiImage and not
        /// changed by binding.
        /// </summary>
        public ImageSource RainForecastImageSource { get; set; } = UiHelpers.GetWiImage("rain-forecast");
        public ImageSource WindyImageSource { get; set; } = UiHelpers.GetWiImage("windy");
        public ImageSource SunriseImageSource { get; set; } = UiHelpers.GetWiImage("sunrise");
        public ImageSource SunsetImageSource { get; set; } = UiHelpers.GetWiImage("sunset");
        public ImageSource UvImageSource { get; set; } = UiHelpers.GetWiImage("uv");

        public IAsyncCommand CloseModalTappedCommand { get; }

        public ForecastViewModel(IFeedbackGenerator feedbackGenerator, IMessenger messenger, IAppInsights appInsights) : base(appInsights)
        {
            _feedbackGenerator = feedbackGenerator;
            _messenger = messenger;
            _appInsights = appInsights;

            // Exceptions thrown by ExecuteCloseModalTappedAsync go to LogException, tagged with
            // the class and command names, instead of surfacing from the command.
            CloseModalTappedCommand = new AsyncCommand(ExecuteCloseModalTappedAsync, onException: ex => LogException(nameof(ForecastViewModel), nameof(CloseModalTappedCommand), ex));

            // Title doubles as the tracking name that Init sends to _appInsights.
            Title = "Week Forecast";

            // Registers this instance as the subscriber. Each UpdateForecastPageCommand rebinds
            // the page with its Data, taking the same lock as the bind in Init.
            _messenger.Subscribe<UpdateForecastPageCommand>(this, (sender, command) => BindForecast(command.Data));
        }

        public override void Init(object initData)
        {
            // The pattern match rejects null and any other type, and those cases go to the else
            // branch that closes the page.
            if (initData is ForecastWithRegionData data)
            {
                _appInsights.Track(Title);

                // Sends the navigation bar colour as a hex string, before the data is bound.
                _messenger.Send(new SetUiNavigationBarAppearanceCommand("#000000"));

                // Binding comes before the scroll message, so the day data is already set when the
                // request to scroll to that day goes out.
                BindForecast(data);

                _messenger.Send(new ScrollToForecastDayCommand(data.ScrollToForecastDay));
            }
            else
            {
                // Pops the page without awaiting, because Init is synchronous. The positional
                // arguments match the modal: true, animate: true used when closing, and
                // SafeFireAndForget passes any exception to the handler that logs it.
                CoreMethods.PopPageModel(true, true).SafeFireAndForget(onException: ex => LogException(nameof(ForecastViewModel), "Calling PopPageModal in Init", ex));
            }
        }

        /// <summary>
        /// Copies the scalar values, then loops once over the days. Each day gets a chart entry,
        /// and days 0 to 6 also fill their Day1 to Day7 slots in Forecasts. The chart list is
        /// published last. Callers include Init and the messenger subscription.
        /// </summary>
        private void BindForecast(ForecastWithRegionData data)
        {
            lock (UpdateForecastLock)
            {
                Location = data.Location;
                ForecastChartMaxValue = data.MaxForecastValue;
                ForecastChartMinValue = data.MinForecastValue;
                WeekForecast = data.WeekForecast;
                // If the issue date is a DateTime, 14:05 gives "Forecast issued at around 2:05
                // PM". The format runs under the current culture, so the AM/PM designator follows
                // the device culture.
                ForecastIssueDateText = $"Forecast issued at around {data.ForecastIssueDate.ToString("h:mm tt")}";
                RegionIssueDateText = $"Region forecast precis issued at around {data.RegionPrecisIssueDate.ToString("h:mm tt")}";

                // Built in a local list and assigned only after the loop, so ForecastChartEntries
                // never holds a partly filled list.
                var entries = new List<ChartEntry>();

                // Loops over every day in the list, so a list longer than seven still adds chart
                // entries for the extra days. An empty list leaves Forecasts unchanged and sets an
                // empty chart.
                for (var i = 0; i < WeekForecast.Count; i++)
                {
                    // Builds the region line as two styled spans, the precis text followed by " -
                    // RegionName". Each style is fetched from the application resources by key and
                    // cast to Style, so both keys must hold Style resources.
                    var formattedString = new FormattedString();
                    formattedString.Spans.Add(new Span { Text = WeekForecast[i].RegionPrecis, Style = (Style)Application.Current.Resources["StyleForecastRegionPrecis"] });
                    formattedString.Spans.Add(new Span { Text = $" - {WeekForecast[i].RegionName}", Style = (Style)Application.Current.Resources["StyleForecastRegionName"] });

                    // The chart plots each day's Max. The colour comes from Max cast to int, which
                    // truncates, so a fractional Max of 27.8 picks the colour for 27.
                    entries.Add(new ChartEntry(WeekForecast[i].Max)
                    {
                        Color = UiHelpers.GetTempColor((int)WeekForecast[i].Max)
                    });

                    // Maps list index i to the Day{i+1} properties. All seven cases copy the same
                    // fields, so a field added to or removed from one case has to be changed in
                    // every case.
                    switch (i)
                    {
                        case 0:
                            Forecasts.Day1Forecast = WeekForecast[i].Forecast;
                            Forecasts.Day1RegionPrecisForecast = formattedString;
                            // isNight is fixed to false, so each day uses the daytime form of its
                            // precis image.
                            Forecasts.Day1ImageSource = ImageResourceHelper.GetPrecisCodeForecastImage(WeekForecast[i].PrecisCode, isNight: false);
                            // Min and Max are turned into text with their default ToString, with
                            // no unit or rounding added here.
                            Forecasts.Day1Min = WeekForecast[i].Min.ToString();
                            Forecasts.Day1Max = WeekForecast[i].Max.ToString();
                            Forecasts.Day1RainTopText = WeekForecast[i].RainfallProbability;
                            Forecasts.Day1RainBottomText = WeekForecast[i].RainfallRange;
                            Forecasts.Day1WindTopText = WeekForecast[i].WindMax;
                            Forecasts.Day1WindBottomText = WeekForecast[i].WindMin;
                            Forecasts.Day1SunriseTopText = WeekForecast[i].Sunrise;
                            Forecasts.Day1SunriseBottomText = WeekForecast[i].SunriseFirstLight;
                            Forecasts.Day1SunsetTopText = WeekForecast[i].Sunset;
                            Forecasts.Day1SunsetBottomText = WeekForecast[i].SunsetLastLight;
                            Forecasts.Day1UvTopText = WeekForecast[i].UvIndex;
                            Forecasts.Day1UvBottomText = WeekForecast[i].UvScale;
                            Forecasts.Day1ImageOverlaySource = ImageResourceHelper.GetPrecisOverlayCodeImage(WeekForecast[i].PrecisOverlayCode);
                            Forecasts.Day1RainChanceText = WeekForecast[i].RainfallProbabilityCompact;
                            Forecasts.Day1DayAbbrText = WeekForecast[i].DayAbbr;
                            (Forecasts.Day1MoonTopText, Forecasts.Day1MoonTopDescription, Forecasts.Day1MoonTopImageSource, Forecasts.Day1MoonBottomText, Forecasts.Day1MoonBottomDescription, Forecasts.Day1MoonBottomImageSource) = GetMoonRiseSet(i);
                            Forecasts.Day1MoonPhaseText = WeekForecast[i].MoonPhase;
                            // A MoonPercentage of 73 gives "73% full".
                            Forecasts.Day1MoonPercentage = $"{WeekForecast[i].MoonPercentage}% full";
                            // The moon image depends on both the phase name and the percentage.
                            Forecasts.Day1MoonImageSource = UiHelpers.GetMoonImage(WeekForecast[i].MoonPhase, WeekForecast[i].MoonPercentage);
                            break;

                        // Same mapping as case 0, into the Day2 slots.
                        case 1:
                            Forecasts.Day2Forecast = WeekForecast[i].Forecast;
                            Forecasts.Day2RegionPrecisForecast = formattedString;
                            Forecasts.Day2ImageSource = ImageResourceHelper.GetPrecisCodeForecastImage(WeekForecast[i].PrecisCode, isNight: false);
                            Forecasts.Day2Min = WeekForecast[i].Min.ToString();
                            Forecasts.Day2Max = WeekForecast[i].Max.ToString();
                            Forecasts.Day2RainTopText = WeekForecast[i].RainfallProbability;
                            Forecasts.Day2RainBottomText = WeekForecast[i].RainfallRange;
                            Forecasts.Day2WindTopText = WeekForecast[i].WindMax;
                            Forecasts.Day2WindBottomText = WeekForecast[i].WindMin;
                            Forecasts.Day2SunriseTopText = WeekForecast[i].Sunrise;
                            Forecasts.Day2SunriseBottomText = WeekForecast[i].SunriseFirstLight;
                            Forecasts.Day2SunsetTopText = WeekForecast[i].Sunset;
                            Forecasts.Day2SunsetBottomText = WeekForecast[i].SunsetLastLight;
                            Forecasts.Day2UvTopText = WeekForecast[i].UvIndex;
                            Forecasts.Day2UvBottomText = WeekForecast[i].UvScale;
                            Forecasts.Day2ImageOverlaySource = ImageResourceHelper.GetPrecisOverlayCodeImage(WeekForecast[i].PrecisOverlayCode);
                            Forecasts.Day2RainChanceText = WeekForecast[i].RainfallProbabilityCompact;
                            Forecasts.Day2DayAbbrText = WeekForecast[i].DayAbbr;
                            (Forecasts.Day2MoonTopText, Forecasts.Day2MoonTopDescription, Forecasts.Day2MoonTopImageSource, Forecasts.Day2MoonBottomText, Forecasts.Day2MoonBottomDescription, Forecasts.Day2MoonBottomImageSource) = GetMoonRiseSet(i);
                            Forecasts.Day2MoonPhaseText = WeekForecast[i].MoonPhase;
                            Forecasts.Day2MoonPercentage = $"{WeekForecast[i].MoonPercentage}% full";
                            Forecasts.Day2MoonImageSource = UiHelpers.GetMoonImage(WeekForecast[i].MoonPhase, WeekForecast[i].MoonPercentage);
                            break;

                        // Same mapping as case 0, into the Day3 slots.
                        case 2:
                            Forecasts.Day3Forecast = WeekForecast[i].Forecast;
                            Forecasts.Day3RegionPrecisForecast = formattedString;
                            Forecasts.Day3ImageSource = ImageResourceHelper.GetPrecisCodeForecastImage(WeekForecast[i].PrecisCode, isNight: false);
                            Forecasts.Day3Min = WeekForecast[i].Min.ToString();
                            Forecasts.Day3Max = WeekForecast[i].Max.ToString();
                            Forecasts.Day3RainTopText = WeekForecast[i].RainfallProbability;
                            Forecasts.Day3RainBottomText = WeekForecast[i].RainfallRange;
                            Forecasts.Day3WindTopText = WeekForecast[i].WindMax;
                            Forecasts.Day3WindBottomText = WeekForecast[i].WindMin;
                            Forecasts.Day3SunriseTopText = WeekForecast[i].Sunrise;
                            Forecasts.Day3SunriseBottomText = WeekForecast[i].SunriseFirstLight;
                            Forecasts.Day3SunsetTopText = WeekForecast[i].Sunset;
                            Forecasts.Day3SunsetBottomText = WeekForecast[i].SunsetLastLight;
                            Forecasts.Day3UvTopText = WeekForecast[i].UvIndex;
                            Forecasts.Day3UvBottomText = WeekForecast[i].UvScale;
                            Forecasts.Day3ImageOverlaySource = ImageResourceHelper.GetPrecisOverlayCodeImage(WeekForecast[i].PrecisOverlayCode);
                            Forecasts.Day3RainChanceText = WeekForecast[i].RainfallProbabilityCompact;
                            Forecasts.Day3DayAbbrText = WeekForecast[i].DayAbbr;
                            (Forecasts.Day3MoonTopText, Forecasts.Day3MoonTopDescription, Forecasts.Day3MoonTopImageSource, Forecasts.Day3MoonBottomText, Forecasts.Day3MoonBottomDescription, Forecasts.Day3MoonBottomImageSource) = GetMoonRiseSet(i);
                            Forecasts.Day3MoonPhaseText = WeekForecast[i].MoonPhase;
                            Forecasts.Day3MoonPercentage = $"{WeekForecast[i].MoonPercentage}% full";
                            Forecasts.Day3MoonImageSource = UiHelpers.GetMoonImage(WeekForecast[i].MoonPhase, WeekForecast[i].MoonPercentage);
                            break;

                        // Same mapping as case 0, into the Day4 slots.
                        case 3:
                            Forecasts.Day4Forecast = WeekForecast[i].Forecast;
                            Forecasts.Day4RegionPrecisForecast = formattedString;
                            Forecasts.Day4ImageSource = ImageResourceHelper.GetPrecisCodeForecastImage(WeekForecast[i].PrecisCode, isNight: false);
                            Forecasts.Day4Min = WeekForecast[i].Min.ToString();
                            Forecasts.Day4Max = WeekForecast[i].Max.ToString();
                            Forecasts.Day4RainTopText = WeekForecast[i].RainfallProbability;
                            Forecasts.Day4RainBottomText = WeekForecast[i].RainfallRange;
                            Forecasts.Day4WindTopText = WeekForecast[i].WindMax;
                            Forecasts.Day4WindBottomText = WeekForecast[i].WindMin;
                            Forecasts.Day4SunriseTopText = WeekForecast[i].Sunrise;
                            Forecasts.Day4SunriseBottomText = WeekForecast[i].SunriseFirstLight;
                            Forecasts.Day4SunsetTopText = WeekForecast[i].Sunset;
                            Forecasts.Day4SunsetBottomText = WeekForecast[i].SunsetLastLight;
                            Forecasts.Day4UvTopText = WeekForecast[i].UvIndex;
                            Forecasts.Day4UvBottomText = WeekForecast[i].UvScale;
                            Forecasts.Day4ImageOverlaySource = ImageResourceHelper.GetPrecisOverlayCodeImage(WeekForecast[i].PrecisOverlayCode);
                            Forecasts.Day4RainChanceText = WeekForecast[i].RainfallProbabilityCompact;
                            Forecasts.Day4DayAbbrText = WeekForecast[i].DayAbbr;
                            (Forecasts.Day4MoonTopText, Forecasts.Day4MoonTopDescription, Forecasts.Day4MoonTopImageSource, Forecasts.Day4MoonBottomText, Forecasts.Day4MoonBottomDescription, Forecasts.Day4MoonBottomImageSource) = GetMoonRiseSet(i);
                            Forecasts.Day4MoonPhaseText = WeekForecast[i].MoonPhase;
                            Forecasts.Day4MoonPercentage = $"{WeekForecast[i].MoonPercentage}% full";
                            Forecasts.Day4MoonImageSource = UiHelpers.GetMoonImage(WeekForecast[i].MoonPhase, WeekForecast[i].MoonPercentage);
                            break;

                        // Same mapping as case 0, into the Day5 slots.
                        case 4:
                            Forecasts.Day5Forecast = WeekForecast[i].Forecast;
                            Forecasts.Day5RegionPrecisForecast = formattedString;
                            Forecasts.Day5ImageSource = ImageResourceHelper.GetPrecisCodeForecastImage(WeekForecast[i].PrecisCode, isNight: false);
                            Forecasts.Day5Min = WeekForecast[i].Min.ToString();
                            Forecasts.Day5Max = WeekForecast[i].Max.ToString();
                            Forecasts.Day5RainTopText = WeekForecast[i].RainfallProbability;
                            Forecasts.Day5RainBottomText = WeekForecast[i].RainfallRange;
                            Forecasts.Day5WindTopText = WeekForecast[i].WindMax;
                            Forecasts.Day5WindBottomText = WeekForecast[i].WindMin;
                            Forecasts.Day5SunriseTopText = WeekForecast[i].Sunrise;
                            Forecasts.Day5SunriseBottomText = WeekForecast[i].SunriseFirstLight;
                            Forecasts.Day5SunsetTopText = WeekForecast[i].Sunset;
                            Forecasts.Day5SunsetBottomText = WeekForecast[i].SunsetLastLight;
                            Forecasts.Day5UvTopText = WeekForecast[i].UvIndex;
                            Forecasts.Day5UvBottomText = WeekForecast[i].UvScale;
                            Forecasts.Day5ImageOverlaySource = ImageResourceHelper.GetPrecisOverlayCodeImage(WeekForecast[i].PrecisOverlayCode);
                            Forecasts.Day5RainChanceText = WeekForecast[i].RainfallProbabilityCompact;
                            Forecasts.Day5DayAbbrText = WeekForecast[i].DayAbbr;
                            (Forecasts.Day5MoonTopText, Forecasts.Day5MoonTopDescription, Forecasts.Day5MoonTopImageSource, Forecasts.Day5MoonBottomText, Forecasts.Day5MoonBottomDescription, Forecasts.Day5MoonBottomImageSource) = GetMoonRiseSet(i);
                            Forecasts.Day5MoonPhaseText = WeekForecast[i].MoonPhase;
                            Forecasts.Day5MoonPercentage = $"{WeekForecast[i].MoonPercentage}% full";
                            Forecasts.Day5MoonImageSource = UiHelpers.GetMoonImage(WeekForecast[i].MoonPhase, WeekForecast[i].MoonPercentage);
                            break;

                        // Same mapping as case 0, into the Day6 slots.
                        case 5:
                            Forecasts.Day6Forecast = WeekForecast[i].Forecast;
                            Forecasts.Day6RegionPrecisForecast = formattedString;
                            Forecasts.Day6ImageSource = ImageResourceHelper.GetPrecisCodeForecastImage(WeekForecast[i].PrecisCode, isNight: false);
                            Forecasts.Day6Min = WeekForecast[i].Min.ToString();
                            Forecasts.Day6Max = WeekForecast[i].Max.ToString();
                            Forecasts.Day6RainTopText = WeekForecast[i].RainfallProbability;
                            Forecasts.Day6RainBottomText = WeekForecast[i].RainfallRange;
                            Forecasts.Day6WindTopText = WeekForecast[i].WindMax;
                            Forecasts.Day6WindBottomText = WeekForecast[i].WindMin;
                            Forecasts.Day6SunriseTopText = WeekForecast[i].Sunrise;
                            Forecasts.Day6SunriseBottomText = WeekForecast[i].SunriseFirstLight;
                            Forecasts.Day6SunsetTopText = WeekForecast[i].Sunset;
                            Forecasts.Day6SunsetBottomText = WeekForecast[i].SunsetLastLight;
                            Forecasts.Day6UvTopText = WeekForecast[i].UvIndex;
                            Forecasts.Day6UvBottomText = WeekForecast[i].UvScale;
                            Forecasts.Day6ImageOverlaySource = ImageResourceHelper.GetPrecisOverlayCodeImage(WeekForecast[i].PrecisOverlayCode);
                            Forecasts.Day6RainChanceText = WeekForecast[i].RainfallProbabilityCompact;
                            Forecasts.Day6DayAbbrText = WeekForecast[i].DayAbbr;
                            (Forecasts.Day6MoonTopText, Forecasts.Day6MoonTopDescription, Forecasts.Day6MoonTopImageSource, Forecasts.Day6MoonBottomText, Forecasts.Day6MoonBottomDescription, Forecasts.Day6MoonBottomImageSource) = GetMoonRiseSet(i);
                            Forecasts.Day6MoonPhaseText = WeekForecast[i].MoonPhase;
                            Forecasts.Day6MoonPercentage = $"{WeekForecast[i].MoonPercentage}% full";
                            Forecasts.Day6MoonImageSource = UiHelpers.GetMoonImage(WeekForecast[i].MoonPhase, WeekForecast[i].MoonPercentage);
                            break;

                        // Same mapping as case 0, into the Day7 slots, the last slot Forecasts
                        // provides.
                        case 6:
                            Forecasts.Day7Forecast = WeekForecast[i].Forecast;
                            Forecasts.Day7RegionPrecisForecast = formattedString;
                            Forecasts.Day7ImageSource = ImageResourceHelper.GetPrecisCodeForecastImage(WeekForecast[i].PrecisCode, isNight: false);
                            Forecasts.Day7Min = WeekForecast[i].Min.ToString();
                            Forecasts.Day7Max = WeekForecast[i].Max.ToString();
                            Forecasts.Day7RainTopText = WeekForecast[i].RainfallProbability;
                            Forecasts.Day7RainBottomText = WeekForecast[i].RainfallRange;
                            Forecasts.Day7WindTopText = WeekForecast[i].WindMax;
                            Forecasts.Day7WindBottomText = WeekForecast[i].WindMin;
                            Forecasts.Day7SunriseTopText = WeekForecast[i].Sunrise;
                            Forecasts.Day7SunriseBottomText = WeekForecast[i].SunriseFirstLight;
                            Forecasts.Day7SunsetTopText = WeekForecast[i].Sunset;
                            Forecasts.Day7SunsetBottomText = WeekForecast[i].SunsetLastLight;
                            Forecasts.Day7UvTopText = WeekForecast[i].UvIndex;
                            Forecasts.Day7UvBottomText = WeekForecast[i].UvScale;
                            Forecasts.Day7ImageOverlaySource = ImageResourceHelper.GetPrecisOverlayCodeImage(WeekForecast[i].PrecisOverlayCode);
                            Forecasts.Day7RainChanceText = WeekForecast[i].RainfallProbabilityCompact;
                            Forecasts.Day7DayAbbrText = WeekForecast[i].DayAbbr;
                            (Forecasts.Day7MoonTopText, Forecasts.Day7MoonTopDescription, Forecasts.Day7MoonTopImageSource, Forecasts.Day7MoonBottomText, Forecasts.Day7MoonBottomDescription, Forecasts.Day7MoonBottomImageSource) = GetMoonRiseSet(i);
                            Forecasts.Day7MoonPhaseText = WeekForecast[i].MoonPhase;
                            Forecasts.Day7MoonPercentage = $"{WeekForecast[i].MoonPercentage}% full";
                            Forecasts.Day7MoonImageSource = UiHelpers.GetMoonImage(WeekForecast[i].MoonPhase, WeekForecast[i].MoonPercentage);
                            break;

                        // An eighth day or later gets only its chart entry, because Forecasts has
                        // no slot for it.
                        default:
                            break;
                    }
                }
                // Published after the loop, while still inside the lock.
                ForecastChartEntries = entries;
            }
        }

        /// <summary>
        /// Returns the day's moon rise and set strings, each with its label and icon, ordered so
        /// the earlier event comes first. If the times cannot be compared, rise comes first.
        /// </summary>
        private (string MoonTopText, string MoonTopDescription, ImageSource MoonTopImageSource, string MoonBottomText, string MoonBottomDescription, ImageSource MoonBottomImageSource) GetMoonRiseSet(int day)
        {
            // Both strings must match "h:mm tt" exactly under the invariant culture, such as "7:45
            // PM". Because the format has no date part, both parse onto the same current date, so
            // the comparison is by time of day alone.
            if (DateTime.TryParseExact(WeekForecast[day].MoonRise, "h:mm tt", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime moonRiseTime) &&
                DateTime.TryParseExact(WeekForecast[day].MoonSet, "h:mm tt", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime moonSetTime))
            {
                // Rise "6:10 AM" and set "4:20 PM" give rise 06:10 earlier than set 16:20, so rise
                // goes on top.
                if (moonRiseTime < moonSetTime)
                {
                    return
                        (WeekForecast[day].MoonRise, "Moon rise", UiHelpers.GetWiImage("moonrise"),
                        WeekForecast[day].MoonSet, "Moon set", UiHelpers.GetWiImage("moonset"));
                }
                else
                {
                    // Rise "11:30 PM" and set "1:15 PM" give set 13:15 earlier than rise 23:30, so
                    // set goes on top. Equal times also land here and put set first.
                    return
                        (WeekForecast[day].MoonSet, "Moon set", UiHelpers.GetWiImage("moonset"),
                        WeekForecast[day].MoonRise, "Moon rise", UiHelpers.GetWiImage("moonrise"));
                }
            }
            else
            {
                // If either string fails to parse, for example an empty value or a 24-hour
                // "19:45", the raw strings are shown in rise-then-set order.
                return
                       (WeekForecast[day].MoonRise, "Moon rise", UiHelpers.GetWiImage("moonrise"),
                       WeekForecast[day].MoonSet, "Moon set", UiHelpers.GetWiImage("moonset"));
            }
        }

        /// <summary>
        /// Runs through CloseModalTappedCommand, so any exception here reaches the command's
        /// onException logger.
        /// </summary>
        private async Task ExecuteCloseModalTappedAsync()
        {
            // Tracks a distinct event name, so the close is recorded separately from the open
            // tracked under Title in Init.
            _appInsights.Track("Week Forecast (closed)");

            // The haptic feedback fires before the pop starts, so the tap response does not wait
            // for the animation.
            _feedbackGenerator.MediumImpact();

            // Awaited here, unlike the pop in Init, so a failure in the pop flows back through the
            // command to its exception handler.
            await CoreMethods.PopPageModel(modal: true, animate: true);
        }
    }
}
