using System;

namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// Server application info download; type 1 carries a GPSAppInfo_S. Native code keeps only a pointer to the delegate, so the caller keeps it referenced
    /// while it is registered.
    /// </summary>
    internal delegate void FUNDownAppInfoCB(int nType, IntPtr pData, IntPtr pUsr);
}
