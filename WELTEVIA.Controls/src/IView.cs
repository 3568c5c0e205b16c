/*
 * Its members match FrameworkElement's own, so a WPF view can implement it without extra code.
 */
using System.Windows;

namespace WELTEVIA.Controls
{
    public interface IView
    {
        object DataContext { get; set; }
        bool IsLoaded { get; }
        event RoutedEventHandler Loaded;
        event RoutedEventHandler Unloaded;
    }
}
