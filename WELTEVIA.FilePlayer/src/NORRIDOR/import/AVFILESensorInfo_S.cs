/*
 * Accelerometer reading in native layout: three signed axis values and a unit code, taking 8
 * bytes, then 16 reserved bytes, 24 in all.
 */
using System;
using System.Runtime.InteropServices;

namespace WELTEVIA.FilePlayer.NORRIDOR.import
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    internal struct AVFILESensorInfo_S
    {
        public Int16 AccelerateX;
        public Int16 AccelerateY;
        public Int16 AccelerateZ;
        public Int16 Unit;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Int32[] nReserve;
    };
}
