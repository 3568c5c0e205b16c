/*
 * Gives the localized tooltip text for the play button according to PlayStatus. Its mapping
 * matches the icon converter's, so the tooltip agrees with the icon shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using WELTEVIA.Fenrolia.Media;
using WELTEVIA.Infrastructure;

namespace WELTEVIA.Controls.Converters
{
    class PlayStateToPlayToolTipConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var v = (PlayStatus)value;
            switch (v)
            {
                // BeforePlay and Playing use "strPlay", and Pause uses "strPause". Any other
                // status falls through to "strPlayNormalSpeed".
                case PlayStatus.BeforePlay:
                    return this.GetLangText("strPlay");
                case PlayStatus.Playing:
                    return this.GetLangText("strPlay");
                case PlayStatus.Pause:
                    return this.GetLangText("strPause");
            }
            return this.GetLangText("strPlayNormalSpeed");
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
