/*
 * Callback with a message code. Keep the delegate referenced while native code holds it.
 */
using System;

namespace WELTEVIA.FilePlayer.NORRIDOR.import
{
    internal delegate void EndCBFun(Int32 nMsg, IntPtr pUsr);
}
