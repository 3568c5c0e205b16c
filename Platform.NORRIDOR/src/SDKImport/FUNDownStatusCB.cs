using System;

namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// Vehicle status download: type 1 carries a GPSVehicleState_S, 2 is failure, 3 is the end. Native code keeps only a pointer to the delegate, so the caller keeps it referenced
    /// while it is registered.
    /// </summary>
    internal delegate void FUNDownStatusCB(int nType, IntPtr pData, IntPtr pUsr);
}
