/*
 * Native callback that passes a buffer pointer, its byte length and a timestamp.
 */
using System;

namespace WELTEVIA.FilePlayer.NORRIDOR.import
{
    internal delegate void BFrameCBFun(Int32 nFile, IntPtr pBFrame, Int32 nLen, UInt64 u64Pst, IntPtr pUsr);
}
