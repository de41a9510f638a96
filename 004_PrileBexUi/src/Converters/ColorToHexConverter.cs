/*
 * One-way converter that formats a Color as a hex string through UiHelpers.GetHexString. Values
 * that are not a Color, including null, give null, and ConvertBack throws.
 */
using System;
using System.Globalization;

using Xamarin.Forms;

namespace PrileBex.Ui.Converters
{
    public class ColorToHexConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is Color color))
            {
                return null;
            }

            return UiHelpers.GetHexString(color);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
