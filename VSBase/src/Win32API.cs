using System;
using System.Runtime.InteropServices;

namespace VSBase
{
    /// <summary>
    /// user32 调用
    /// </summary>
    public static class Win32API
    {
        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern bool GetLastInputInfo(ref LASTINPUTINFO plii);
    }

    /// <summary>
    /// 最后一次输入的时间
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct LASTINPUTINFO
    {
        /// <summary>
        /// Must hold the struct size, as given by Marshal.SizeOf, before calling GetLastInputInfo,
        /// or the call fails.
        /// </summary>
        public int cbSize;
        /// <summary>
        /// System tick count, in milliseconds, at the last input event.
        /// </summary>
        public uint dwTime;
    }
}
