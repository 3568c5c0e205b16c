/*
 * One log entry in native layout: a time, a log category, an event code, a file flag and one
 * reserved integer.
 */
using System;
using System.Runtime.InteropServices;

namespace WELTEVIA.FilePlayer.NORRIDOR.import
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct AVFILELog_S
    {
        public SystemTime tmTime;
        public Int32 nLogType;
        public Int32 nType;
        /// <summary>
        /// By default a bool field marshals as a 4-byte Win32 BOOL, not as one byte.
        /// </summary>
        public bool bExistFile;
        public Int32 reserve;
    };
}
