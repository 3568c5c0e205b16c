using System;
using System.Runtime.InteropServices;

namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// One record file on a device or server, in the order RecordFileInfoNORRIDOR keeps it; the
    /// date fields and the begin and end seconds of the day are parsed offline.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct GPSFile_S
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string szFile;
        public byte bStream;
        public byte bRecording;
        public uint nFileOffset;
        public int nChnMask;
        public int nAlarmInfo;
        public int nYear;
        public int nMonth;
        public int nDay;
        public uint uiBegintime;
        public uint uiEndtime;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szDevIDNO;
        public int nChn;
        public uint nFileLen;
        public int nFileType;
        public int nLocation;
        public int nSvrID;
    }
}
