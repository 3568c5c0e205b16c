/*
 * Picks the themed icon brush for an audio mode by looking up a fixed application resource key,
 * for use in one-way bindings.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using WELTEVIA.Infrastructure;

namespace WELTEVIAClient.Converters
{
    public class AudioModeToIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxing throws if the bound value is null or not an AudioMode.
            AudioMode mode= (AudioMode)value;
            switch (mode)
            {
                case AudioMode.Talk:
                    return Application.Current.Resources["icon_talk"] as VisualBrush;
                case AudioMode.Listen:
                    return Application.Current.Resources["icon_listen"] as VisualBrush;
                case AudioMode.Broadcast:
                    return Application.Current.Resources["icon_broadcast"] as VisualBrush;
                // Any other mode gets no icon; the as cast also yields null when a found resource
                // is not a VisualBrush.
                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
