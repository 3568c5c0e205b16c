using System;

namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// A message with one parameter (upload, download, query and configuration progress). Native code keeps only a pointer to the delegate, so the caller keeps it referenced
    /// while it is registered.
    /// </summary>
    internal delegate void FUNMsgCB2(int nMsg, int nParam, IntPtr pUsr);
}
