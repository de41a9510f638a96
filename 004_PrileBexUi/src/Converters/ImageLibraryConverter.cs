/*
 * Maps a file name to an embedded image resource in the assembly that contains Class, falling back
 * to empty.png. ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Reflection;

using PrileBex.Images;

using Xamarin.Forms;

namespace PrileBex.Ui.Converters
{
    public class ImageLibraryConverter : IValueConverter
    {
        private const string EmptyImageName = "empty.png";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // A name like "sun.png" becomes the resource "PrileBex.Images.sun.png". Null,
                // non-string and blank values skip to the fallback.
                if (value is string path && !string.IsNullOrWhiteSpace(path))
                {
                    return ImageSource.FromResource($"PrileBex.Images.{path}", typeof(Class).GetTypeInfo().Assembly);
                }
            }

            return ImageSource.FromResource($"PrileBex.Images.{EmptyImageName}", typeof(Class).GetTypeInfo().Assembly);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
