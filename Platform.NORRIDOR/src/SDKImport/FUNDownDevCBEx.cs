using System;

namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// Device list download: devices, groups and relations one record per call, then success or failure. Native code keeps only a pointer to the delegate, so the caller keeps it referenced
    /// while it is registered.
    /// </summary>
    internal delegate void FUNDownDevCBEx(DEV_DOWN_Type nType, IntPtr pData, IntPtr pUsr);
}
