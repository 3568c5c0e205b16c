/*
 * Per-frame callback carrying a device context, picture and window sizes, and a mirror mode.
 */
using System;

namespace WELTEVIA.FilePlayer.NORRIDOR.import
{
    internal delegate void DisplayCBFun(Int32 nFile, IntPtr hDc, Int32 nWidth, Int32 nHeight, Int64 nStamp, Int32 nWndWidth, Int32 nWndHeight, Int32 nMirrorMode, IntPtr pUsr);
}
