/*
 * Date and time as eight 16-bit fields, year first, in the Win32 SYSTEMTIME order; 2-byte packing
 * gives 16 bytes with no padding.
 */
namespace Platform.NORRIDOR.SDKImport {
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Windows;

    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    struct SystemTime {
        public ushort wYear;
        public ushort wMonth;
        public ushort wDayOfWeek;
        public ushort wDay;
        public ushort wHour;
        public ushort wMinute;
        public ushort wSecond;
        public ushort wMilliseconds;
    }
}
