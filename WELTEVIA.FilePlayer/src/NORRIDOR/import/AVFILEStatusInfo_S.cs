/*
 * Vehicle status snapshot in native layout: eight single-byte fields, temperature and speed as
 * 16-bit values, then four reserved integers. That makes 8+2+2+16 = 28 bytes, with no padding
 * under Pack = 4.
 */
using System;
using System.Runtime.InteropServices;

namespace WELTEVIA.FilePlayer.NORRIDOR.import
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    internal struct AVFILEStatusInfo_S
    {
        public Byte AccStatus;
        public Byte Brake;
        public Byte Winker;
        public Byte TempValid;
        public Byte TempUnit;
        public Byte SpeedValid;
        public Byte SpeedUnit;
        public Byte AlarmIn;
        /// <summary>
        /// Signed, so values below zero fit.
        /// </summary>
        public Int16 Temperature;
        public Int16 speed;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Int32[] nReserve;
    };
}
