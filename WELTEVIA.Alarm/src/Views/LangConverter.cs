/*
 * WPF value converters for the alarm views. One maps a stored language code to a check state, one
 * reads and writes a single bit of an integer flag value, and two shift numbers between stored and
 * displayed scales.
 */
using System;
using System.Windows.Data;

namespace WELTEVIA.Alarm.Views
{
    internal class LangConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Parameter "cn" looks for code "0", and any other parameter looks for "1". For
                // example, value "0" gives true with "cn" and false with "en". A null parameter
                // throws and is caught as false.
                var p = parameter.ToString();
                var lang = p == "cn" ? "0" : "1";

                if (value != null && value.ToString() == lang) return true;

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // There is no catch here, so a null parameter or a value other than "True"/"False"
            // throws. Checked returns the parameter's own code and unchecked returns the other, so
            // "cn" unchecked gives "1".
            var p = parameter.ToString();

            if (value != null && bool.Parse(value.ToString()))
            {
                if (p == "cn") return "0";
                return "1";
            }
            else
            {
                if (p == "cn") return "1";
                return "0";
            }
        }
    }

    internal class BitToCheckedConverter : IValueConverter
    {
        /// <summary>The flag value last shown, whose other bits ConvertBack keeps.</summary>
        int _value;

        public object Convert(object value, Type targetType, object parameter,
                              System.Globalization.CultureInfo culture)
        {
            // The parameter is a bit index. With value 5, parameter 2 tests 5 & 4 = 4 and returns
            // true, while parameter 1 tests 5 & 2 = 0 and returns false.
            var p = int.Parse(parameter.ToString());
            _value = int.Parse(value.ToString());
            return (_value & (int) Math.Pow(2, p)) == Math.Pow(2, p);
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                  System.Globalization.CultureInfo culture)
        {
            var p = int.Parse(parameter.ToString());
            // A null value yields 0 rather than the stored flags. Otherwise, with 5 last shown,
            // checking bit 1 returns 7 and unchecking bit 2 returns 1.
            if (value == null) return 0;

            // Sets or clears this bit in the value last shown; the other bits stay.
            return bool.Parse(value.ToString()) ? _value | (int) Math.Pow(2, p) : _value & ~(int) Math.Pow(2, p);
        }
    }

    internal class StringToIntDec1Converter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
                              System.Globalization.CultureInfo culture)
        {
            // Stored text "3" becomes index 2, and ConvertBack turns 2 back into "3". Non-numeric
            // input throws.
            return int.Parse(value.ToString()) - 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                  System.Globalization.CultureInfo culture)
        {
            return (int.Parse(value.ToString()) + 1).ToString();
        }
    }

    internal class MotionDetectSensitivityConverter: IValueConverter
    {
        /// <summary>
        /// value：转换器的输入值
        /// targetType：绑定目标属性的类型
        /// parameter：传递给转换器的参数。
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // This uses integer division: 60 gives 2, 50 gives 1, and anything below 20 gives
                // -1. Parse failures are logged and also return -1.
                return int.Parse(value.ToString()) / 20 - 1;
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
                return -1;
            }
        }

        /// <summary>
        /// value：与绑定目标类型大致相同的值
        /// targetType：就是要绑定目标的类型，返回的value型最好与该type一致。
        /// parameter：传递给转换器的参数。
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Index 2 becomes "60", so a stored 50 that is read and written back becomes 60.
                // On failure this returns the int 0, not a string.
                var str = (int.Parse(value.ToString()) +1) * 20;
                return str.ToString();
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
                return 0;
            }
        }
    }
}
