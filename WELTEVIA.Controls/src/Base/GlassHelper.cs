/*
 * Extends the desktop-composition glass frame into a WPF window's client area. ExtendGlassFrame
 * checks that composition is on and that the window already has a handle. It then makes both the
 * WPF background and the HWND composition target transparent so the glass shows through, and
 * passes the Thickness to the native call as MARGINS.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace WELTEVIA.Controls.Base
{
    public class GlassHelper
    {

        /// <summary>
        /// PreserveSig = false turns a failing HRESULT into a thrown exception instead of a return
        /// code.
        /// </summary>
        [DllImport("dwmapi.dll", PreserveSig = false)]
        static extern void DwmExtendFrameIntoClientArea(IntPtr hwnd, ref MARGINS margins);

        [DllImport("dwmapi.dll", PreserveSig = false)]
        static extern bool DwmIsCompositionEnabled();

        /// <summary>
        /// 接管窗体区域以开启毛玻璃(控件面板)特效
        /// </summary>
        /// <param name="window">需要接管的窗体</param>
        /// <param name="margin">需要接管的区域</param>
        /// <returns></returns>
        public static bool ExtendGlassFrame(Window window, Thickness margin)
        {
            // Returns false with the window untouched when composition is off.
            if (!DwmIsCompositionEnabled()) return false;
            IntPtr hwnd = new WindowInteropHelper(window).Handle;
            if (hwnd == IntPtr.Zero) throw new InvalidOperationException("The Window must be shown before extending glass.");
            window.Background = Brushes.Transparent;

            var hwndSource = HwndSource.FromHwnd(hwnd);
            // Clearing only the WPF Background would still leave the composition target painting
            // an opaque colour over the glass.
            hwndSource.CompositionTarget.BackgroundColor = System.Windows.Media.Colors.Transparent;

            MARGINS m = new MARGINS(margin);
            DwmExtendFrameIntoClientArea(hwnd, ref m);
            return true;
        }
    }


    internal struct MARGINS
    {
        public int Left;
        public int Right;
        public int Top;
        public int Bottom;
        /// <summary>
        /// Each side is cast to int, which truncates: a Thickness of 2.7 becomes 2 pixels.
        /// </summary>
        public MARGINS(Thickness t)
        {
            Left = (int)t.Left;
            Right = (int)t.Right;
            Top = (int)t.Top;
            Bottom = (int)t.Bottom;
        }
    }
}
