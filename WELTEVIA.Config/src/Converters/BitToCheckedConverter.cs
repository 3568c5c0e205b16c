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
        /// <summary>The flag value last shown, whose other bits ConvertBack keeps.</summary>
        int _value;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int bit = int.Parse(parameter.ToString());
            // Null or non-numeric values or parameters throw, as nothing is caught.
            _value = int.Parse(value.ToString());
            return (_value & (int)Math.Pow(2, bit)) == Math.Pow(2, bit);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int bit = int.Parse(parameter.ToString());
            if (value == null) return 0;
            // Sets or clears this bit in the field last shown, e.g. bit 3 checked on 5 gives 13.
            return Boolean.Parse(value.ToString()) ? _value | (int)Math.Pow(2, bit) : _value & ~(int)Math.Pow(2, bit);
        }
    }
}
