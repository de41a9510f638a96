using System.IO;
using System.Reflection;
using System.Threading;

using PrileBex.Images;

using Xamarin.Forms;
using Xunit;

namespace PrileBex.Images.Tests
{
    public class ImageResourceHelperTests
    {
        // The way the Ui asks for an image: ImageLibraryConverter builds this source from a name.
        private static Stream Open(string name)
        {
            var source = (StreamImageSource)ImageSource.FromResource($"PrileBex.Images.{name}", typeof(Class).GetTypeInfo().Assembly);
            return source.Stream(CancellationToken.None).Result;
        }

        [Fact]
        public void PrecisCodeByDayAndByNightGivesTheWeatherPageImages()
        {
            var code = "fine";
            var day = ImageResourceHelper.GetPrecisCodeImage(in code, false);
            var night = ImageResourceHelper.GetPrecisCodeImage(in code, true);
            var forecastNight = ImageResourceHelper.GetPrecisCodeForecastImage(code, isNight: true);
            var forecast = code.GetPrecisCodeForecastImage();
            var overlay = "wind".GetPrecisOverlayCodeImage();

            Assert.Equal(new[] { "fine.png", "fine-night.png", "fine-night.png", "forecast-fine.png", "overlay-wind.png" },
                new[] { day, night, forecastNight, forecast, overlay });
            foreach (var name in new[] { day, night, forecast, overlay })
            {
                using var stream = Open(name);
                Assert.NotNull(stream);
            }
        }

        [Fact]
        public void UnknownCodeFallsBackToTheEmptyImage()
        {
            var name = "no-such-code".GetPrecisCodeForecastImage();

            Assert.Equal("empty.png", name);
            using var stream = Open(name);
            Assert.NotNull(stream);
        }
    }
}
