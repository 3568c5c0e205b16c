/*
 * Maps a stored sensitivity, counted in steps of 20, to a zero-based list index and back. For
 * example, "60" becomes 2 and 2 becomes "60".
 */
using System;
using System.Windows.Data;
using VSBase;
using VSBase.Log;

namespace WELTEVIA.Config.Converters
{
    class MotionDetectSensitivityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Integer division drops remainders, so 55 maps to 1 and is written back as 40.
                // Unparsable input is logged and gives -1.
                return int.Parse(value.ToString()) / 20 - 1;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return -1;
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                int newVal = (int.Parse(value.ToString()) + 1) * 20;
                return newVal.ToString();
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return 0;
            }
        }
    }
}
