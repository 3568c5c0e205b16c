/*
 * A rectangle given as four 32-bit edges in left, top, right, bottom order, 16 bytes in all.
 */
using System;
using System.Runtime.InteropServices;

namespace WELTEVIA.FilePlayer.NORRIDOR.import
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct RECT
    {
        public Int32 left;

        public Int32 top;

        public Int32 right;

        public Int32 bottom;
    }
}
