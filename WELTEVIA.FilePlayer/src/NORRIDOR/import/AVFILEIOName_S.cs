/*
 * Holds 16 alarm input name slots of 20 ANSI bytes each, plus a count and reserved text. It is
 * embedded in AVFILEGroup_S.
 */
using System;
using System.Runtime.InteropServices;

namespace WELTEVIA.FilePlayer.NORRIDOR.import
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct AVFILEIOName_S
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public IOName[] ioNames;
        public Int32 nCount;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string reserved;
    };
}
