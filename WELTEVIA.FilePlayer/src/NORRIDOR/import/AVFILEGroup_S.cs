/*
 * Describes a recording group in native layout: 16 file-path slots and 16 channel numbers, a
 * count, a start time, a duration, a type, and the embedded alarm input names.
 */
using System;
using System.Runtime.InteropServices;

namespace WELTEVIA.FilePlayer.NORRIDOR.import
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct AVFILEGroup_S
    {
        /// <summary>
        /// ByValArray fields are marshaled inline at a fixed length, so arrays sent to native code
        /// need 16 elements; a shorter array makes marshaling throw.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public FileCount[] szMulFile;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Int32[] arrChannel;
        public Int32 nFileNum;
        public SystemTime tmBegin;
        public Int32 nTotalMinSecond;
        public Int32 nFileType;        /*0- normal, 1- alarm*/
        public AVFILEIOName_S ioName;        /*name of alarm input*/
    }
}
