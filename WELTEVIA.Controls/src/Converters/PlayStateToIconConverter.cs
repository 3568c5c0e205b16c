/*
 * Picks the play button's VisualBrush icon from application resources according to a PlayStatus
 * value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using WELTEVIA.Fenrolia.Media;

namespace WELTEVIA.Controls.Converters
{
    class PlayStateToIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var v = (PlayStatus)value;
            switch (v)
            { 
                // BeforePlay and Playing both give icon_play, and Pause gives icon_pause. Any
                // other status gives icon_restore. A missing key or a resource that is not a
                // VisualBrush yields null through `as`.
                case PlayStatus.BeforePlay:
                    return Application.Current.Resources["icon_play"] as VisualBrush;
                case PlayStatus.Playing:
                    return Application.Current.Resources["icon_play"] as VisualBrush;
                case PlayStatus.Pause:
                    return Application.Current.Resources["icon_pause"] as VisualBrush;
            } 
            return Application.Current.Resources["icon_restore"] as VisualBrush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Whatever the input, ConvertBack always returns BeforePlay.
            return PlayStatus.BeforePlay;
        }
    }
}
