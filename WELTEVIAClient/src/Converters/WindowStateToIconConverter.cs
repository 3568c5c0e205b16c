/*
 * Chooses the window-button icon from the main window's current state rather than from the bound
 * value, which is never read.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace WELTEVIAClient.Converters
{
    class WindowStateToIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            switch (Application.Current.MainWindow.WindowState)
            {
                // Maximized shows icon_windowNormal and Normal shows icon_windowMax, while
                // Minimized shows icon_windowMin.
                case System.Windows.WindowState.Maximized:
                    return Application.Current.Resources["icon_windowNormal"] as VisualBrush;
                case System.Windows.WindowState.Minimized:
                    return Application.Current.Resources["icon_windowMin"] as VisualBrush;
                case System.Windows.WindowState.Normal:
                    return Application.Current.Resources["icon_windowMax"] as VisualBrush;
                default:
                    return null;
            }
        }

        /// <summary>
        /// One-way only; writing back returns null.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
