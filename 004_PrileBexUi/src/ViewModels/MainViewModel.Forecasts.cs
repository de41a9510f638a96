/*
 * Turns a WillyWeather result into the main view model's forecast state: the per-day week
 * forecast, the scrolling forecast and tides strips, and the moon quarters. BindForecast walks the
 * daily weather entries. For each day it looks up the same date in the rainfall, UV, wind,
 * sunrise/sunset and moon sections and formats each into text, with "-" where the date has no
 * match. It then fills the first seven day slots of Forecasts and the WeekForecast list.
 * BindForecastGraph and BindTidesGraph read graph points as (unix seconds, value) pairs through
 * GraphPoints, place chart and marker items on a shared pixels-per-hour scale with StripBounds,
 * fill a dictionary of ten-minute content slots and then scroll to the place's current time.
 * BindMoon sets the four quarter images, dates and descriptions only when exactly four quarters
 * arrive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrileBex.Core;
using PrileBex.Core.Data;
using PrileBex.Core.Extensions;
using PrileBex.Core.Helpers;
using PrileBex.Core.Models;
using PrileBex.Images;
using PrileBex.Ui.Models;
using FreshMvvm;
using Microcharts;
using SkiaSharp;
using Xamarin.Forms;

namespace PrileBex.Ui.ViewModels
{
    public partial class MainViewModel : BasePageModel
    {
        /// <summary>
        /// Builds one WeekForecast per day of weather.Forecasts.Weather.Days. Every other section
        /// is matched to that day by equality of its DateTime value with the day's, so a section
        /// whose day keys differ gives "-" for that day. displayDaysNames is only passed on to
        /// BuildForecast.
        /// </summary>
        private void BindForecast(in WillyWeather weather, in bool displayDaysNames)
        {
            // Resolve the day's main icon and overlay icon from the precis codes; they are used
            // only in the switch below.
            string GetForecastImage(string precisCode)
            {
                return ImageResourceHelper.GetPrecisCodeForecastImage(in precisCode);
            }

            string GetOverlayImage(string precisOverlayCode)
            {
                return ImageResourceHelper.GetPrecisOverlayCodeImage(in precisOverlayCode);
            }

            var weekForecast = new List<WeekForecast>();
            // The loop index i is also the day number: it picks the day slot in the switch,
            // decides Today or Tomorrow in BuildForecast, and is the Day value the final list is
            // sorted by.
            for (var i = 0; i < weather.Forecasts.Weather.Days.Count; i++)
            {
                var day = weather.Forecasts.Weather.Days[i];
                var thisDay = day.DateTime;
                // Only the first entry of each day is read, so every day is expected to carry at
                // least one entry; it supplies the precis codes, the text and the min and max.
                var weatherDay = day.Entries[0];

                // When no regional precis day matches, Match takes its second branch and the
                // description becomes "-". The same fallback pattern is used for each section
                // below.
                var weatherPrecisDescription = weather.RegionPrecis.Days
                    .FirstOrDefault(x => x.DateTime == thisDay)
                    .ToMaybe()
                    .Match(x => x.Entries[0].Precis,
                        () => "-");
                
                // The matched rainfall day is kept as a Maybe so the three rainfall strings below
                // share one lookup.
                var rainfallMaybe = weather.Forecasts.Rainfall.Days
                    .FirstOrDefault(x => x.DateTime == thisDay)
                    .ToMaybe();
                
                var rainForecast = rainfallMaybe
                    .Match(x => WeatherFormatting.GetRainfallProbability(x.Entries[0].Probability),
                        () => "-");
                
                var rainForecastCompact = rainfallMaybe
                    .Match(x => WeatherFormatting.GetRainfallProbabilityCompact(x.Entries[0].Probability),
                        () => "-");
                
                // The amount is formatted by WeatherFormatting from the first entry's probability
                // and its start, divider and end of range.
                var rainForecastAmount = rainfallMaybe
                    .Match(x =>
                        {
                            var entry = x.Entries[0];
                            return WeatherFormatting.GetRainfallAmount(
                                entry.Probability, 
                                entry.StartRange, 
                                entry.RangeDivide,
                                entry.EndRange);
                        },
                        () => "-");
                
                var uvMaybe = weather.Forecasts.Uv.Days
                    .FirstOrDefault(x => x.DateTime == thisDay)
                    .ToMaybe();
                
                var uvForecast = uvMaybe
                    .Match(x =>
                        {
                            // Max gives the highest UV index. The entry is then found with
                            // AboutEquals rather than exact equality, so a tiny numeric difference
                            // still matches. Example: indexes 3, 7, 7 give max 7 and the first of
                            // the two 7 entries, shown as its index and title-cased scale.
                            var uvMax = x.Entries.Max(entry => entry.Index);
                            var maxEntry = x.Entries.First(entry => entry.Index.AboutEquals(in uvMax));
                            return $"{maxEntry.Index} {maxEntry.Scale.ToTitleCase()}";
                        },
                        () => "-");
                
                var uvTime = uvMaybe
                    .Match(x =>
                        {
                            // This repeats the search above so that the UV time belongs to
                            // the same first maximal entry as the UV text.
                            var uvMax = x.Entries.Max(entry => entry.Index);
                            var maxEntry = x.Entries.First(entry => entry.Index.AboutEquals(in uvMax));
                            // The entry's local time is converted and printed as hour, minutes and
                            // AM/PM, for example "UV max 1:30 PM".
                            return $"UV max {TimeHelpers.LocalTimeToDateTime(maxEntry.DateTime):h:mm tt}";
                        },
                        () => "-");
                
                var windMaybe = weather.Forecasts.Wind.Days
                    .FirstOrDefault(x => x.DateTime == thisDay)
                    .ToMaybe();

                var windMax = windMaybe
                    .Match(x =>
                    {
                        // Wind max and min work like the UV search: find the extreme speed, then
                        // print the first entry whose speed is about equal to it. Example: speeds
                        // 10, 25, 25 give "25 km/h max" and "10 km/h min".
                        var maxWindSpeed = x.Entries.Max(entry => entry.Speed);
                        return $"{x.Entries.First(entry => entry.Speed.AboutEquals(in maxWindSpeed)).Speed} km/h max";
                    }, () => "-");
                
                var windMin = windMaybe
                    .Match(x =>
                    {
                        var minWindSpeed = x.Entries.Min(entry => entry.Speed);
                        return $"{x.Entries.First(entry => entry.Speed.AboutEquals(in minWindSpeed)).Speed} km/h min";
                    }, () => "-");

                // Sunrise/sunset gives four lines, all from the first entry of the matching day:
                // rise, first light, set and last light, in that order.
                var sunriseSunsetMaybe = weather.Forecasts.SunriseSunset.Days
                    .FirstOrDefault(x => x.DateTime == thisDay)
                    .ToMaybe();

                var sunriseSunsetFirstLine = sunriseSunsetMaybe
                    .Match(x =>
                    {
                        var entry = x.Entries[0];
                        return $"{TimeHelpers.LocalTimeToDateTime(entry.RiseDateTime):h:mm tt}";
                    },
                    () => "-");

                var sunriseSunsetSecondLine = sunriseSunsetMaybe
                    .Match(x =>
                    {
                        var entry = x.Entries[0];
                        return $"{TimeHelpers.LocalTimeToDateTime(entry.FirstLightDateTime):h:mm tt} first light";
                    },
                    () => "-");
                
                var sunriseSunsetThirdLine = sunriseSunsetMaybe
                    .Match(x =>
                    {
                        var entry = x.Entries[0];
                        return $"{TimeHelpers.LocalTimeToDateTime(entry.SetDateTime):h:mm tt}";
                    },
                    () => "-");
                
                var sunriseSunsetFourthLine = sunriseSunsetMaybe
                    .Match(x =>
                    {
                        var entry = x.Entries[0];
                        return $"{TimeHelpers.LocalTimeToDateTime(entry.LastLightDateTime):h:mm tt} last light";
                    },
                    () => "-");
                
                // The moon section may be absent. A null Moonphases becomes None, so every moon
                // value below takes its fallback.
                var moonsMaybe = weather.Forecasts.Moonphases == null
                    ? Maybe<Day>.None
                    : weather.Forecasts.Moonphases.Days
                        .FirstOrDefault(x => x.DateTime == thisDay)
                        .ToMaybe();

                var moonRiseTime = moonsMaybe
                    .Match(x =>
                        {
                            var entry = x.Entries[0];
                            // A missing or blank rise time is shown as "No Rise", which is
                            // different from "-" (no moon data for the day). The set time below
                            // applies the same rule with "No Set".
                            if (!string.IsNullOrWhiteSpace(entry.RiseDateTime))
                            {
                                return $"{TimeHelpers.LocalTimeToDateTime(entry.RiseDateTime):h:mm tt}";
                            }

                            return "No Rise";
                        },
                        () => "-");
                
                var moonSetTime = moonsMaybe
                    .Match(x =>
                        {
                            var entry = x.Entries[0];
                            if (!string.IsNullOrWhiteSpace(entry.SetDateTime))
                            {
                                return $"{TimeHelpers.LocalTimeToDateTime(entry.SetDateTime):h:mm tt}";
                            }

                            return "No Set";
                        },
                        () => "-");
                
                // A null phase text from FullMoonPhase becomes an empty string, kept apart from
                // "-", which means no moon day matched.
                var moonPhase = moonsMaybe
                    .Match(x => UiHelpers.FullMoonPhase(x.Entries[0].Phase) ?? "",
                        () => "-");
                
                // The percentage stays numeric, with 0 when there is no moon data, unlike the text
                // fields around it.
                var moonPercentageFull = moonsMaybe
                    .Match(x => x.Entries[0].PercentageFull,
                        () => 0L);

                // BuildForecast gets the index, so with displayDaysNames false the first two rows
                // read Today and Tomorrow.
                var forecast = BuildForecast(in i, TimeHelpers.LocalTimeToDateTime(thisDay), weatherDay.Precis,
                    in displayDaysNames);

                // The day abbreviation passed after the region name is the first letter of the
                // DayOfWeek enum name, so Tuesday and Thursday both give "T".
                var dayForecast = new WeekForecast(
                    i,
                    forecast,
                    weatherDay.PrecisCode, 
                    weatherDay.Precis, 
                    weatherDay.PrecisOverlayCode,
                    weatherDay.Min,
                    weatherDay.Max,
                    weatherPrecisDescription,
                    rainForecast,
                    rainForecastCompact,
                    rainForecastAmount,
                    uvForecast,
                    uvTime,
                    windMax,
                    windMin,
                    sunriseSunsetFirstLine,
                    sunriseSunsetSecondLine,
                    sunriseSunsetThirdLine,
                    sunriseSunsetFourthLine,
                    weather.RegionPrecis.Name,
                    TimeHelpers.LocalTimeToDateTime(thisDay).DayOfWeek.ToString().Substring(0, 1),
                    moonRiseTime,
                    moonSetTime,
                    moonPhase,
                    moonPercentageFull);

                // Only indexes 0 to 6 have fixed Day1 to Day7 properties; an eighth day or later
                // is still added to the list but fills no slot. Each slot reuses the compact rain
                // chance and the WeekForecast values, with min and max turned into strings.
                switch (i)
                {
                    case 0:
                        Forecasts.Day1Forecast = dayForecast.Forecast;
                        Forecasts.Day1ImageSource = GetForecastImage(dayForecast.PrecisCode);
                        Forecasts.Day1Min = dayForecast.Min.ToString();
                        Forecasts.Day1Max = dayForecast.Max.ToString();
                        Forecasts.Day1ImageOverlaySource = GetOverlayImage(dayForecast.PrecisOverlayCode);
                        Forecasts.Day1RainChanceText = rainForecastCompact;
                        Forecasts.Day1DayAbbrText = dayForecast.DayAbbr;
                        break;
                    case 1:
                        Forecasts.Day2Forecast = dayForecast.Forecast;
                        Forecasts.Day2ImageSource = GetForecastImage(dayForecast.PrecisCode);
                        Forecasts.Day2Min = dayForecast.Min.ToString();
                        Forecasts.Day2Max = dayForecast.Max.ToString();
                        Forecasts.Day2ImageOverlaySource = GetOverlayImage(dayForecast.PrecisOverlayCode);
                        Forecasts.Day2RainChanceText = rainForecastCompact;
                        Forecasts.Day2DayAbbrText = dayForecast.DayAbbr;
                        break;
                    case 2:
                        Forecasts.Day3Forecast = dayForecast.Forecast;
                        Forecasts.Day3ImageSource = GetForecastImage(dayForecast.PrecisCode);
                        Forecasts.Day3Min = dayForecast.Min.ToString();
                        Forecasts.Day3Max = dayForecast.Max.ToString();
                        Forecasts.Day3ImageOverlaySource = GetOverlayImage(dayForecast.PrecisOverlayCode);
                        Forecasts.Day3RainChanceText = rainForecastCompact;
                        Forecasts.Day3DayAbbrText = dayForecast.DayAbbr;
                        break;
                    case 3:
                        Forecasts.Day4Forecast = dayForecast.Forecast;
                        Forecasts.Day4ImageSource = GetForecastImage(dayForecast.PrecisCode);
                        Forecasts.Day4Min = dayForecast.Min.ToString();
                        Forecasts.Day4Max = dayForecast.Max.ToString();
                        Forecasts.Day4ImageOverlaySource = GetOverlayImage(dayForecast.PrecisOverlayCode);
                        Forecasts.Day4RainChanceText = rainForecastCompact;
                        Forecasts.Day4DayAbbrText = dayForecast.DayAbbr;
                        break;
                    case 4:
                        Forecasts.Day5Forecast = dayForecast.Forecast;
                        Forecasts.Day5ImageSource = GetForecastImage(dayForecast.PrecisCode);
                        Forecasts.Day5Min = dayForecast.Min.ToString();
                        Forecasts.Day5Max = dayForecast.Max.ToString();
                        Forecasts.Day5ImageOverlaySource = GetOverlayImage(dayForecast.PrecisOverlayCode);
                        Forecasts.Day5RainChanceText = rainForecastCompact;
                        Forecasts.Day5DayAbbrText = dayForecast.DayAbbr;
                        break;
                    case 5:
                        Forecasts.Day6Forecast = dayForecast.Forecast;
                        Forecasts.Day6ImageSource = GetForecastImage(dayForecast.PrecisCode);
                        Forecasts.Day6Min = dayForecast.Min.ToString();
                        Forecasts.Day6Max = dayForecast.Max.ToString();
                        Forecasts.Day6ImageOverlaySource = GetOverlayImage(dayForecast.PrecisOverlayCode);
                        Forecasts.Day6RainChanceText = rainForecastCompact;
                        Forecasts.Day6DayAbbrText = dayForecast.DayAbbr;
                        break;
                    case 6:
                        Forecasts.Day7Forecast = dayForecast.Forecast;
                        Forecasts.Day7ImageSource = GetForecastImage(dayForecast.PrecisCode);
                        Forecasts.Day7Min = dayForecast.Min.ToString();
                        Forecasts.Day7Max = dayForecast.Max.ToString();
                        Forecasts.Day7ImageOverlaySource = GetOverlayImage(dayForecast.PrecisOverlayCode);
                        Forecasts.Day7RainChanceText = rainForecastCompact;
                        Forecasts.Day7DayAbbrText = dayForecast.DayAbbr;
                        break;
                }

                weekForecast.Add(dayForecast);
            }

            // The list is sorted by the Day value, which is the loop index passed to the
            // constructor above, so the order follows the forecast's day order.
            WeekForecast = weekForecast.OrderBy(x => x.Day).ToList();
        }

        /// <summary>
        /// The label of a day's forecast row: its name, then its precis. A bind of fresh weather
        /// names the first two days Today and Tomorrow; any other bind may show weather of an
        /// earlier day, so it names every weekday.
        /// </summary>
        private FormattedString BuildForecast(in int day, DateTime date, string precis, in bool displayDaysNames)
        {
            // Example: with displayDaysNames false, day 0 reads "Today", day 1 "Tomorrow" and day
            // 2 a weekday such as "Saturday". With it true, day 0 also reads its weekday. The
            // precis follows on a new line.
            var name = displayDaysNames || day > 1 ? date.ToString("dddd") : day == 0 ? "Today" : "Tomorrow";
            return new FormattedString
            {
                Spans =
                {
                    new Span { Text = name, FontAttributes = FontAttributes.Bold },
                    new Span { Text = Environment.NewLine + precis }
                }
            };
        }

        /// <summary>
        /// Lays out the scrolling forecast from the forecast graphs: the forecast, observed and wind
        /// charts, the precis, sunrise and sunset icons, the rain cells and the time labels, placed
        /// by time from the first temperature point at ScrollingForecastPixelsPerHour. It also
        /// fills one content entry per ten minutes for the details above the strip.
        /// </summary>
        private void BindForecastGraph(WillyWeather weather)
        {
            var graphs = weather.ForecastGraphs;
            var temperatures = GraphPoints(graphs?.Temperature?.DataConfig);
            // No temperature points ends here and leaves the strip as it was. This includes a null
            // ForecastGraphs, which is why graphs is used without ?. further down.
            if (temperatures.Count == 0)
                return;

            // The first temperature point is time zero of the strip, and end cuts every series to
            // _scrollingForecastWidthInSeconds after it. Temperatures need only the end cut,
            // because the list is sorted and starts at start.
            var start = temperatures[0].X;
            var end = start + _scrollingForecastWidthInSeconds;
            var pixelsPerSecond = ScrollingForecastPixelsPerHour / 3600d;
            temperatures = temperatures.Where(x => x.X < end).ToList();
            // Observed, wind and rain points are cut to the range from start up to end. UV points
            // are not cut, because only the content slots read them, and those look back to the
            // last point at or before a time.
            var observed = GraphPoints(weather.ObservationalGraphs?.Temperature?.DataConfig).Where(x => x.X >= start && x.X < end).ToList();
            var winds = graphs.Wind?.DataConfig?.Series?.Groups?.SelectMany(x => x.Points).Where(x => x.X >= start && x.X < end).OrderBy(x => x.X).ToList() ?? new List<WindDataConfigPoint>();
            var rains = GraphPoints(graphs.RainfallProbability?.DataConfig).Where(x => x.X >= start && x.X < end).ToList();
            var uvs = GraphPoints(graphs.Uv?.DataConfig);
            // Precis entries carry local time strings, so they go through UnixSeconds to share the
            // graphs' x scale.
            var precis = weather.Forecasts.Precis.Days.SelectMany(x => x.Entries).Select(x => (X: UnixSeconds(x.DateTime.LocalTimeToDateTime()), x.Precis)).ToList();

            // Max and min are taken over forecast and observed points together and given to both
            // temperature charts, so both draw on the same vertical scale. Forecast points are
            // never empty here, so Max and Min have values.
            _forecastGraphsTempMax = temperatures.Concat(observed).Max(x => x.Y);
            _forecastGraphsTempMin = temperatures.Concat(observed).Min(x => x.Y);
            // Each temperature point is coloured by its value cast to int, so 21.8 takes the
            // colour for 21.
            _forecastsChartEntries = temperatures.Select(x => new ChartEntry((float)x.Y) { Color = UiHelpers.GetTempColor((int)x.Y) }).ToList();
            _actualTemperatureChartEntries = observed.Select(x => new ChartEntry((float)x.Y) { Color = UiHelpers.GetTempColor((int)x.Y) }).ToList();
            _windChartEntries = winds.Select(x => new ChartEntry((float)x.Y) { Color = SKColors.Gray }).ToList();

            // A chart spans its points' times; the templates add the chart offset on both sides.
            ForecastsScroll ChartItem(ForecastsScrollEnum type, List<ChartEntry> entries, long first, long last, double max, double min)
            {
                // The width covers only the span between the chart's first and last point, and is
                // at least 1. Example: at 60 units per hour, points six hours apart give 21600 s ×
                // 60 / 3600 = 360 units. The item's left edge is its first point's offset from
                // start.
                var width = (int)Math.Max(1, (last - first) * pixelsPerSecond);
                return new ForecastsScroll
                {
                    TemplateType = type,
                    LayoutBounds = StripBounds((first - start) * pixelsPerSecond, width + 2 * ScrollingForecastChartOffset, 0.25, 0.55, ScrollingForecastChartWidthRequest),
                    ChartEntries = entries,
                    MaxValue = (float)max,
                    MinValue = (float)min,
                    HeightRequest = (int)(0.55 * ScrollingStripHeight),
                    WidthRequest = width,
                    WidthRequestWithPadding = width + 2 * ScrollingForecastChartOffset
                };
            }

            // An icon or text is centred on its time.
            ForecastsScroll Mark(ForecastsScrollEnum type, long time, double width, double top, double height, ImageSource image, string text) => new ForecastsScroll
            {
                TemplateType = type,
                LayoutBounds = StripBounds(ScrollingForecastChartOffset + (time - start) * pixelsPerSecond - width / 2, width, top, height, ScrollingForecastChartWidthRequest),
                ImageSource = image,
                Text = text
            };

            // The main forecast chart is always added. The observed and wind charts are added only
            // with two or more points, since a single point has no span. The wind chart's scale
            // runs from 0 up to its highest speed.
            var elements = new List<ForecastsScroll> { ChartItem(ForecastsScrollEnum.MainChart, _forecastsChartEntries, start, temperatures[temperatures.Count - 1].X, _forecastGraphsTempMax, _forecastGraphsTempMin) };
            if (observed.Count > 1)
                elements.Add(ChartItem(ForecastsScrollEnum.ActualTemperatureChart, _actualTemperatureChartEntries, observed[0].X, observed[observed.Count - 1].X, _forecastGraphsTempMax, _forecastGraphsTempMin));
            if (winds.Count > 1)
                elements.Add(ChartItem(ForecastsScrollEnum.WindChart, _windChartEntries, winds[0].X, winds[winds.Count - 1].X, winds.Max(x => x.Y), 0));
            // A time label is placed every three hours from start. Each is three hours wide, so
            // neighbouring labels touch. FromUnixTimeSeconds(...).DateTime gives back the place's
            // wall clock, because UnixSeconds stored it as if it were UTC. Midnight prints the
            // short weekday name and any other label prints the hour, such as "3 PM".
            for (var time = start; time < end; time += 3 * 60 * 60)
            {
                var date = DateTimeOffset.FromUnixTimeSeconds(time).DateTime;
                elements.Add(Mark(ForecastsScrollEnum.Time, time, 3 * ScrollingForecastPixelsPerHour, 0, 0.1, null, date.Hour == 0 ? $"{date:ddd}" : $"{date:h tt}"));
            }
            // Precis and sunrise/sunset icons are 32 units wide, centred on their times, in the
            // band from 0.1 to 0.25 of the strip height.
            foreach (var point in graphs.Precis?.DataConfig?.Series?.Groups?.SelectMany(x => x.Points).Where(x => x.X >= start && x.X < end) ?? Enumerable.Empty<PrecisDataConfigPoint>())
                elements.Add(Mark(ForecastsScrollEnum.Precis, point.X, 32, 0.1, 0.15, UiHelpers.GetImage(ImageResourceHelper.GetPrecisCodeImage(point.PrecisCode, point.Night)), null));
            // A point type containing "set" shows the sunset icon; every other type, including a
            // missing one, shows sunrise.
            foreach (var point in graphs.SunriseSunset?.DataConfig?.Series?.Groups?.SelectMany(x => x.Points).Where(x => x.X >= start && x.X < end) ?? Enumerable.Empty<SunriseSunsetPoint>())
                elements.Add(Mark(ForecastsScrollEnum.SunriseSunset, point.X, 32, 0.1, 0.15, UiHelpers.GetWiImage(point.Type?.Contains("set") == true ? "sunset" : "sunrise"), null));
            // Rain cells are drawn only for chances above zero. Example: a 40% chance gives an
            // overlay 0.4 × 0.2 × 240 = 19.2 units high and opacity 0.4. A 10% chance gives
            // opacity 0.2, the floor.
            foreach (var point in rains.Where(x => x.Y > 0))
            {
                var rain = Mark(ForecastsScrollEnum.Rain, point.X, 3 * ScrollingForecastPixelsPerHour, 0.8, 0.2, UiHelpers.GetWiImage("rain-forecast"), $"{point.Y:F0}%");
                rain.OverlayHeight = point.Y / 100 * 0.2 * ScrollingStripHeight;
                rain.Opacity = Math.Max(0.2, point.Y / 100);
                elements.Add(rain);
            }

            var windUnits = graphs.Wind?.Units?.Speed;
            // Each slot stands for ten minutes after start; slot 6 is start plus one hour. Each
            // value comes from the last point at or before the slot's time, so it holds until the
            // next point.
            var contents = new Dictionary<int, ScrollingForecastContent>(_scrollingForecastContentCapacity);
            for (var slot = 0; slot < _scrollingForecastContentCapacity; slot++)
            {
                var time = start + slot * 10 * 60L;
                // Inside the observed range, the temperature comes from observations and Observed
                // is set. Before or after that range, the forecast points are used.
                var isObserved = observed.Count > 0 && observed[0].X <= time && time <= observed[observed.Count - 1].X;
                var temperature = (isObserved ? observed : temperatures).LastOrDefault(x => x.X <= time);
                var wind = winds.LastOrDefault(x => x.X <= time);
                var uv = uvs.LastOrDefault(x => x.X <= time);
                var rain = rains.LastOrDefault(x => x.X <= time);
                // The tuple lists give a default with X 0 when no point qualifies, so X == 0 marks
                // a missing value, and a missing precis has null text. The wind point is a class,
                // so null marks it; its text joins the speed, the graph's speed units and the
                // direction. Gust, apparent temperature and humidity are always "-" here.
                contents[slot] = new ScrollingForecastContent
                {
                    Day = DateTimeOffset.FromUnixTimeSeconds(time).DateTime,
                    Precis = precis.LastOrDefault(x => x.X <= time).Precis ?? "-",
                    Wind = wind == null ? "-" : $"{wind.Y:F0} {windUnits} {wind.DirectionText}",
                    WindKm = wind?.Y ?? 0,
                    Gust = "-",
                    Uv = uv.X == 0 ? "-" : $"UV {uv.Y:F0}",
                    Temperature = temperature.X == 0 ? "-" : $"{temperature.Y:F1}°",
                    ApparentTemperature = "-",
                    Rain = rain.X == 0 ? "-" : $"{rain.Y:F0}%",
                    Humidity = "-",
                    Observed = isObserved
                };
            }

            // The place's current time goes through the same wall-clock encoding as the points, so
            // now - start is in the graphs' seconds. A time before start gives position 0.
            var now = UnixSeconds(TimeHelpers.GetLocationCurrentDateTime(weather.Location.TimeZone).ToDateTimeUnspecified());
            _scrollToForecastNowPosition = Math.Max(0, (now - start) * pixelsPerSecond);
            ForecastsScrollElements = elements;
            ForecastsDictionary = contents;
            ExecuteForecastsScrolling(_scrollToForecastNowPosition);
        }

        /// <summary>
        /// Lays out the tides strip from the forecast graphs' tides on the scrolling forecast's
        /// time scale: the tide chart with time labels above it, and one content entry per ten
        /// minutes with the tide and the day's moon. Places without
        /// tides hide the section.
        /// </summary>
        private void BindTidesGraph(WillyWeather weather)
        {
            var tides = GraphPoints(weather.ForecastGraphs?.Tides?.DataConfig);
            // Fewer than two tide points hide the section and leave the earlier tide state in
            // place. Two or more points are also what TideText needs, because it compares
            // neighbouring points.
            TidesVisible = tides.Count > 1;
            if (!TidesVisible)
                return;

            var start = tides[0].X;
            var pixelsPerSecond = ScrollingForecastPixelsPerHour / 3600d;
            // The tides strip has a fixed width in units, turned into seconds here. Example: at 60
            // units per hour, a width of 1440 units covers 1440 / (60 / 3600) = 86400 s, one day.
            var end = start + (long)(_scrollingTidesWidth / pixelsPerSecond);
            tides = tides.Where(x => x.X < end).ToList();
            var units = weather.ForecastGraphs.Tides.Units?.Height;
            // The chart width spans from the first to the last tide point kept, at least 1 unit.
            // The chart begins at the strip's left edge.
            var width = (int)Math.Max(1, (tides[tides.Count - 1].X - start) * pixelsPerSecond);
            // Each tide point becomes one chart entry with a fixed colour and its height to one
            // decimal as the label.
            _tidesChartEntries = tides.Select(x => new ChartEntry((float)x.Y) { Color = SKColor.Parse("#7CC7FF"), ValueLabel = $"{x.Y:F1}" }).ToList();

            // The height of the tide point at or before a time, and whether the tide is rising
            // towards the next point (the last point: from the one before).
            string TideText(int i) =>
                $"{tides[i].Y:F1} {units} {((i + 1 < tides.Count ? tides[i + 1].Y > tides[i].Y : tides[i].Y > tides[i - 1].Y) ? "rising" : "falling")}";

            var elements = new List<TidesScroll>
            {
                new TidesScroll
                {
                    TemplateType = TidesScrollEnum.MainChart,
                    LayoutBounds = StripBounds(0, width + 2 * ScrollingTidesChartOffset, 0.2, 0.8, ScrollingTidesChartWidthRequest),
                    ChartEntries = _tidesChartEntries,
                    MaxValue = (float)tides.Max(x => x.Y),
                    MinValue = (float)tides.Min(x => x.Y),
                    HeightRequest = (int)(0.8 * ScrollingTidesStripHeight),
                    WidthRequest = width,
                    WidthRequestWithPadding = width + 2 * ScrollingTidesChartOffset
                }
            };
            // Labels are placed every three hours, 90 units wide and centred on their time by the
            // −45, in the top fifth of the strip above the chart.
            for (var time = start; time < end; time += 3 * 60 * 60)
            {
                elements.Add(new TidesScroll
                {
                    TemplateType = TidesScrollEnum.Time,
                    LayoutBounds = StripBounds(ScrollingTidesChartOffset + (time - start) * pixelsPerSecond - 45, 90, 0, 0.2, ScrollingTidesChartWidthRequest),
                    Text = $"{DateTimeOffset.FromUnixTimeSeconds(time).DateTime:h tt}"
                });
            }

            // There is one slot per whole ten minutes of the strip, rounded down; for example,
            // 86400 s gives 144 slots.
            _scrollingTidesContentCapacity = (int)((end - start) / (10 * 60));
            var contents = new Dictionary<int, ScrollingTidesContent>(_scrollingTidesContentCapacity);
            for (var slot = 0; slot < _scrollingTidesContentCapacity; slot++)
            {
                var day = DateTimeOffset.FromUnixTimeSeconds(start + slot * 10 * 60L).DateTime;
                // Slot times start at the first tide point, so FindLastIndex always finds an index
                // of at least 0. Example: points at start and start + 3 h with heights 0.4 and
                // 1.2. Slot 12 (start + 2 h) uses index 0 and reads "0.4" with the units, then
                // "rising".
                var tide = tides.FindLastIndex(x => x.X <= start + slot * 10 * 60L);
                // The moon entry is the first of the day whose local date equals the slot's date,
                // so slots past midnight switch to the next day's moon. With no match, the phase
                // is "-" and the percentage text is empty.
                var moon = weather.Forecasts.Moonphases?.Days?.FirstOrDefault(x => x.DateTime.LocalTimeToDateTime().Date == day.Date)?.Entries?.FirstOrDefault();
                contents[slot] = new ScrollingTidesContent
                {
                    Day = day,
                    Height = TideText(tide),
                    MoonPhase = UiHelpers.FullMoonPhase(moon?.Phase) ?? "-",
                    MoonPercentageFull = moon == null ? "" : $"{moon.PercentageFull}% full",
                    PercentageFull = moon?.PercentageFull ?? 0
                };
            }

            // As in BindForecastGraph, now shares the points' wall-clock encoding, and a time
            // before start gives position 0.
            var now = UnixSeconds(TimeHelpers.GetLocationCurrentDateTime(weather.Location.TimeZone).ToDateTimeUnspecified());
            _scrollToTidesNowPosition = Math.Max(0, (now - start) * pixelsPerSecond);
            TidesScrollElements = elements;
            TidesDictionary = contents;
            ExecuteTidesScrolling(_scrollToTidesNowPosition);
        }

        /// <summary>
        /// Heights of the scrolling forecast and tides strips, as in MainPage.xaml.
        /// </summary>
        private const double ScrollingStripHeight = 240;

        private const double ScrollingTidesStripHeight = 160;

        /// <summary>
        /// A graph's points in time order, as (unix seconds of the place's clock, value).
        /// </summary>
        private static List<(long X, double Y)> GraphPoints(DataConfig config)
        {
            // A null at any level gives an empty list. Points from every group are merged and
            // sorted by X, so callers can take index 0 as the earliest.
            return config?.Series?.Groups?.SelectMany(x => x.Points).Select(x => (x.X, x.Y)).OrderBy(x => x.X).ToList() ?? new List<(long X, double Y)>();
        }

        /// <summary>
        /// A wall-clock time of the place as unix seconds, the graphs' x (see DataConfigPoint).
        /// </summary>
        private static long UnixSeconds(DateTime wallClock)
        {
            // The wall-clock ticks are read as if at UTC, and Kind is ignored. Example: 6:00 AM
            // local on a day becomes the unix seconds of 06:00 UTC that day, and
            // FromUnixTimeSeconds(...).DateTime turns it back into 6:00 AM.
            return new DateTimeOffset(wallClock.Ticks, TimeSpan.Zero).ToUnixTimeSeconds();
        }

        /// <summary>
        /// Strip items are laid out with AbsoluteLayoutFlags.All, where x and y are fractions of the
        /// room left beside and below the item; this turns a left edge and width in units, and a
        /// top and height as fractions of the strip, into those bounds.
        /// </summary>
        private static Rectangle StripBounds(double left, double width, double top, double height, double stripWidth)
        {
            // Example: strip width 1000, item width 200 and left 400 give x = 400 / 800 = 0.5 and
            // width 0.2. Top 0.25 with height 0.55 gives y = 0.25 / 0.45 ≈ 0.56. An item as wide
            // as the strip, or a full-height one, gets 0, and a negative left counts as 0.
            return new Rectangle(width < stripWidth ? Math.Max(0, left) / (stripWidth - width) : 0, height < 1 ? top / (1 - height) : 0, width / stripWidth, height);
        }

        /// <summary>
        /// Sets the image, date and description of the four moon quarters from Moonphases.Quarters,
        /// in the order the list gives them.
        /// </summary>
        private void BindMoon(in WillyWeather weather)
        {
            // Maps a quarter's phase code to a weather icon. "last" shows the third-quarter icon,
            // and any unknown code falls back to the first-quarter icon.
            ImageSource GetImageSource(string phaseCode)
            {
                switch (phaseCode)
                {
                    case "full":
                        return UiHelpers.GetWiImage("moon-full");
                    case "last":
                        return UiHelpers.GetWiImage("moon-third-quarter");
                    case "new":
                        return UiHelpers.GetWiImage("moon-new");
                    case "first":
                        return UiHelpers.GetWiImage("moon-first-quarter");
                    default:
                        return UiHelpers.GetWiImage("moon-first-quarter");
                }
            }

            // No moon phase section, or anything other than exactly four quarters, leaves all
            // quarter properties unchanged, because the code below indexes 0 to 3 directly.
            if (weather.Forecasts.Moonphases?.Quarters == null || weather.Forecasts.Moonphases.Quarters.Count != 4)
            {
                return;
            }

            MoonQuarter1ImageSource = GetImageSource(weather.Forecasts.Moonphases.Quarters[0].PhaseCode);
            MoonQuarter2ImageSource = GetImageSource(weather.Forecasts.Moonphases.Quarters[1].PhaseCode);
            MoonQuarter3ImageSource = GetImageSource(weather.Forecasts.Moonphases.Quarters[2].PhaseCode);
            MoonQuarter4ImageSource = GetImageSource(weather.Forecasts.Moonphases.Quarters[3].PhaseCode);

            // Dates print as short month and day, for example "Jan 5".
            MoonQuarter1Date = $"{TimeHelpers.LocalTimeToDateTime(weather.Forecasts.Moonphases.Quarters[0].DateTime):MMM d}";
            MoonQuarter2Date = $"{TimeHelpers.LocalTimeToDateTime(weather.Forecasts.Moonphases.Quarters[1].DateTime):MMM d}";
            MoonQuarter3Date = $"{TimeHelpers.LocalTimeToDateTime(weather.Forecasts.Moonphases.Quarters[2].DateTime):MMM d}";
            MoonQuarter4Date = $"{TimeHelpers.LocalTimeToDateTime(weather.Forecasts.Moonphases.Quarters[3].DateTime):MMM d}";
            
            MoonQuarter1Desc = UiHelpers.FullMoonPhase(weather.Forecasts.Moonphases.Quarters[0].Phase);
            MoonQuarter2Desc = UiHelpers.FullMoonPhase(weather.Forecasts.Moonphases.Quarters[1].Phase);
            MoonQuarter3Desc = UiHelpers.FullMoonPhase(weather.Forecasts.Moonphases.Quarters[2].Phase);
            MoonQuarter4Desc = UiHelpers.FullMoonPhase(weather.Forecasts.Moonphases.Quarters[3].Phase);
        }
    }
}
