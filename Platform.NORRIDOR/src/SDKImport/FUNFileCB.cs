using System;

namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// One file found by a record search; pFile points at a GPSFile_S. Native code keeps only a pointer to the delegate, so the caller keeps it referenced
    /// while it is registered.
    /// </summary>
    internal delegate void FUNFileCB(IntPtr pFile, IntPtr pUsr);
}
