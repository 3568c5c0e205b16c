using System;
using System.Runtime.InteropServices;

namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// One device number in a list handed to the SDK (subscriptions, status queries).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct GPSDeviceIDNO_S
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szDevIDNO;
    }
}
