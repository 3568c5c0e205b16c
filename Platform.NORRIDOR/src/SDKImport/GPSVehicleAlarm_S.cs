/*
 * Sequential ANSI layout pairing a fixed 32-character device identifier buffer with an embedded
 * alarm info structure.
 */
using System.Runtime.InteropServices;

namespace Platform.NORRIDOR.SDKImport
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct GPSVehicleAlarm_S
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szDevIDNO;
        public SDKImport.GPSAlarmInfo_S Alarm;
    }
}
