using System;

namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// The end of a file being decoded. Native code keeps only a pointer to the delegate, so the caller keeps it referenced
    /// while it is registered.
    /// </summary>
    internal delegate void EndCBFun(int nMsg, IntPtr pUsr);
}
