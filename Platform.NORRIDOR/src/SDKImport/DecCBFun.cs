using System;

namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// A frame decoded from a file: planar YUV, Y with its own stride, U and V sharing nUVStride. Native code keeps only a pointer to the delegate, so the caller keeps it referenced
    /// while it is registered.
    /// </summary>
    internal delegate void DecCBFun(int nFile, IntPtr pY, int nYStride, IntPtr pU, IntPtr pV, int nUVStride, int nWidth, int nHeight, long nStamp, int nType, IntPtr pUsr);
}
