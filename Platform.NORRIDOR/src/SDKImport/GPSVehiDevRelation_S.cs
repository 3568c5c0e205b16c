/*
 * Sequential ANSI layout for one vehicle-device relation record: fixed-size strings, type codes,
 * single-byte flags, two integer coordinates and an embedded info structure. Field order and sizes
 * must stay as declared, since any change shifts every later offset.
 */
using System.Runtime.InteropServices;

namespace Platform.NORRIDOR.SDKImport
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct GPSVehiDevRelation_S
    {
        public int nID;
        /// <summary>
        /// Fixed inline buffer of 32 characters including the terminating null, so longer strings
        /// are truncated.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szVehiIDNO;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szDevIDNO;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string szSIMCard;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string szChnAttr;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string szIOInAttr;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string szIOOutAttr;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string szTempAttr;
        public int nMoudle;
        public int nDevType;
        public int nDevSubType;
        /// <summary>
        /// Under CharSet.Ansi each char field marshals as one byte.
        /// </summary>
        public char cMainDevFlag;
        public char cProtocol;
        public char cAudioCodec;
        public char cDiskType;
        public char cFactoryType;
        public char cFactoryDevType;
        public byte ucMapValid;
        public byte ucMapType;
        public int nOnline;
        public int nJingDu;
        public int nWeiDu;
        public SDKImport.GPSMDVRInfo_S gDVRInfo;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 60)]
        public string szRemarks;
    }
}
