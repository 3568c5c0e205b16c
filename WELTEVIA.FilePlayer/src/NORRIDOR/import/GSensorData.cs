/*
 * Timestamped three-axis sample. Two padding bytes follow sn, so the native struct is 4+4+2+2+12 =
 * 24 bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace WELTEVIA.FilePlayer.NORRIDOR.import
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct GSensorData
    {
        public UInt32 sec;
        public UInt32 mSec;
        public UInt16 sn;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public UInt32[] xyzAcc;
    };
}
