using System;

namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// GPS data carried in a playback stream, with the stamp of its frame. Native code keeps only a pointer to the delegate, so the caller keeps it referenced
    /// while it is registered.
    /// </summary>
    internal delegate void FUNGPSInfoCB(IntPtr pGpsInfo, ulong llTimeStamp, IntPtr pUsr);
}
