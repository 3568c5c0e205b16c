/*
 * Native vehicle status record made of plain fields plus packed words: six 32-bit ones (d1, d2,
 * d4–d7) and one 16-bit one (d3). Get methods read each value by start and end position through
 * Funs.GetData, and some divide the raw number by 10 or 100. Within each 32-bit word, the ranges
 * the methods use cover positions 0–31 with no gaps or overlaps.
 */
using System;
using System.Runtime.InteropServices;

namespace Platform.NORRIDOR.SDKImport
{
    struct GPSVehicleGps_S
    {
        /// <summary>
        /// The nested GPSTime_S keeps its own packed layout; decode it with Time.GetValue.
        /// </summary>
        public GPSTime_S Time;
        public uint d1;
        public uint uiLiCheng;
        public uint d2;
        /// <summary>
        /// Both arrays here are marshalled inline with exactly four elements each.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public uint[] uiStatus;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Int16[] sTempSensor;
        public int nJingDu;
        public int nWeiDu;

        public Int16 nGaoDu;
        public Int16 d3;
        public int nParkTime;
        public uint d4;
        public uint d5;
        public uint d6;
        public uint d7;

        public float GetSpeed()
        {
            // Tenths: raw 655 in positions 0–13 gives 65.5.
            return (float)Funs.GetData(d1, 0, 13) / 10f;
        }

        public float GetYouLiang()
        {
            // Hundredths from positions 14–31: raw 4250 gives 42.5.
            return (float)Funs.GetData(d1, 14, 31) / 100f;
        }

        public uint GetHangXiang()
        {
            return Funs.GetData(d2, 0, 8);
        }

        public uint GetMapType()
        {
            return Funs.GetData(d2, 9, 11);
        }

        /// <summary>
        /// GPS_NETWORK_TYPE
        /// </summary>
        /// <returns></returns>
        public GPS_NETWOKR_TYPE GetNetWorkType()
        {
            // Positions 12–15 yield 0–15, cast straight to GPS_NETWOKR_TYPE; a C# enum cast
            // accepts values that have no matching member.
            return (GPS_NETWOKR_TYPE)(Funs.GetData(d2, 12, 15));
        }

        public float GetSpeedTachograph()
        {
            // Tenths from positions 16–29, the same scale as GetSpeed.
            return (float)Funs.GetData(d2, 16, 29) / 10f;
        }

        public uint GetReserve()
        {
            return Funs.GetData(d2, 30, 31);
        }

        public int GetSatellites()
        {
            // Casting the Int16 to uint sign-extends a negative value, but only positions 0–3 are
            // requested, which lie within the low 16.
            return (int)Funs.GetData((uint)d3, 0, 3);
        }

        public int GetusReserve()
        {
            return (int)Funs.GetData((uint)d3, 4, 15);
        }

        //LineID
        public uint GetLineID()
        {
            // Positions 0–28 hold the value; the three single positions above it are read by the
            // next three methods.
            return Funs.GetData(d4, 0, 28);
        }

        //Direction
        public uint GetDirection()
        {
            return Funs.GetData(d4, 29, 29);
        }

        //StationFlag
        public uint GetStationFlag()
        {
            return Funs.GetData(d4, 30, 30);
        }

        //StationStatus
        public uint GetStationStatus()
        {
            return Funs.GetData(d4, 31, 31);
        }

        //OBD_uiBatVol
        public float GetuiODBVotage()
        {
            // Tenths from positions 0–8: raw 125 gives 12.5.
            return (float)Funs.GetData(d5, 0, 8) / 10f; ;
        }

        //OBD_uiEngCollTemp
        public uint GetuiODBJQTemp()
        {
            return Funs.GetData(d5, 9, 15);
        }

        //OBD_uiErrCode
        public uint GetuiODBStatus()
        {
            return Funs.GetData(d5, 16, 21);
        }

        //OBD¼ÓËÙÌ¤°åÎ»ÖÃ
        public float GetuiODBJQMPos()
        {
            return (float)Funs.GetData(d5, 22, 31) / 10f; ;
        }

        //OBD_uiEngSpd
        public uint GetuiOBDRpm()
        {
            return Funs.GetData(d6, 0, 13);
        }

        //OBD_uiVehSpd
        public int GetuiOBDSpeed()
        {
            return (int)Funs.GetData(d6, 14, 21);
        }

        public uint GetuiODBReserve()
        {
            return Funs.GetData(d6, 22, 23);
        }

        public uint GetuiPeopleCur()
        {
            return Funs.GetData(d6, 24, 31);
        }

        public uint GetPeopleUp()
        {
            return Funs.GetData(d7, 0, 11);
        }

        public uint GetPeopleDown()
        {
            return Funs.GetData(d7, 12, 23);
        }

        public uint GetStationIndex()
        {
            return Funs.GetData(d7, 24, 31);
        }
    }
}
