/*
 * Shows an OSD position as localized text and maps that text back to the position, so a two-way
 * binding can work with the translated names.
 */
using System;
using System.Windows.Data;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.LocalParam;

namespace WELTEVIAClient.Converters
{
    public class OSDPositionToTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            OSDPosition val = (OSDPosition)value;
            // The lookup key is the enum member name after "OSDPosition_", the same key
            // ConvertBack builds.
            return Localization.GetLanguageText("OSDPosition_"+val.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Tries each enum name in declared order; the first whose translation equals the text
            // wins, and no match returns null.
            string text = value.ToString();
            string[] names = Enum.GetNames(typeof(OSDPosition));
            foreach (var name in names)
            {
                string  val= Localization.GetLanguageText("OSDPosition_" + name);
                if (val == text)
                {
                 return Enum.Parse(typeof(OSDPosition),name);
                }
            }
            return null;
        }
    }
}
