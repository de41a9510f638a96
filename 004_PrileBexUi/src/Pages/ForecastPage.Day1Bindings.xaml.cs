/*
 * Holds the binding paths for the first forecast day as static fields shared by every page
 * instance and created once when the type initializes. Most paths go through the nested Forecasts
 * object; the rain, wind, sunrise and sunset image sources bind straight to top-level view-model
 * properties. Paths resolve at runtime against whatever binding context the target element has.
 */
using PrileBex.Ui.Models;
using PrileBex.Ui.ViewModels;
using Xamarin.Forms;

namespace PrileBex.Ui.Pages
{
    public partial class ForecastPage
    {
        /// <summary>
        /// Prefixes the property name with the Forecasts segment to form a dotted path, so Day1Min
        /// becomes "Forecasts.Day1Min". Because callers pass nameof values, renaming a model
        /// property fails to compile instead of leaving a path that silently matches nothing.
        /// </summary>
        private static Binding Day1ForecastBinding(string property) =>
            new Binding($"{nameof(ForecastViewModel.Forecasts)}.{property}");

        /// <summary>
        /// Icon, overlay, temperature range and precis text for the day's summary.
        /// </summary>
        private static readonly Binding Day1ImageSourceBinding = Day1ForecastBinding(nameof(ForecastsModel.Day1ImageSource));
        private static readonly Binding Day1ImageOverlaySourceBinding = Day1ForecastBinding(nameof(ForecastsModel.Day1ImageOverlaySource));
        private static readonly Binding Day1MinBinding = Day1ForecastBinding(nameof(ForecastsModel.Day1Min));
        private static readonly Binding Day1MaxBinding = Day1ForecastBinding(nameof(ForecastsModel.Day1Max));
        private static readonly Binding Day1RegionPrecisForecastBinding = Day1ForecastBinding(nameof(ForecastsModel.Day1RegionPrecisForecast));

        /// <summary>
        /// This image source sits on the view model itself rather than under Forecasts, so it is
        /// built with a plain Binding. The two text bindings below it are per-day forecast values.
        /// </summary>
        private static readonly Binding RainForecastImageSourceBinding = new Binding(nameof(ForecastViewModel.RainForecastImageSource));
        private static readonly Binding Day1RainTopTextBinding = Day1ForecastBinding(nameof(ForecastsModel.Day1RainTopText));
        private static readonly Binding Day1RainBottomTextBinding = Day1ForecastBinding(nameof(ForecastsModel.Day1RainBottomText));

        private static readonly Binding WindyImageSourceBinding = new Binding(nameof(ForecastViewModel.WindyImageSource));
        private static readonly Binding Day1WindTopTextBinding = Day1ForecastBinding(nameof(ForecastsModel.Day1WindTopText));
        private static readonly Binding Day1WindBottomTextBinding = Day1ForecastBinding(nameof(ForecastsModel.Day1WindBottomText));

        private static readonly Binding SunriseImageSourceBinding = new Binding(nameof(ForecastViewModel.SunriseImageSource));
        private static readonly Binding Day1SunriseTopTextBinding = Day1ForecastBinding(nameof(ForecastsModel.Day1SunriseTopText));
        private static readonly Binding Day1SunriseBottomTextBinding = Day1ForecastBinding(nameof(ForecastsModel.Day1SunriseBottomText));

        private static readonly Binding SunsetImageSourceBinding = new Binding(nameof(ForecastViewModel.SunsetImageSource));
        private static readonly Binding Day1SunsetTopTextBinding = Day1ForecastBinding(nameof(ForecastsModel.Day1SunsetTopText));
        private static readonly Binding Day1SunsetBottomTextBinding = Day1ForecastBinding(nameof(ForecastsModel.Day1SunsetBottomText));

        /// <summary>
        /// Two moon entries, each with image, text and description, plus one standalone moon image
        /// source.
        /// </summary>
        private static readonly Binding Day1MoonTopImageSourceBinding = Day1ForecastBinding(nameof(ForecastsModel.Day1MoonTopImageSource));
        private static readonly Binding Day1MoonTopTextBinding = Day1ForecastBinding(nameof(ForecastsModel.Day1MoonTopText));
        private static readonly Binding Day1MoonTopDescriptionBinding = Day1ForecastBinding(nameof(ForecastsModel.Day1MoonTopDescription));
        private static readonly Binding Day1MoonBottomImageSourceBinding = Day1ForecastBinding(nameof(ForecastsModel.Day1MoonBottomImageSource));
        private static readonly Binding Day1MoonBottomTextBinding = Day1ForecastBinding(nameof(ForecastsModel.Day1MoonBottomText));
        private static readonly Binding Day1MoonBottomDescriptionBinding = Day1ForecastBinding(nameof(ForecastsModel.Day1MoonBottomDescription));
        private static readonly Binding Day1MoonImageSourceBinding = Day1ForecastBinding(nameof(ForecastsModel.Day1MoonImageSource));
    }
}
