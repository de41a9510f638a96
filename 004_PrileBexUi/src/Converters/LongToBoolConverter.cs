/*
 * Returns true only for a boxed long other than 0. Null, 0L and any other type, including a boxed
 * int such as 5, give false. ConvertBack throws.
 */
using System;
using System.Globalization;

using Xamarin.Forms;

namespace PrileBex.Ui.Converters
{
    public class LongToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return false;
            }

            return value is long l && l != 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
