/*
 * Builds the data templates for the forecast scroll's precis icons and time labels. Each template
 * binds its view's absolute layout bounds and its image or text to the bound item, and gets its
 * style from a lookup that checks page resources before application resources. The tinted variant
 * uses the same binding and style as the plain icon and adds an orange solid tint.
 */
namespace PrileBex.Ui.Pages
{
    using PrileBex.Core.Models;
    using PrileBex.Ui.Models;
    using FFImageLoading.Forms;
    using FFImageLoading.Transformations;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class MainPage : BasePage
    {
        private DataTemplate CreateForecastsScrollPrecisIconTemplate()
        {
            // The factory runs for every item view the template creates, so each view gets its own
            // bindings and tint transformation.
            return new DataTemplate(() =>
            {
                var image = new CachedImage();
                image.SetBinding(AbsoluteLayout.LayoutBoundsProperty, nameof(ForecastsScroll.LayoutBounds));
                image.SetBinding(CachedImage.SourceProperty, nameof(ForecastsScroll.ImageSource));
                // A missing key gives null, and the as cast then sets Style to null instead of
                // throwing.
                image.Style = FindForecastsScrollResource("StyleForecastScrollPrecisIcon") as Style;
                return image;
            });
        }

        private DataTemplate CreateForecastsScrollTintedIconTemplate()
        {
            return new DataTemplate(() =>
            {
                var image = new CachedImage();
                image.SetBinding(AbsoluteLayout.LayoutBoundsProperty, nameof(ForecastsScroll.LayoutBounds));
                image.SetBinding(CachedImage.SourceProperty, nameof(ForecastsScroll.ImageSource));
                image.Style = FindForecastsScrollResource("StyleForecastScrollPrecisIcon") as Style;

                // With EnableSolidColor, the image is filled with the hex colour. HexColor is null
                // if the resource is missing or is not a string.
                var tint = new TintTransformation
                {
                    EnableSolidColor = true,
                    HexColor = FindForecastsScrollResource("ColorHexOrange") as string
                };
                image.Transformations.Add(tint);
                return image;
            });
        }

        private DataTemplate CreateForecastsScrollTimeTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label();
                label.SetBinding(AbsoluteLayout.LayoutBoundsProperty, nameof(ForecastsScroll.LayoutBounds));
                label.HorizontalTextAlignment = TextAlignment.Center;
                label.Style = FindForecastsScrollResource("StyleForecastScrollRainText") as Style;
                label.SetBinding(Label.TextProperty, nameof(ForecastsScroll.Text));
                return label;
            });
        }

        /// <summary>
        /// Page resources take precedence over application resources with the same key. A key found
        /// in neither returns null.
        /// </summary>
        private object FindForecastsScrollResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            return null;
        }
    }
}
