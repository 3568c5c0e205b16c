using System;

namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// Reply to a command sent to a device; pMsg points at a GPSMCMsg_S. Native code keeps only a pointer to the delegate, so the caller keeps it referenced
    /// while it is registered.
    /// </summary>
    internal delegate void FUNMCMsgCB(IntPtr pMsg, IntPtr pUsr);
}
