using System;
using System.Globalization;
using System.Windows.Data;

namespace WELTEVIA.Config.Converters
{
    /// <summary>
    /// Tests one bit of an integer flag field; the parameter is the bit index, e.g. 3 tests mask 8.
    /// </summary>
    class BitToCheckedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int bit = int.Parse(parameter.ToString());
            // Null or non-numeric values or parameters throw, as nothing is caught.
            return (int.Parse(value.ToString()) & (int)Math.Pow(2, bit)) == Math.Pow(2, bit);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int bit = int.Parse(parameter.ToString());
            if (value == null) return 0;
            // Returns only this bit's mask, not the whole field, e.g. bit 3 checked gives 8.
            return Boolean.Parse(value.ToString()) ? (int)Math.Pow(2, bit) : 0;
        }
    }
}
