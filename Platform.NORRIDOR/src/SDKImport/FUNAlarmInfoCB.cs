using System;

namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// An alarm record; pAlarm points at a GPSVehicleAlarm_S (or a longer record), nLength is its size. Native code keeps only a pointer to the delegate, so the caller keeps it referenced
    /// while it is registered.
    /// </summary>
    internal delegate void FUNAlarmInfoCB(IntPtr pAlarm, int nLength, IntPtr pUsr);
}
