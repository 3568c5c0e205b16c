/*
 * A one-way converter that maps a DeviceStates value to one of four brushes. ConvertBack returns
 * null, so bindings cannot write a state back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using WELTEVIA.Fenrolia;

namespace WELTEVIA.Controls.Converters
{
    public class DeviceStateToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This is a direct unboxing cast. A null value throws a NullReferenceException, and a
            // boxed value of another type throws an InvalidCastException, rather than falling back
            // to a colour.
            DeviceStates v = (DeviceStates)value;
            return GetBrushByDeviceState(v);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        /// <summary>
        /// The brushes are created once per converter instance, and that same instance is returned
        /// to every binding that uses this converter.
        /// </summary>
        private SolidColorBrush normal = new SolidColorBrush(Color.FromRgb(35, 175, 255));
        private SolidColorBrush offline = new SolidColorBrush(Color.FromRgb(175, 181, 188));
        private SolidColorBrush alarm = new SolidColorBrush(Colors.Red);
        private SolidColorBrush online = new SolidColorBrush(Color.FromRgb(28, 205, 65));
        private Brush GetBrushByDeviceState(DeviceStates state)
        {
            switch (state)
            {
                // Unknown and any value outside the listed cases both get the same blue "normal"
                // brush.
                case DeviceStates.Unknown:
                    return normal;
                case DeviceStates.Online:
                    return online;
                case DeviceStates.Offline:
                    return offline;
                case DeviceStates.Alarm:
                    return alarm;
                default:
                    return normal;
            }


        }
    }
}
