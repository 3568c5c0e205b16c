using System;

namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// One frame of a playback stream. Native code keeps only a pointer to the delegate, so the caller keeps it referenced
    /// while it is registered.
    /// </summary>
    internal delegate void FUNFrameDataCB(IntPtr pFrameBuf, int nFrameLen, int nFrameType, ulong llFrameStamp, IntPtr pUsr);
}
