/*
 * Colours a disk indicator green when a device's vehicle reports the disk present, and grey
 * otherwise. The ConverterParameter selects which disk is read. Each call creates a new brush.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using WELTEVIA.Model;

namespace WELTEVIA.Controls.Converters
{
    class DeviceToDiskStatusBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any exception, such as from a null Vehicle or Status, makes the converter return
            // null, so the binding gets no brush instead of failing.
            try
            {

                var device = value as Device;
                if (device != null)
                {
                    // A missing parameter or "0" reads DiskExists, and "1" reads Disk2Exists. Any
                    // other parameter falls through to return null. For example, parameter "1"
                    // with Disk2Exists true gives the green brush.
                    if (parameter == null || parameter.ToString() == "0")
                    {
                        // DiskExists is nullable; null and false both lead to grey.
                        if (device.Vehicle.Status.DiskExists != null && (bool)device.Vehicle.Status.DiskExists)
                        {
                            return new SolidColorBrush(Color.FromArgb(255, 28, 205, 25));

                        }
                        return new SolidColorBrush(Color.FromArgb(255, 175, 181, 188));
                    }
                    else if (parameter.ToString() == "1")
                    {
                        if (device.Vehicle.Status.Disk2Exists != null && (bool)device.Vehicle.Status.Disk2Exists)
                        {
                            return new SolidColorBrush(Color.FromArgb(255, 28, 205, 25));

                        }
                        return new SolidColorBrush(Color.FromArgb(255, 175, 181, 188));
                    }
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
