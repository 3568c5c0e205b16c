using System;

namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// User data found in the decoded stream; nDataType tells what pUsrData holds. Native code keeps only a pointer to the delegate, so the caller keeps it referenced
    /// while it is registered.
    /// </summary>
    internal delegate void FUNDecUsrDataCB(IntPtr pUsrData, int nDataLen, int nDataType, IntPtr pUsr);
}
