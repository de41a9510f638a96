using System;
using System.Globalization;
using PrileBex.Core.Helpers;
using Xunit;

namespace PrileBex.Core.Tests
{
    public class WeatherFormattingTests
    {
        [Fact]
        public void RainAmountSaysNoRainWithoutAChanceAndHasAnOpenLowestRange()
        {
            Assert.Equal("No rain", WeatherFormatting.GetRainfallAmount(0, 1, "-", 5));
            Assert.Equal("< 1mm", WeatherFormatting.GetRainfallAmount(30, null, "-", 1));
            Assert.Equal("5-10mm", WeatherFormatting.GetRainfallAmount(60, 5, "-", 10));
        }

        [Fact]
        public void MaxTileShowsTheForecastUntilTheObservationsPassItsTime()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            var day = new DateTime(2024, 1, 10);

            var before = WeatherFormatting.GetTemperatureMax(30, day.AddHours(15), 27.5, day.AddHours(13), day.AddHours(13), 27.5, day.AddHours(13));
            var after = WeatherFormatting.GetTemperatureMax(30, day.AddHours(15), 28.4, day.AddHours(15.5), day.AddHours(16), 28.4, day.AddHours(15.5));

            Assert.Equal(("30.0°", "Forecast max 3:00 PM", "27.5°", "Todays max 1:00 PM"), before);
            Assert.Equal(("28.4°", "Max at 3:30 PM"), (after.Item1, after.Item2));
        }

        [Fact]
        public void DirectionLettersBecomeWords()
        {
            Assert.Equal("North North East", WeatherFormatting.GetLongDirectionText("NNE"));
            Assert.Equal("CALM", WeatherFormatting.GetLongDirectionText("CALM"));
        }
    }
}
