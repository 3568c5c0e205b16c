/*
 * Describes one frame handed over by native code: a timestamp, a pointer to unmanaged data, three
 * size counts and a type code.
 */
using System;
using System.Runtime.InteropServices;

namespace WELTEVIA.FilePlayer.NORRIDOR.import
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct AVFILEFrame_S
    {
        public UInt64 u64Pts;
        /// <summary>
        /// Being an IntPtr, this field is 4 or 8 bytes, so the struct's size and later offsets
        /// depend on process bitness.
        /// </summary>
        public IntPtr pU8Data;
        public UInt32 u32DataSize;
        public UInt32 u32FrmSize;
        public UInt32 u32PackSize;
        public UInt32 u32Type; /*0 -- I frmae, 1 -- P frame, 2 -- audio frame, 3 -- INFO frame*/
    };
}
