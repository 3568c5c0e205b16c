/*
 * Adapts a HandyControl window to IWindow so a module can show on a chosen monitor. The
 * constructor places the window over that screen's bounds, converting pixels to WPF units, and
 * maximizes it once it is loaded. The other members pass Title, Content, Owner, Style and Closed
 * through to the window, and Show picks modal or modeless from IsModal.
 */
using System;
using System.Windows;
using Screen = System.Windows.Forms.Screen;

namespace WELTEVIAClient
{
    /// <summary>
    /// 多屏显示时承载模块的窗口：放在第 screenIndex 个屏幕上并最大化。
    /// </summary>
    public class WindowScreen : IWindow
    {
        private readonly HandyControl.Controls.Window _window;

        /// <summary>
        /// screenIndex must be within Screen.AllScreens; an index past the end throws after the
        /// window is created but before it is placed.
        /// </summary>
        public WindowScreen(int screenIndex)
        {
            _window = new HandyControl.Controls.Window();
            // 屏幕序号与 ModuleManager.Screens 相同，取自 Screen.AllScreens
            var bounds = Screen.AllScreens[screenIndex].Bounds;
            // Manual makes WPF use the Left and Top set below as the start position.
            _window.WindowStartupLocation = WindowStartupLocation.Manual;
            // 屏幕像素换算为 WPF 单位，缩放比例只取一次（每次读取都要查询 DPI）
            double scale = ScreenHelper.ScaleX;
            // A screen at pixel x 1920 under 144 DPI (scale 1.5) gives Left 1280; the same divisor
            // applies to Top, Width and Height.
            _window.Left = bounds.Left / scale;
            _window.Top = bounds.Top / scale;
            _window.Width = bounds.Width / scale;
            _window.Height = bounds.Height / scale;
            // 先放到该屏幕再最大化，窗口才会在该屏幕上铺满
            _window.Loaded += (s, e) => { _window.WindowState = WindowState.Maximized; };
        }

        public bool IsModal { get; set; }

        public string Title
        {
            get { return _window.Title; }
            set { _window.Title = value; }
        }

        public event EventHandler Closed
        {
            add { _window.Closed += value; }
            remove { _window.Closed -= value; }
        }

        public object Content
        {
            get { return _window.Content; }
            set { _window.Content = value; }
        }

        /// <summary>
        /// 不是 Window 的所有者按无所有者处理
        /// </summary>
        public object Owner
        {
            get { return _window.Owner; }
            set { _window.Owner = value as Window; }
        }

        public Style Style
        {
            get { return _window.Style; }
            set { _window.Style = value; }
        }

        public FrameworkElement Host
        {
            get { return _window; }
        }

        public void Show()
        {
            // ShowDialog blocks until the window closes; IsModal is read only here, so it must be
            // set before Show.
            if (IsModal)
                _window.ShowDialog();
            else
                _window.Show();
        }

        public void Close()
        {
            _window.Close();
        }
    }
}
