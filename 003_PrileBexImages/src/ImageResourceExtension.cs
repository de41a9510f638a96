/*
 * XAML markup extension that turns a resource name, given as its content or as Source, into an
 * image source loaded from embedded resources.
 */
using System;
using System.Reflection;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrileBex.Images
{
    [ContentProperty(nameof(ImageResourceExtension.Source))]
    public class ImageResourceExtension : IMarkupExtension
    {
        public string Source { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // A missing Source yields null rather than an image source.
            if (Source == null)
            {
                return null;
            }

            // Passing a null assembly leaves the choice of assembly to ImageSource.FromResource.
            return Xamarin.Forms.ImageSource.FromResource(Source, (Assembly)null);
        }
    }
}
