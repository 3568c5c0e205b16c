/*
 * Sequential ANSI layout pairing a fixed 32-character device identifier buffer with an embedded
 * GPS state structure.
 */
using System.Runtime.InteropServices;

namespace Platform.NORRIDOR.SDKImport
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct GPSVehicleState_S
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szDevIDNO;
        public SDKImport.GPSVehicleGps_S Gps;
    }
}
