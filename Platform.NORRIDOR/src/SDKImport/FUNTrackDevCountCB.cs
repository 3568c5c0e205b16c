using System;

namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// Track point counts per device; pCount points at a GPSTrackDevCount_S. Native code keeps only a pointer to the delegate, so the caller keeps it referenced
    /// while it is registered.
    /// </summary>
    internal delegate void FUNTrackDevCountCB(IntPtr pCount, IntPtr pUsr);
}
