using System;

namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// Number of track points a track query found. Native code keeps only a pointer to the delegate, so the caller keeps it referenced
    /// while it is registered.
    /// </summary>
    internal delegate void FUNTrackCountCB(int nCount, IntPtr pUsr);
}
