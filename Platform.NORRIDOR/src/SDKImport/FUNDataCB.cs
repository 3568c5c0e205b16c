using System;

namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// A block of data; nPos is its offset in the whole transfer. Native code keeps only a pointer to the delegate, so the caller keeps it referenced
    /// while it is registered.
    /// </summary>
    internal delegate void FUNDataCB(IntPtr pBuf, int nLen, int nPos, IntPtr pUsr);
}
