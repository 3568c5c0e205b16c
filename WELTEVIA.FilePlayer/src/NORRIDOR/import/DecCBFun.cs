/*
 * Receives decoded planar YUV pictures as separate Y, U and V pointers, where U and V share one
 * stride.
 */
using System;

namespace WELTEVIA.FilePlayer.NORRIDOR.import
{
    internal delegate void DecCBFun(Int32 nFile, IntPtr pY,
        Int32 nYStride, IntPtr pU, IntPtr pV, Int32 nUVStride,
        Int32 nWidth, Int32 nHeight, Int64 nStamp, Int32 nType, IntPtr pUsr);
}
