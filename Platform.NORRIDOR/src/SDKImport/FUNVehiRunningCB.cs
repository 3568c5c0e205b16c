using System;

namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// Live position of a vehicle; pVehiRun points at a GPSVehicleState_S. Native code keeps only a pointer to the delegate, so the caller keeps it referenced
    /// while it is registered.
    /// </summary>
    internal delegate void FUNVehiRunningCB(IntPtr pVehiRun, IntPtr pUsr);
}
