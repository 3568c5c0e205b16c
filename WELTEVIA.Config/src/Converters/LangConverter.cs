/*
 * Maps a stored "0"/"1" setting to the checked state of a pair of toggles. A "cn" parameter owns
 * "0" and any other parameter owns "1".
 */
using System;
using System.Windows.Data;

namespace WELTEVIA.Config.Converters
{
    class LangConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Any parameter other than "cn" selects "1". A null parameter throws here, and the
                // catch turns that into false. For example, value "0" is true for "cn" and false
                // for any other parameter.
                string lang = parameter.ToString() == "cn" ? "0" : "1";
                if (value !=null && value.ToString() == lang)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string lang = parameter.ToString();
            // Unchecking returns the other toggle's value, so unchecking the "cn" toggle gives "1"
            // and unchecking any other gives "0". A null value counts as unchecked.
            if (value != null && Boolean.Parse(value.ToString()))
            {
                if (lang == "cn")
                {
                    return "0";
                }
                else
                {
                    return "1";
                }
            }
            else
            {
                if (lang == "cn")
                {
                    return "1";
                }
                else
                {
                    return "0";
                }
            }
        }
    }
}
