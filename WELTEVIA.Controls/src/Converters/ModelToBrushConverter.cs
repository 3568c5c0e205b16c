/*
 * Colours a model by the state of the device behind it. A vehicle uses its Device, and a camera
 * channel uses its DVR. Both paths share GetBrushByDevice.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media; 
using WELTEVIA.Fenrolia;
using WELTEVIA.Model;

namespace WELTEVIA.Controls.Converters
{
    public class ModelToBrushConverter : IValueConverter
    {
         SolidColorBrush normal = new SolidColorBrush(Color.FromRgb(35, 175, 255));
        SolidColorBrush offline = new SolidColorBrush(Color.FromRgb(175, 181, 188));
        SolidColorBrush alarm = new SolidColorBrush(Colors.Red);
        SolidColorBrush online = new SolidColorBrush(Color.FromRgb(28, 205, 65));
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A value that is not a BaseModel becomes null, and reading ModelType on it then
            // throws.
            BaseModel m= value as BaseModel;
            // A vehicle with no Device, or one that fails the Vehicle cast, falls through to the
            // normal brush.
            if (m.ModelType==ModelTypes.Vehicle)
            { 
                Vehicle veh = m as Vehicle;
                if (veh != null)
                {
                    if (veh.Device != null)
                    {
                        return GetBrushByDevice(veh.Device);
                    }
                }
            }
            else if (m.ModelType==ModelTypes.Camera)
            {
                // Camera-type models are used as VideoChannel directly, and the cast result is not
                // null-checked before DVR is read.
                VideoChannel ch = m as VideoChannel;
                return GetBrushByDevice(ch.DVR);
            }
            return normal;
        }

        private Brush GetBrushByDevice(Device dev)
        {
            // A missing device counts as offline here. In contrast, a vehicle without a device
            // never reaches this method and gets normal.
            if (dev == null) return offline;
            // Online is green, Offline is grey and Alarm is red. Unknown and any unlisted state
            // return the blue normal brush.
            switch (dev.State)
            {
                case DeviceStates.Unknown:
                    return normal;
                case DeviceStates.Online:
                    return online;
                case DeviceStates.Offline:
                    return offline;
                case DeviceStates.Alarm:
                    return alarm;
            }
            return normal;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
