/*
 * Builds the page's day-2 moon/UV and day-3 forecast views in code, each bound by one property
 * path to whatever binding context it inherits once placed in a layout. Three static helpers each
 * create a fresh Label or Image with a single binding, and the builder returns them in a fixed
 * order with no layout applied.
 */
using Xamarin.Forms;

namespace PrileBex.Ui.Pages
{
    public partial class ForecastPage : BasePage
    {
        private View[] CreateDay2MoonToSunriseViews()
        {
            // Paths starting with Forecasts resolve through that property of the binding context,
            // while UvImageSource, RainForecastImageSource, WindyImageSource and
            // SunriseImageSource resolve on the context itself. A misspelled path raises no
            // exception and leaves the view blank.
            return new View[]
            {
                BoundLabel("Forecasts.Day2MoonTopText"),
                BoundLabel("Forecasts.Day2MoonTopDescription"),
                BoundImage("Forecasts.Day2MoonBottomImageSource"),
                BoundLabel("Forecasts.Day2MoonBottomText"),
                BoundLabel("Forecasts.Day2MoonBottomDescription"),
                BoundImage("Forecasts.Day2MoonImageSource"),
                BoundLabel("Forecasts.Day2MoonPhaseText"),
                BoundLabel("Forecasts.Day2MoonPercentage"),
                BoundImage("UvImageSource"),
                BoundLabel("Forecasts.Day2UvTopText"),
                BoundLabel("Forecasts.Day2UvBottomText"),
                BoundFormattedLabel("Forecasts.Day3Forecast"),
                BoundImage("Forecasts.Day3ImageSource"),
                BoundImage("Forecasts.Day3ImageOverlaySource"),
                BoundLabel("Forecasts.Day3Min"),
                BoundLabel("Forecasts.Day3Max"),
                BoundFormattedLabel("Forecasts.Day3RegionPrecisForecast"),
                BoundImage("RainForecastImageSource"),
                BoundLabel("Forecasts.Day3RainTopText"),
                BoundLabel("Forecasts.Day3RainBottomText"),
                BoundImage("WindyImageSource"),
                BoundLabel("Forecasts.Day3WindTopText"),
                BoundLabel("Forecasts.Day3WindBottomText"),
                BoundImage("SunriseImageSource"),
            };
        }

        private static Label BoundLabel(string path)
        {
            var label = new Label();
            label.SetBinding(Label.TextProperty, path);
            return label;
        }

        /// <summary>
        /// Binds FormattedText instead of Text, so the bound value must be a FormattedString.
        /// </summary>
        private static Label BoundFormattedLabel(string path)
        {
            var label = new Label();
            label.SetBinding(Label.FormattedTextProperty, path);
            return label;
        }

        /// <summary>
        /// Binds Image.Source, whose type is ImageSource.
        /// </summary>
        private static Image BoundImage(string path)
        {
            var image = new Image();
            image.SetBinding(Image.SourceProperty, path);
            return image;
        }
    }
}
