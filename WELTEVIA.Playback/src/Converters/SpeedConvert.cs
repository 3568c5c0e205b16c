/*
 * Turns a raw speed bound from the view into display form, using the speed unit set in the first
 * stored device's GPS settings; converting back is not supported and yields null.
 */
using System;
using System.Linq;
using System.Windows.Data;
using WELTEVIA.DataCore;
using WELTEVIA.Infrastructure;
using WELTEVIA.Model;

namespace WELTEVIA.Playback.Converters
{
    public class SpeedConvert : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double speed = System.Convert.ToDouble(value[0]);

            // This needs at least one stored device, since First throws on an empty set.
            var spUnit = DataEntry.Instance.GetAll<Device>().First().GPS.SpeedUnit;
            return Helper.ConvertSpeedToLocal(spUnit, speed, true);
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
