/*
 * Native password record. Its 36-byte text buffer keeps at most 35 characters after marshaling,
 * followed by one reserved integer.
 */
using System;
using System.Runtime.InteropServices;

namespace WELTEVIA.FilePlayer.NORRIDOR.import
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct AVFILEPassword_S
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 36)]
        public string szPwd;
        public Int32 nReserve;  /*augument management interface using*/
    };
}
