using System;

namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// A message of a live, talk, broadcast or playback channel. Native code keeps only a pointer to the delegate, so the caller keeps it referenced
    /// while it is registered.
    /// </summary>
    internal delegate void FUNRealMsgCB(int nMsg, IntPtr pUsr);
}
