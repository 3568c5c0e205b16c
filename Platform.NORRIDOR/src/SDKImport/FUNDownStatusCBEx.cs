using System;

namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// Vehicle status download, extended form: the same types as FUNDownStatusCB. Native code keeps only a pointer to the delegate, so the caller keeps it referenced
    /// while it is registered.
    /// </summary>
    internal delegate void FUNDownStatusCBEx(int nType, IntPtr pData, IntPtr pUsr);
}
