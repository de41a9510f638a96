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
using Xamarin.Forms;

namespace PrileBex.Ui.ViewModels
{
    public partial class MainViewModel : BasePageModel
    {
        /// <summary>
        /// Builds one WeekForecast per forecast day and fills the Day1 to Day7 tile properties.
        /// Every secondary section (precis, rain, UV, wind, sun, moon) is optional per day and
        /// falls back to "-".
        /// </summary>
        private void BindForecast(in WillyWeather weather, in bool displayDaysNames)
        {
            string GetForecastImage(string precisCode)
            {
                // The flag only exists to satisfy the ref parameter. Its value after the call is
                // ignored.
                var imageFlag = false;
                return ImageResourceHelper.GetPrecisCodeForecastImage(ref precisCode, ref imageFlag);
            }

            string GetOverlayImage(string precisOverlayCode)
            {
                return ImageResourceHelper.GetPrecisOverlayCodeImage(ref precisOverlayCode);
            }

            var weekForecast = new List<WeekForecast>();
            for (var i = 0; i < weather.Forecasts.Weather.Days.Count; i++)
            {
                var day = weather.Forecasts.Weather.Days[i];
                var thisDay = day.DateTime;
                // Only the first entry of each day is used for the main conditions, and the same
                // holds for the precis, rainfall, sun and moon entries below. Days are assumed to
                // have at least one entry.
                var weatherDay = day.Entries[0];

                // Each data section is matched to the forecast day by exact DateTime equality, so
                // a day present in one section but missing from another only blanks that section's
                // text with "-".
                var weatherPrecisDescription = weather.RegionPrecis.Days
                    .FirstOrDefault(x => x.DateTime == thisDay)
                    .ToMaybe()
                    .Match(x => x.Entries[0].Precis,
                        () => "-");
                
                var rainfallMaybe = weather.Forecasts.Rainfall.Days
                    .FirstOrDefault(x => x.DateTime == thisDay)
                    .ToMaybe();
                
                var rainForecast = rainfallMaybe
                    .Match(x => WeatherFormatting.GetRainfallProbability(x.Entries[0].Probability),
                        () => "-");
                
                var rainForecastCompact = rainfallMaybe
                    .Match(x => WeatherFormatting.GetRainfallProbabilityCompact(x.Entries[0].Probability),
                        () => "-");
                
                // The range fields are copied into locals because GetRainfallAmount takes them by
                // ref, and a ref cannot bind directly to a property.
                var rainForecastAmount = rainfallMaybe
                    .Match(x =>
                        {
                            var entry = x.Entries[0];
                            var probability = entry.Probability;
                            var startRange = entry.StartRange;
                            var rangeDivide = entry.RangeDivide;
                            var endRange = entry.EndRange;
                            return WeatherFormatting.GetRainfallAmount(
                                ref probability, 
                                ref startRange, 
                                ref rangeDivide,
                                ref endRange);
                        },
                        () => "-");
                
                var uvMaybe = weather.Forecasts.Uv.Days
                    .FirstOrDefault(x => x.DateTime == thisDay)
                    .ToMaybe();
                
                var uvForecast = uvMaybe
                    .Match(x =>
                        {
                            // Max throws on an empty sequence, so a UV day that matched but has no
                            // entries would throw here rather than fall back to "-".
                            var uvMax = x.Entries.Max(entry => entry.Index);
                            // Max is recomputed rather than reusing the entry it came from, so the
                            // first entry whose index is about equal to the maximum is picked.
                            // When several hours tie, the earliest in list order supplies both the
                            // scale text and the time.
                            var maxEntry = x.Entries.First(entry => entry.Index.AboutEquals(ref uvMax));
                            return $"{maxEntry.Index} {maxEntry.Scale.ToTitleCase()}";
                        },
                        () => "-");
                
                var uvTime = uvMaybe
                    .Match(x =>
                        {
                            // This repeats the search at line 84 so that the UV time belongs to
                            // the same first maximal entry as the UV text.
                            var uvMax = x.Entries.Max(entry => entry.Index);
                            var maxEntry = x.Entries.First(entry => entry.Index.AboutEquals(ref uvMax));
                            return $"UV max {TimeHelpers.LocalTimeToDateTime(maxEntry.DateTime):h:mm tt}";
                        },
                        () => "-");
                
                var windMaybe = weather.Forecasts.Wind.Days
                    .FirstOrDefault(x => x.DateTime == thisDay)
                    .ToMaybe();

                var windMax = windMaybe
                    .Match(x =>
                    {
                        var maxWindSpeed = x.Entries.Max(entry => entry.Speed);
                        // The speed shown is read back from the first matching entry, not from
                        // maxWindSpeed itself. The result is formatted as "<speed> km/h max".
                        return $"{x.Entries.First(entry => entry.Speed.AboutEquals(ref maxWindSpeed)).Speed} km/h max";
                    }, () => "-");
                
                var windMin = windMaybe
                    .Match(x =>
                    {
                        // Like the maximum above, Min throws if the matched wind day has no
                        // entries.
                        var minWindSpeed = x.Entries.Min(entry => entry.Speed);
                        return $"{x.Entries.First(entry => entry.Speed.AboutEquals(ref minWindSpeed)).Speed} km/h min";
                    }, () => "-");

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
                
                // Moon phases may be absent from the response. A null section becomes an empty
                // Maybe, so the moon fields fall back to "-" and 0 instead of dereferencing null.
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
                            // different from "-" (no moon data for the day). Line 175 applies the
                            // same rule to set times with "No Set".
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
                
                // A null result from FullMoonPhase is shown as an empty string, so the tile stays
                // blank rather than showing "-", which is kept for days with no moon data.
                var moonPhase = moonsMaybe
                    .Match(x => UiHelpers.FullMoonPhase(x.Entries[0].Phase) ?? "",
                        () => "-");
                
                // With no moon data for this day, the percentage is 0. That is the same value a
                // genuine new moon would give.
                var moonPercentageFull = moonsMaybe
                    .Match(x => x.Entries[0].PercentageFull,
                        () => 0L);

                // The loop index is passed so BuildForecast can label the day. Whether names are
                // used depends on displayDaysNames.
                var forecast = BuildForecast(in i, TimeHelpers.LocalTimeToDateTime(thisDay), weatherDay.Precis,
                    in displayDaysNames);

                var ds = new WeekForecast(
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

                // Only the first seven days have tile properties. Day 8 onward still gets a
                // WeekForecast in the list but fills no tile, and tiles past the last returned day
                // keep whatever values they held before.
                switch (i)
                {
                    case 0:
                        Forecasts.Day1Forecast = ds.Forecast;
                        Forecasts.Day1ImageSource = GetForecastImage(ds.PrecisCode);
                        Forecasts.Day1Min = ds.Min.ToString();
                        Forecasts.Day1Max = ds.Max.ToString();
                        Forecasts.Day1ImageOverlaySource = GetOverlayImage(ds.PrecisOverlayCode);
                        // The tile uses the compact rain text, while the full text goes only into
                        // the WeekForecast.
                        Forecasts.Day1RainChanceText = rainForecastCompact;
                        Forecasts.Day1DayAbbrText = ds.DayAbbr;
                        break;
                    case 1:
                        Forecasts.Day2Forecast = ds.Forecast;
                        Forecasts.Day2ImageSource = GetForecastImage(ds.PrecisCode);
                        Forecasts.Day2Min = ds.Min.ToString();
                        Forecasts.Day2Max = ds.Max.ToString();
                        Forecasts.Day2ImageOverlaySource = GetOverlayImage(ds.PrecisOverlayCode);
                        Forecasts.Day2RainChanceText = rainForecastCompact;
                        Forecasts.Day2DayAbbrText = ds.DayAbbr;
                        break;
                    case 2:
                        Forecasts.Day3Forecast = ds.Forecast;
                        Forecasts.Day3ImageSource = GetForecastImage(ds.PrecisCode);
                        Forecasts.Day3Min = ds.Min.ToString();
                        Forecasts.Day3Max = ds.Max.ToString();
                        Forecasts.Day3ImageOverlaySource = GetOverlayImage(ds.PrecisOverlayCode);
                        Forecasts.Day3RainChanceText = rainForecastCompact;
                        Forecasts.Day3DayAbbrText = ds.DayAbbr;
                        break;
                    case 3:
                        Forecasts.Day4Forecast = ds.Forecast;
                        Forecasts.Day4ImageSource = GetForecastImage(ds.PrecisCode);
                        Forecasts.Day4Min = ds.Min.ToString();
                        Forecasts.Day4Max = ds.Max.ToString();
                        Forecasts.Day4ImageOverlaySource = GetOverlayImage(ds.PrecisOverlayCode);
                        Forecasts.Day4RainChanceText = rainForecastCompact;
                        Forecasts.Day4DayAbbrText = ds.DayAbbr;
                        break;
                    case 4:
                        Forecasts.Day5Forecast = ds.Forecast;
                        Forecasts.Day5ImageSource = GetForecastImage(ds.PrecisCode);
                        Forecasts.Day5Min = ds.Min.ToString();
                        Forecasts.Day5Max = ds.Max.ToString();
                        Forecasts.Day5ImageOverlaySource = GetOverlayImage(ds.PrecisOverlayCode);
                        Forecasts.Day5RainChanceText = rainForecastCompact;
                        Forecasts.Day5DayAbbrText = ds.DayAbbr;
                        break;
                    case 5:
                        Forecasts.Day6Forecast = ds.Forecast;
                        Forecasts.Day6ImageSource = GetForecastImage(ds.PrecisCode);
                        Forecasts.Day6Min = ds.Min.ToString();
                        Forecasts.Day6Max = ds.Max.ToString();
                        Forecasts.Day6ImageOverlaySource = GetOverlayImage(ds.PrecisOverlayCode);
                        Forecasts.Day6RainChanceText = rainForecastCompact;
                        Forecasts.Day6DayAbbrText = ds.DayAbbr;
                        break;
                    case 6:
                        Forecasts.Day7Forecast = ds.Forecast;
                        Forecasts.Day7ImageSource = GetForecastImage(ds.PrecisCode);
                        Forecasts.Day7Min = ds.Min.ToString();
                        Forecasts.Day7Max = ds.Max.ToString();
                        Forecasts.Day7ImageOverlaySource = GetOverlayImage(ds.PrecisOverlayCode);
                        Forecasts.Day7RainChanceText = rainForecastCompact;
                        Forecasts.Day7DayAbbrText = ds.DayAbbr;
                        break;
                }

                weekForecast.Add(ds);
            }

            // The list is sorted by the Day value, which is the loop index passed to the
            // constructor at line 196, so the order follows the forecast's day order.
            WeekForecast = weekForecast.OrderBy(x => x.Day).ToList();
        }

        /// <summary>
        /// Fills the four moon-quarter tiles, image, date and description, from the forecast's
        /// quarter list in the order given.
        /// </summary>
        private void BindMoon(in WillyWeather weather)
        {
            ImageSource GetImageSource(string phaseCode)
            {
                switch (phaseCode)
                {
                    case "full":
                        var fullPath = "moon-full";
                        return UiHelpers.GetWiImage(fullPath);
                    case "last":
                        var lowerPath = "moon-third-quarter";
                        return UiHelpers.GetWiImage(lowerPath);
                    case "new":
                        var newPath = "moon-new";
                        return UiHelpers.GetWiImage(newPath);
                    case "first":
                        var firstPath = "moon-first-quarter";
                        return UiHelpers.GetWiImage(firstPath);
                    // Unknown phase codes show the first-quarter image, the same one used for
                    // "first".
                    default:
                        var defaultPath = "moon-first-quarter";
                        return UiHelpers.GetWiImage(defaultPath);
                }
            }

            // Anything other than exactly four quarters leaves all quarter properties unchanged,
            // because the code below indexes 0 to 3 directly.
            if (weather.Forecasts.Moonphases.Quarters == null || weather.Forecasts.Moonphases.Quarters.Count != 4)
            {
                return;
            }

            MoonQuarter1ImageSource = GetImageSource(weather.Forecasts.Moonphases.Quarters[0].PhaseCode);
            MoonQuarter2ImageSource = GetImageSource(weather.Forecasts.Moonphases.Quarters[1].PhaseCode);
            MoonQuarter3ImageSource = GetImageSource(weather.Forecasts.Moonphases.Quarters[2].PhaseCode);
            MoonQuarter4ImageSource = GetImageSource(weather.Forecasts.Moonphases.Quarters[3].PhaseCode);

            // Dates are shown as a short month and day, for example "Mar 7".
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
