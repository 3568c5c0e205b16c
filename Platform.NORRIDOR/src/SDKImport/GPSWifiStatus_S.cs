/*
 * Sequential ANSI layout interleaving integers with two fixed 32-character string buffers; the
 * declared order defines each field's native offset.
 */
using System.Runtime.InteropServices;

namespace Platform.NORRIDOR.SDKImport
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct GPSWifiStatus_S
    {
        public int nWifiActive;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szWifiAP;
        public int nWifiQuantity;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szWifiAddr;
    }
}
