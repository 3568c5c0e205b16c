using System;
using System.Runtime.InteropServices;

namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// One device of the server's device list.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct GPSDevInfo_S
    {
        public int nID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szIDNO;
        /// <summary>
        /// GPS_DEV_TYPE marshals as its underlying type, so that type's size is part of this
        /// layout.
        /// </summary>
        public GPS_DEV_TYPE nDevType;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szSIMCard;
        /// <summary>
        /// A single byte. Alignment padding follows it, before the int nGroup.
        /// </summary>
        public byte ucChanNum;
        public int nGroup;
        public int nOnline;
        public GPSMDVRInfo_S gDVRInfo;
    }
}
