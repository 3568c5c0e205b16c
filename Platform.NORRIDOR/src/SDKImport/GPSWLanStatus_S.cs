/*
 * Sequential ANSI layout of three integer status fields followed by an address in a fixed
 * 32-character buffer.
 */
using System.Runtime.InteropServices;

namespace Platform.NORRIDOR.SDKImport
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct GPSWLanStatus_S
    {
        public int nWLanActive;
        public int nWLanType;
        public int nWLanQuantity;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szWLanAddr;
    }
}
