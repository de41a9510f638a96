/*
 * Negates anything whose text parses as a boolean: true gives false, and the string "false" gives
 * true. Null returns null, other unparsable values come back unchanged, and ConvertBack throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PrileBex.Ui.Converters
{
    public class InverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            if (bool.TryParse(value.ToString(), out bool result))
            {
                return !result;
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
