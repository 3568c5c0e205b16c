using System;
using System.Runtime.InteropServices;

namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// A data transmission alarm: the vehicle alarm record, followed by the transported data.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct GPSAlarmTPD_S
    {
        public GPSVehicleAlarm_S Alarm;
        public GPSTransPortData_S TPD;
    }
}
