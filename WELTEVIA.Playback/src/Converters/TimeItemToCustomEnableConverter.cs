/*
 * Enables a custom time-range input only when the selected time section is Custom; converting back
 * always reports Custom.
 */
using System;
using System.Windows.Data;
using WELTEVIA.Controls.UIItem;

namespace WELTEVIA.Playback.Converters
{
    public class TimeItemToCustomEnableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                return (TimeSection)value == TimeSection.Custom;
            }
            catch (Exception ex)
            {
                // A null or non-TimeSection value fails the cast, so the error is logged and the
                // control stays enabled.
                VSBase.Log.Logger.Exp(ex);
                return true;
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return TimeSection.Custom;
        }
    }
}
