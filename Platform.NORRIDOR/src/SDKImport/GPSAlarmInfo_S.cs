using System;
using System.Runtime.InteropServices;

namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// One alarm as the server reports it: its id, type, the time it happened and the position at
    /// that time. Param and the three texts carry the details whose meaning depends on AlarmType.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct GPSAlarmInfo_S
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string guid;
        public GPSTime_S Time;
        public GPSTime_S srcTime;
        public short AlarmType;
        public short srcAlarmType;
        public short AlarmStartType;
        public byte cHandleStatus;
        public byte cReserve;
        public int AlarmInfo;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public int[] Param;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string szDesc;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string szImgFile;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string szReserve;
        public GPSVehicleGps_S Gps;
    }
}
