using System;

namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// Alarm shield list download; pData points at the record of type nType. Native code keeps only a pointer to the delegate, so the caller keeps it referenced
    /// while it is registered.
    /// </summary>
    internal delegate void FUNDownArmShieldCB(int nType, IntPtr pData, IntPtr pUsr);
}
