using System;

namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// One track point of a track query. Native code keeps only a pointer to the delegate, so the caller keeps it referenced
    /// while it is registered.
    /// </summary>
    internal delegate void FUNVehiTrackDataCB(ref GPSVehicleTrack_S vehicleTrack, IntPtr pUsr);
}
