/*
 * Native GPS record in the default sequential layout, so field order and sizes must match the
 * native side, with nReserve marshalled inline as exactly four ints.
 */
using System;
using System.Runtime.InteropServices;

namespace Platform.NORRIDOR.SDKImport
{
    struct AVFILEGPSInfo_S
    {
        public byte bGpsValid;     //  GPSÊý¾ÝÊÇ·ñÓÐÐ§
        public byte cSpeedUnit;    //  ÏòÏÂÒÆ¶¯Æß¸öÐ¡ÊýµãÒÔºóµÚ1Î»
        public UInt16 usGpsAngle;   //  GPSÐÐ½ô½Ç¶È
        public UInt16 usSpeed;      //  GPSÐÐ½ôËÙ¶È
        public double dbJingDu;
        public double dbWeiDu;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public int[]nReserve;
    }
}
