/*
 * Returns true only for a string that is empty or whitespace, such as "  ". Null, non-blank text
 * and non-string values all give false. ConvertBack throws.
 */
using System;
using System.Globalization;

using Xamarin.Forms;

namespace PrileBex.Ui.Converters
{
    public class EmptyBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return false;
            }

            return value is string s && string.IsNullOrWhiteSpace(s);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
