using System;

namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// Raw live stream data as the device sends it. Native code keeps only a pointer to the delegate, so the caller keeps it referenced
    /// while it is registered.
    /// </summary>
    internal delegate void FUNRealDataCB(IntPtr pFrameBuf, int nFrameLen, int nFrameType, ulong llFrameStamp, IntPtr pUsr);
}
