/*
 * Device description exchanged with native code: fixed-size ANSI string buffers, single-byte
 * counts and types, and two packed words. The Get methods read sub-ranges of those words by
 * passing a start and end position to Funs.GetData.
 */
using System.Runtime.InteropServices;

namespace Platform.NORRIDOR.SDKImport
{
    struct GPSDeviceInfo_S
    {
        /// <summary>
        /// Under the default ANSI struct marshalling, ByValTStr with SizeConst 64 reserves 64 bytes
        /// inline, one of them the terminator, so longer text is cut to 63.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string sVersion;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string sSerialNumber;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szDevIDNO;
        public short sDevType;
        public byte cFactoryType;
        public byte cFactoryDevType;
        public byte cDiskNum;
        public byte cChanNum;
        public byte cProtocol;
        /// <summary>
        /// The start and end pairs used below match these widths: positions 0–4 are five and 5–7
        /// are three.
        /// </summary>
        public byte data0;/*            : 5
                                        : 3*/
     
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)]
        public string cPlateNumber;
        /// <summary>
        /// Read as four ranges that together cover all 16 positions: 0, 1–7, 8 and 9–15.
        /// </summary>
        public short data1;/* : 1*/
        

        public int GetAudioCodec()
        {
            return (int)(Funs.GetData(data0, 0, 4));

        }

        public int GetDiskType()
        {
            return (int)(Funs.GetData(data0, 5, 7));
        }

        public int GetPlateUnicode()
        {
            return (int)(Funs.GetData((uint)data1, 0, 0));
        }

        public int GetPlateColor()
        {
            return (int)(Funs.GetData((uint)data1, 1, 7));
        }

        public int GetTimeZoneValid()
        {
            return (int)(Funs.GetData((uint)data1, 8, 8));
        }

        public int GetTimeZone()
        {
            return (int)(Funs.GetData((uint)data1, 9, 15));
        }
    }
}
