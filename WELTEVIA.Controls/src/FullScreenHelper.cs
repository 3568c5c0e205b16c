/*
 * Moves an element out of its parent into a borderless, maximized, topmost window owned by the
 * element's original window, and puts it back on exit. Full records the element's visual parent in
 * _items and the new window in _windows, both keyed by the element, and ExitFull reads both to
 * close the window and reattach the element. Only a ContentPresenter parent (through its templated
 * ContentControl), a Border or a Grid is detached and later restored. Pressing Escape or closing
 * the window goes through ExitFull and then raises ExitFullScr, while AfterFullScr is raised once
 * the window is shown. Exceptions are logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace WELTEVIA.Controls
{
    public static class FullScreenHelper
    {

        public static event Action<UIElement> ExitFullScr;
        public static event Action<UIElement> AfterFullScr;

        /// <summary>
        /// An entry here marks an element as currently full screen; it is added by Full and removed
        /// only by ExitFull.
        /// </summary>
        private static Dictionary<UIElement, DependencyObject> _items = new Dictionary<UIElement, DependencyObject>();
        private static Dictionary<UIElement, Window> _windows = new Dictionary<UIElement, Window>();

        public static void Full(UIElement element)
        {
            try
            {
                if (element == null || element as FrameworkElement == null) return;
                // A second Full on an element that is already full screen does nothing.
                if(_items.ContainsKey(element))return;

                Window win = Window.GetWindow(element);
                // The parent is read before detaching, because afterwards the element no longer
                // has one.
                DependencyObject parent = VisualTreeHelper.GetParent(element);

                _items.Add(element, parent);

                // Types are matched exactly with GetType(), so a class derived from Grid or Border
                // takes none of these branches.
                if (parent.GetType() == typeof(ContentPresenter))
                {
                    (((ContentPresenter)parent).TemplatedParent as ContentControl).Content = null;
                }
                else if (parent.GetType() == typeof(Border))
                {
                    ((Border)parent).Child = null;
                }
                else if (parent.GetType() == typeof(Grid))
                {
                    ((Grid)parent).Children.Remove(element);
                }

                Window w = new Window() { WindowStyle = WindowStyle.None, ShowInTaskbar=false};
                w.PreviewKeyDown += Win_PreviewKeyDown;
                w.Closed += Win_Closed;
                w.Content = element;
                w.Topmost = true;
                w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                w.Owner = win;
                // The element is stored in Tag so the key and close handlers can find it from the
                // sender window.
                w.Tag = element;
                w.WindowState = WindowState.Maximized;
                w.Show();
                _windows.Add(element, w);

                if(AfterFullScr!=null)AfterFullScr(element);
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        private static void Win_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Escape)
                {
                    // Escape exits from the window itself; closing the window does too. ExitFullScr
                    // is raised on these paths, not when ExitFull is called directly.
                    FullScreenHelper.ExitFull((sender as Window).Tag as UIElement);
                    // ExitFull has already removed the entries and unhooked Win_Closed before
                    // closing the window, so this is the only ExitFullScr raised for an Escape.
                    if (ExitFullScr != null) ExitFullScr((sender as Window).Tag as UIElement);
                }
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        private static void Win_Closed(object sender, EventArgs e)
        {
            try
            {
                Window w = sender as Window;
                UIElement element = w.Tag as UIElement;
                // The element is captured before deferring; the restore and the event then run
                // after the Closed event has finished.
                w.Dispatcher.BeginInvoke(new Action(() =>
                {
                    FullScreenHelper.ExitFull(element);
                    if (ExitFullScr != null) ExitFullScr(element);
                }));
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        public static void ExitFull(UIElement element)
        {
            try
            {
                // Both dictionaries must hold the element, so a repeated call or an element that
                // was never full screen is a no-op.
                if(element == null)return;
                if (!_items.ContainsKey(element)) return;
                if (!_windows.ContainsKey(element)) return;

                if (_windows[element] != null)
                {
                    // The window's content is cleared first so the element has no parent when it
                    // is reattached; WPF refuses to give an element a second parent.
                    _windows[element].Content = null;
                    // Unhooking before Close keeps Win_Closed from scheduling a second ExitFull
                    // and ExitFullScr.
                    _windows[element].Closed -= Win_Closed;
                    _windows[element].Close();
                    if (_items[element].GetType() == typeof(ContentPresenter))
                    {
                        (((ContentPresenter)_items[element]).TemplatedParent as ContentControl).Content = element;
                    }
                    else if (_items[element].GetType() == typeof(Border))
                    {
                        ((Border)_items[element]).Child = element;
                    }
                    else if (_items[element].GetType() == typeof(Grid))
                    {
                        ((Grid)_items[element]).Children.Add(element);
                    }

                    _items.Remove(element);
                    _windows.Remove(element);
                }
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }
    }

    internal class WindowFullScr : Window
    {
        public WindowFullScr()
        {
        }
    }
}
