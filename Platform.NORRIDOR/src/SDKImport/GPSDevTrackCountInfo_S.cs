using System;
using System.Runtime.InteropServices;

namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// The number of track points found for one device.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct GPSDevTrackCountInfo_S
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szDevIDNO;
        public int nCount;
    }
}
