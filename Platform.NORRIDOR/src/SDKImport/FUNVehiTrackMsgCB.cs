using System;

namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// Track query progress; nMsg is a GPS_Download_MSG. Native code keeps only a pointer to the delegate, so the caller keeps it referenced
    /// while it is registered.
    /// </summary>
    internal delegate void FUNVehiTrackMsgCB(int nMsg, int nParam, IntPtr pUsr);
}
