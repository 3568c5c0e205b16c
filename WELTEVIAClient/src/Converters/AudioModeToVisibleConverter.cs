/*
 * Maps an AudioMode value to Visibility for WPF bindings, hiding the element only for
 * AudioMode.None; converting back is not supported and always yields null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using WELTEVIA.Infrastructure;

namespace WELTEVIAClient.Converters
{
    public class AudioModeToVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (AudioMode)value == AudioMode.None ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
