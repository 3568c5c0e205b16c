/*
 * Receives a raw pointer, which must be read with Marshal.PtrToStructure into the matching struct.
 */
using System;

namespace WELTEVIA.FilePlayer.NORRIDOR.import
{
    internal delegate void FUNSearchCB(IntPtr pLog, IntPtr pUsr);
}
