/*
 * Sequential layout pairing a type code with an embedded vehicle alarm record.
 */
using System.Runtime.InteropServices;

namespace Platform.NORRIDOR.SDKImport
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct GPSVehicleTrack_S
    {
        public int nType;
        public SDKImport.GPSVehicleAlarm_S Alarm;
    }
}
