/*
 * Turns one weather payload into the display strings and colours of the observations panel.
 * BindObservations first picks today's day record from each forecast series, matching the
 * location's time zone and current local date. It then derives forecast and observed low and high
 * temperatures, chooses a time-of-day colour from the sunrise and sunset times, and writes
 * formatted text onto the Observations properties. The forecast block must run before the observed
 * block, because it sets the 9am cut-off that the observed high uses. SetHeroBackgroundColor
 * pushes the chosen colour both through the messenger and onto the app's bar colour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NodaTime;
using AsyncAwaitBestPractices.MVVM;
using PrileBex.Core.Helpers;
using PrileBex.Ui.Models;
using FreshMvvm;
using PrileBex.Core;
using PrileBex.Core.Commands;
using PrileBex.Core.Data;
using PrileBex.Core.Extensions;
using Xamarin.Forms;

namespace PrileBex.Ui.ViewModels
{
    public partial class MainViewModel : BasePageModel
    {
        /// <summary>
        /// Fills the Observations properties, NavPageColor and RecordedAt from the payload.
        /// timeZone and locationCurrentDateTime are used to find "today" in each forecast series
        /// and to compare times of day.
        /// </summary>
        private void BindObservations(in WillyWeather weather, string timeZone, LocalDateTime locationCurrentDateTime)
        {
            var temperatureStation = weather.Observational.Stations.Temperature.Name;
            var dewPointStation = weather.Observational.Stations.DewPoint.Name;
            var humidityStation = weather.Observational.Stations.Humidity.Name;
            var pressureStation = weather.Observational.Stations.Pressure.Name;
            var rainfallStation = weather.Observational.Stations.Rainfall.Name;
            var windStation = weather.Observational.Stations.Wind.Name;

            // Distinct drops repeated station names, so a station that reports several measures is
            // listed once. The Aggregate puts a newline before each name, which places every
            // station on its own line under the "Recorded at" time.
            var stations = new List<string> { temperatureStation, dewPointStation, humidityStation, pressureStation, rainfallStation, windStation };
            RecordedAt = $"Recorded at {weather.Observational.IssueDateTime.LocalTimeToDateTime():h:mm tt}{Environment.NewLine}{stations.Distinct().Aggregate("", (current, next) => current + Environment.NewLine + next)}";

            // The sentinels below stay in place when no forecast day matches today, and they are
            // passed on to the formatting helpers unchanged.
            var tempForecasted = weather.Forecasts.Temperature.Days.FirstOrDefault(x => x.DateTime.LocalTimeToLocalDate(in timeZone) == locationCurrentDateTime.Date).ToMaybe();
            double minTempForecasted = double.MinValue;
            DateTime minTempForecastedDateTime = DateTime.MinValue;
            double maxTempForecasted = double.MinValue;
            DateTime maxTempForecastedDateTime = DateTime.MinValue;
            // If no forecast day exists, nineAm stays at DateTime.MinValue, so the observed-high
            // filter further down accepts every point.
            DateTime nineAm = DateTime.MinValue;

            if (tempForecasted.HasValue)
            {
                var entries = tempForecasted.Value.Entries;
                double tempForecastedMin = entries.Min(entry => entry.Temperature);
                // Min followed by First picks the earliest entry that has the lowest temperature,
                // which gives the time of the forecast low.
                var tempForecastedMinData = entries.First(entry => entry.Temperature.AboutEquals(tempForecastedMin));
                minTempForecasted = tempForecastedMinData.Temperature;
                minTempForecastedDateTime = tempForecastedMinData.DateTime.LocalTimeToDateTime();

                var date = entries.First().DateTime.LocalTimeToDateTime();
                // The cut-off is 9 hours after the first entry of the day. If that entry is at
                // 00:00, the cut-off is 09:00.
                nineAm = date.AddHours(9);

                double tempForecastedMax = entries.Where(x => x.DateTime.LocalTimeToDateTime() >= nineAm).Max(entry => entry.Temperature);
                // Only entries at or after the cut-off are considered. Last picks the latest of
                // any entries tied at the maximum.
                var tempForecastedMaxData = entries.Last(entry => entry.DateTime.LocalTimeToDateTime() >= nineAm && entry.Temperature.AboutEquals(tempForecastedMax));
                maxTempForecasted = tempForecastedMaxData.Temperature;
                maxTempForecastedDateTime = tempForecastedMaxData.DateTime.LocalTimeToDateTime();
            }

            var series = weather.ObservationalGraphs.Temperature.DataConfig.Series;
            // Only the first group of the observed temperature graph is used. It holds the
            // observed points for the rest of the method.
            var tempObservedGroup = series.Groups.FirstOrDefault().ToMaybe();

            var sunriseSunsets = weather.Forecasts.SunriseSunset.Days.FirstOrDefault(x => x.DateTime.LocalTimeToLocalDate(in timeZone) == locationCurrentDateTime.Date).ToMaybe();
            if (sunriseSunsets.HasValue)
            {
                // Only the first sunrise and sunset entry of today's record is used.
                var sunriseSunsetToday = sunriseSunsets.Value.Entries[0];
                // The bands are checked in order: morning (first light to rise), evening (set to
                // last light), day (rise to set), otherwise night. The bounds are inclusive, so a
                // boundary time goes to the earlier branch. For example, with a rise at 6:05, a
                // time of exactly 6:05 gets the morning colour, not the day colour.
                if (locationCurrentDateTime.TimeOfDay >= sunriseSunsetToday.FirstLightDateTime.LocalDateTimeToLocalTime(in timeZone) &&
                    locationCurrentDateTime.TimeOfDay <= sunriseSunsetToday.RiseDateTime.LocalDateTimeToLocalTime(in timeZone))
                {
                    // The resource is read as a hex string, and SetHeroBackgroundColor parses it
                    // with Color.FromHex.
                    NavPageColor = (string)Application.Current.Resources["ColorHexMorning"];
                    SetHeroBackgroundColor(NavPageColor);
                }
                else if (locationCurrentDateTime.TimeOfDay >= sunriseSunsetToday.SetDateTime.LocalDateTimeToLocalTime(in timeZone) &&
                         locationCurrentDateTime.TimeOfDay <= sunriseSunsetToday.LastLightDateTime.LocalDateTimeToLocalTime(in timeZone))
                {
                    NavPageColor = (string)Application.Current.Resources["ColorHexEvening"];
                    SetHeroBackgroundColor(NavPageColor);
                }
                else if (locationCurrentDateTime.TimeOfDay >= sunriseSunsetToday.RiseDateTime.LocalDateTimeToLocalTime(in timeZone) &&
                         locationCurrentDateTime.TimeOfDay <= sunriseSunsetToday.SetDateTime.LocalDateTimeToLocalTime(in timeZone))
                {
                    NavPageColor = (string)Application.Current.Resources["ColorHexDay"];
                    SetHeroBackgroundColor(NavPageColor);
                }
                else
                {
                    NavPageColor = (string)Application.Current.Resources["ColorHexNight"];
                    SetHeroBackgroundColor(NavPageColor);
                }

                Observations.SunriseTopText = $"{sunriseSunsetToday.RiseDateTime.LocalTimeToDateTime():h:mm tt}";
                // The first light and last light lines use h:mm without AM/PM, unlike the rise and
                // set times above them.
                Observations.SunriseBottomText = $"{sunriseSunsetToday.FirstLightDateTime.LocalTimeToDateTime():h:mm} first light";
                Observations.SunsetTopText = $"{sunriseSunsetToday.SetDateTime.LocalTimeToDateTime():h:mm tt}";
                Observations.SunsetBottomText = $"{sunriseSunsetToday.LastLightDateTime.LocalTimeToDateTime():h:mm} last light";
            }

            var rainfall = weather.Forecasts.Rainfall.Days.FirstOrDefault(x => x.DateTime.LocalTimeToLocalDate(in timeZone) == locationCurrentDateTime.Date).ToMaybe();
            if (rainfall.HasValue)
            {
                // Only the first rainfall entry of today is formatted. Its probability decides
                // both the probability text and the amount text.
                var rainfallToday = rainfall.Value.Entries[0];
                Observations.RainForecastTopText = WeatherFormatting.GetRainfallProbability(rainfallToday.Probability);
                Observations.RainForecastBottomText = WeatherFormatting.GetRainfallAmount(rainfallToday.Probability, rainfallToday.StartRange, rainfallToday.RangeDivide, rainfallToday.EndRange);
            }

            // All of these stay at 0 or MinValue when there is no observed group, and they are
            // still passed to the formatters.
            double tempObservedMaxMin = 0, tempObservedMinMin = 0, tempObservedMaxMax = 0, tempObservedMinMax = 0;
            DateTime latestObservationTime = DateTime.MinValue;
            DateTimeOffset tempObservedMinMinDateTime = DateTimeOffset.MinValue;
            DateTimeOffset tempObservedMaxMinDateTime = DateTimeOffset.MinValue;
            DateTimeOffset tempObservedMinMaxDateTime = DateTimeOffset.MinValue;
            DateTimeOffset tempObservedMaxMaxDateTime = DateTimeOffset.MinValue;

            if (tempObservedGroup.HasValue)
            {
                // The point X values are Unix seconds. The last point's time is taken as the time
                // of the latest observation.
                latestObservationTime = DateTimeOffset.FromUnixTimeSeconds(series.Groups[0].Points.Last().X).DateTime;
                double observedMinTemp = series.YAxisDataMin;
                double dayMinTemp = series.Groups[0].Points.Min(x => x.Y);
                var dayMinPoint = series.Groups[0].Points.First(x => x.Y.AboutEquals(dayMinTemp));
                tempObservedMinMin = dayMinPoint.Y;
                tempObservedMinMinDateTime = DateTimeOffset.FromUnixTimeSeconds(dayMinPoint.X);

                double dayMaxTemp = series.Groups[0].Points.Max(x => x.Y);
                var dayMaxPoint = series.Groups[0].Points.Last(x => x.Y.AboutEquals(dayMaxTemp));
                tempObservedMaxMin = dayMaxPoint.Y;
                tempObservedMaxMinDateTime = DateTimeOffset.FromUnixTimeSeconds(dayMaxPoint.X);

                // If no point matches YAxisDataMin, both this value and the observed high after
                // 9am stay 0, because that block is nested inside this check.
                var tempData = series.Groups[0].Points.FirstOrDefault(y => y.Y.AboutEquals(observedMinTemp));
                if (tempData != null)
                {
                    tempObservedMinMax = tempData.Y;
                    tempObservedMinMaxDateTime = DateTimeOffset.FromUnixTimeSeconds(tempData.X);

                    // This check ensures at least one point falls at or after the cut-off, so the
                    // Max on the next line never runs over an empty sequence.
                    if (series.Groups.Any() && series.Groups[0].Points.Any(x => DateTimeOffset.FromUnixTimeSeconds(x.X).DateTime >= nineAm))
                    {
                        double observedMaxTemp = series.Groups[0].Points.Where(x => DateTimeOffset.FromUnixTimeSeconds(x.X).DateTime >= nineAm).Max(entry => entry.Y);
                        var temperature = series.Groups[0].Points.LastOrDefault(y => y.Y.AboutEquals(observedMaxTemp) && DateTimeOffset.FromUnixTimeSeconds(y.X).DateTime >= nineAm);
                        if (temperature != null)
                        {
                            tempObservedMaxMax = temperature.Y;
                            tempObservedMaxMaxDateTime = DateTimeOffset.FromUnixTimeSeconds(temperature.X);
                        }
                    }
                }
            }

            // Passes the forecast high and its time, the observed high since the cut-off, the
            // latest observation time, and the group's overall high. It gets back the main and
            // alternate top and bottom strings.
            var (tempMaxText, tempMaxDetailsText, tempMaxAltText, tempMaxDetailsAltText) = WeatherFormatting.GetTemperatureMax(maxTempForecasted, maxTempForecastedDateTime, tempObservedMaxMax,
                tempObservedMaxMaxDateTime.DateTime, latestObservationTime, tempObservedMaxMin, tempObservedMaxMinDateTime.DateTime);

            // Passes the forecast low, the point matching the series' y-axis minimum, and the
            // group's lowest point, each with its time.
            var (tempMinText, tempMinDetailsText, tempMinAltText, tempMinDetailsAltText) = WeatherFormatting.GetTemperatureMin(minTempForecasted, minTempForecastedDateTime, tempObservedMinMax, tempObservedMinMaxDateTime.DateTime,
                tempObservedMinMin, tempObservedMinMinDateTime.DateTime);

            var uv = weather.Forecasts.Uv.Days.FirstOrDefault(x => x.DateTime.LocalTimeToLocalDate(in timeZone) == locationCurrentDateTime.Date).ToMaybe();

            // Returns "--" when the speed is missing. Otherwise it shows one decimal place and the
            // units, so 12.345 with "km/h" becomes "12.3 km/h".
            string GetWindText(double? speed, string units)
            {
                if (!speed.HasValue)
                {
                    return "--";
                }

                return $"{speed.Value:F1} {units}";
            }

            if (uv.HasValue)
            {
                var uvValue = uv.Value;
                double uvMax = uvValue.Entries.Max(entry => entry.Index);
                // First picks the earliest hour that has the highest UV index for the day.
                UvDayEntry uvForecastedData = uvValue.Entries.First(entry => entry.Index.AboutEquals(uvMax));
                // This finds the entry whose one-hour window, from its start up to but not
                // including the next hour, contains the current time. SingleOrDefault returns null
                // when none matches and throws if more than one does.
                UvDayEntry uvDataNow = (uvValue.Entries.SingleOrDefault(x => locationCurrentDateTime.TimeOfDay >= x.DateTime.LocalDateTimeToLocalTime(in timeZone) && locationCurrentDateTime.TimeOfDay < x.DateTime.LocalDateTimeToLocalTime(in timeZone).Plus(Period.FromHours(1))));

                Observations.UvTopText = $"{uvForecastedData.Index} {uvForecastedData.Scale.ToTitleCase()}";
                // The "Now" part is left out when there is no current entry or its index is about
                // zero. For example, a max of 9 at 12:00 with a current 4 gives "Now 4, Max at
                // 12:00 PM".
                Observations.UvBottomText = $"{(uvDataNow != null && !uvDataNow.Index.AboutEquals(0d) ? $"Now {uvDataNow.Index}, " : "")}Max at {uvForecastedData.DateTime.LocalTimeToDateTime():h:mm tt}";
            }

            Observations.RainTodayTopText = WeatherFormatting.GetRainfall(weather.Observational.Observations.Rainfall.TodayAmount, weather.Observational.Units.Amount);
            
            Observations.HumidityTopText = $"{weather.Observational.Observations.Humidity.Percentage}%";
            Observations.HumidityDirection = weather.Observational.Observations.Humidity.Trend;
            // The arrow image is derived from the trend value that was just stored.
            Observations.HumidityDirectionImageSource = UiHelpers.GetDirectionImage(Observations.HumidityDirection);
            Observations.RainLastHourTopText = WeatherFormatting.GetRainfall(weather.Observational.Observations.Rainfall.LastHourAmount, weather.Observational.Units.Amount);
            

            Observations.RainSince9amTopText = WeatherFormatting.GetRainfall(weather.Observational.Observations.Rainfall.Since9AmAmount, weather.Observational.Units.Amount);
            

            //Temp
            Observations.TempMaxTopText = tempMaxText;
            Observations.TempMaxBottomText = tempMaxDetailsText;
            Observations.TempMaxAlternateTopText = tempMaxAltText;
            Observations.TempMaxAlternateBottomText = tempMaxDetailsAltText;
            Observations.TempMinTopText = tempMinText;
            Observations.TempMinBottomText = tempMinDetailsText;
            Observations.TempMinAlternateTopText = tempMinAltText;
            Observations.TempMinAlternateBottomText = tempMinDetailsAltText;

            Observations.WindyTopText = GetWindText(weather.Observational.Observations.Wind.Speed, weather.Observational.Units.Speed);
            Observations.WindyBottomText = WeatherFormatting.GetLongDirectionText(weather.Observational.Observations.Wind.DirectionText);
            Observations.WindyDirection = weather.Observational.Observations.Wind.Trend;
            Observations.WindyDirectionImageSource = UiHelpers.GetDirectionImage(Observations.WindyDirection);

            // The gust tile reuses the general wind trend for its arrow, because no separate gust
            // trend is read.
            Observations.StrongWindTopText = GetWindText(weather.Observational.Observations.Wind.GustSpeed, weather.Observational.Units.Speed);
            Observations.StrongWindDirection = weather.Observational.Observations.Wind.Trend;
            Observations.StrongWindDirectionImageSource = UiHelpers.GetDirectionImage(Observations.StrongWindDirection);

            // The image name is built from the okta count, so 3 oktas looks up "okta3".
            Observations.OktaImageSource = UiHelpers.GetWiImage($"okta{weather.Observational.Observations.Cloud.Oktas}");
            Observations.OktaTopText = $"{weather.Observational.Observations.Cloud.Oktas} oktas";
            Observations.OktaDirection = weather.Observational.Observations.Cloud.Trend;
            Observations.OktaDirectionImageSource = UiHelpers.GetDirectionImage(Observations.OktaDirection);

            Observations.AirPressureTopText = $"{weather.Observational.Observations.Pressure.PressurePressure} {weather.Observational.Units.Pressure}";
            Observations.AirPressureDirection = weather.Observational.Observations.Pressure.Trend;
            Observations.AirPressureDirectionImageSource = UiHelpers.GetDirectionImage(Observations.AirPressureDirection);

            Observations.DewPointTopText = $"{weather.Observational.Observations.DewPoint.Temperature}°";
            Observations.DewPointDirection = weather.Observational.Observations.DewPoint.Trend;
            Observations.DewPointDirectionImageSource = UiHelpers.GetDirectionImage(Observations.DewPointDirection);

            Observations.DeltaTopText = $"{weather.Observational.Observations.DeltaT.Temperature}°";
            Observations.DeltaDirection = weather.Observational.Observations.DeltaT.Trend;
            Observations.DeltaDirectionImageSource = UiHelpers.GetDirectionImage(Observations.DeltaDirection);
        }

        /// <summary>
        /// The colour string must be a hex value that Color.FromHex accepts. It goes out in a
        /// messenger command and is also set directly as the app's bar background.
        /// </summary>
        private void SetHeroBackgroundColor(in string color)
        {
            _messenger.Send(new SetHeroBarBackgroundColorCommand(color));
            App.BarBackgroundColor = Color.FromHex(color);
        }
    }
}
