using System;
using System.Runtime.InteropServices;

namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// How an alarm was handled: the alarm (guid, types, times), the device, the account that
    /// handled it, the way (0 command sent, 1 handled by hand) and the handling text.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct DevHandleAlarm_S
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string guid;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szDevIDNO;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szAccount;
        public int nHandleWay;
        public short AlarmType;
        public short AlarmStartType;
        public GPSTime_S Time;
        public GPSTime_S srcTime;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string szHandleInfo;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string szParam;
    }
}
