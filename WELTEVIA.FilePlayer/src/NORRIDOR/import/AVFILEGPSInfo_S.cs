/*
 * Mirrors a native GPS sample with a validity flag, speed unit, heading, speed, longitude and
 * latitude. Pack = 1 removes all padding, so it spans 4+4+2+2+8+8+16 = 44 bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace WELTEVIA.FilePlayer.NORRIDOR.import
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    internal struct AVFILEGPSInfo_S
    {
        public Int32 bGpsValid;        /*0 -- invalid, 1 -- valid*/
        /// <summary>
        /// These values match ConstValue's AVFILE_SPEED_UNIT_KM (1) and AVFILE_SPEED_UNIT_MILE (2).
        /// </summary>
        public Int32 cSpeedUnit;       /*1 -- km d 2 -- mile*/
        public UInt16 usGpsAngle; /*0-360 gps angle*/
        public UInt16 usSpeed;    /*speed*/
        public Double dbJingDu;  /*longitude*/
        public Double dbWeiDu;   /*latitude*/
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Int32[] nReserve;
    };
}
