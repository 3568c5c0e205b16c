/*
 * Turns a one-based number string into a zero-based index and back: "3" gives 2, and 2 gives "3".
 * Unparsable input throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace WELTEVIA.Config.Converters
{
    class StringToIntDec1Converter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return int.Parse(value.ToString()) - 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (int.Parse(value.ToString()) + 1).ToString();
        }
    }
}
