using System;

namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// A message from the SDK with the user data given at registration (snapshot messages). Native code keeps only a pointer to the delegate, so the caller keeps it referenced
    /// while it is registered.
    /// </summary>
    internal delegate void FUNMsgCB(int nMsg, IntPtr pUsr);
}
