using System;

namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// Login result; nMsg is a LoginErrorCode. Native code keeps only a pointer to the delegate, so the caller keeps it referenced
    /// while it is registered.
    /// </summary>
    internal delegate void FUNLoginMsgCB(int nMsg, IntPtr pUsr);
}
