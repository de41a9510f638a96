/*
 * One-way converter from a hex string to a Xamarin.Forms Color via Color.FromHex. Any non-string
 * value, including null, yields null, and ConvertBack throws.
 */
using System;
using System.Globalization;

using Xamarin.Forms;

namespace PrileBex.Ui.Converters
{
    public class ColorFromHexConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is string hex))
            {
                return null;
            }

            return Color.FromHex(hex);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
