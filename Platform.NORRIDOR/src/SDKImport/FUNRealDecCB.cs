using System;

namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// A decoded planar YUV frame: Y has its own stride, U and V share nUVStride. Native code keeps only a pointer to the delegate, so the caller keeps it referenced
    /// while it is registered.
    /// </summary>
    internal delegate void FUNRealDecCB(IntPtr pY, int nYStride, IntPtr pU, IntPtr pV, int nUVStride, int nWidth, int nHeight, ulong nStamp, int nType, IntPtr pUsr);
}
