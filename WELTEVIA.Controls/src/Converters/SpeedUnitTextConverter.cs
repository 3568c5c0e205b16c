/*
 * Converts both ways between a SpeedUnit and its localized label. Convert looks up the label for
 * the current language, and ConvertBack matches displayed text against those same labels.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using WELTEVIA.Infrastructure;
using WELTEVIA.Fenrolia;
using Localization = WELTEVIA.Infrastructure.Localization;

namespace WELTEVIA.Controls.Converters
{
    public class SpeedUnitTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var unit = (SpeedUnit)value;
            // This matches on the unit's name text. A name that is not listed is shown as the raw
            // name.
            switch (unit.ToString())
            {
                case "Kilometers":
                    return Localization.GetLanguageText("strSpeedUnitKM");
                case "Miles":
                    return Localization.GetLanguageText("strSpeedUnitMile");
                case "NauticalMiles":
                    return Localization.GetLanguageText("strSpeedUnitNauticalMile");
                default:
                    return unit.ToString();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Text is compared with the labels for the current language, so it must have been
            // produced in that language. Text that matches no label falls back to KM. A null value
            // throws on ToString.
            string str = value.ToString();
            if (str == Localization.GetLanguageText("strSpeedUnitKM")) return SpeedUnit.KM;
            else if (str == Localization.GetLanguageText("strSpeedUnitMile")) return SpeedUnit.Mile;
            else if (str == Localization.GetLanguageText("strSpeedUnitNauticalMile")) return SpeedUnit.NauticalMile;
            return SpeedUnit.KM;
        }
    }
}
