/*
 * Callback receiving a message code, an integer parameter and an opaque pointer.
 */
using System;

namespace WELTEVIA.FilePlayer.NORRIDOR.import
{
    internal delegate void ConvertCBFun(Int32 nMsg, Int32 nParam, IntPtr pUsr);
}
