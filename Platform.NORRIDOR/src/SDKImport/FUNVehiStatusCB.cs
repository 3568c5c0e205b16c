using System;

namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// nCount vehicle states back to back in pBuffer, with one online flag byte each in pOnline. Native code keeps only a pointer to the delegate, so the caller keeps it referenced
    /// while it is registered.
    /// </summary>
    internal delegate void FUNVehiStatusCB(IntPtr pBuffer, IntPtr pOnline, int nCount, IntPtr pUsr);
}
