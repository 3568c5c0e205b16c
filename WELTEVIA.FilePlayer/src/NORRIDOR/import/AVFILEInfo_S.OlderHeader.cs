/*
 * Mirrors a NORRIDOR recording-file header as an unsafe struct of primitive fields and fixed
 * buffers, so the arrays sit inline and the whole header is one flat block of memory. The start
 * time is split into separate int fields, plus a ushort for milliseconds. The two helpers
 * translate in opposite directions between the stored nFrameRate and a compact order code.
 */
using System;

namespace WELTEVIA.FilePlayer.NORRIDOR.import
{
    /// <summary>
    /// There is no StructLayout attribute, so the default sequential layout with natural alignment
    /// applies: thirteen ints fill bytes 0 to 51, four bytes follow, and the int buffer starts at
    /// 56, for 92 bytes in all.
    /// </summary>
    public unsafe struct AVFILEInfo_S
    {
        public int nCheckFlag;
        public int nStandType;//enum AVFILE_StandType_E
        public int nImgSize;//枚举AVFILE_Screen_E
        public int nCompression;//枚举AVFILE_Compression_E
        public int nBeginTimeYear;//开始时间  年
        public int nBeginTimeMonth;//开始时间  月
        public int nBeginTimeDay;//开始时间  日
        public int nBeginTimeHour;//开始时间   时
        public int nBeginTimeMinute;//开始时间   分
        public int nBeginTimeSecond;//开始时间   秒
        public int nTimeLength;//该次记录时长
        public int nFileLen;//该记录文件长度，单位为字节
        public int nFrameNum;//帧数
        public byte nChannelnum;//通道号
        public byte nRecordType;//记录类型
        public byte nFrameRate;//帧速
        public byte nImgQuality;//图像质量	
#   pragma warning disable //uy CS0649
        /// <summary>
        /// Inline block of four ints (16 bytes) at offsets 56 to 71, not a reference to a managed
        /// array.
        /// </summary>
        public fixed int nKeyframeCount[4];//nKeyframeCount[0] ,nKeyframeCount[1] 为关键帧个数 nKeyframeCount[2] ,nKeyframeCount[3] nAudioEcode 为音频信息
#   pragma warning restore
        public byte nAudioEcode;
        public byte nVersion;
        /// <summary>
        /// This one-byte buffer occupies offset 74, so one padding byte precedes wMSecBeginTime at
        /// 76, and ProCode is aligned to 80.
        /// </summary>
        public fixed byte arrConfig[1];




        public ushort wMSecBeginTime;//开始时间   毫秒	
        public int ProCode;//程序校验码，为了兼容其他设备文件格式不兼容的问题
        public ushort mIsApp;//强制检测，如果为1就会强制把这个保留学ušà
        public fixed byte Reserved1[2];
        public uint SizeReserved;

        /// <summary>
        /// Maps the frame rates 2, 3, 4, 10, 25 and 30 to codes 2 through 7. For example, 25 gives
        /// 6, while any other rate, such as 15, gives 0.
        /// </summary>
        public byte GetChannelOrder()
        {
            switch (nFrameRate)
            {
                case 2:
                    return 2;
                case 3:
                    return 3;
                case 4:
                    return 4;
                case 10:
                    return 5;
                case 25:
                    return 6;
                case 30:
                    return 7;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// Inverse of GetChannelOrder for codes 2 to 7; for example, 6 gives 25. Any other code,
        /// including the 0 returned for an unlisted rate, throws NotImplementedException, so an
        /// unlisted rate cannot make the round trip.
        /// </summary>
        public byte GetFrameRate(byte order)
        {
            switch (order)
            {
                case 2:
                    return 2;
                case 3:
                    return 3;
                case 4:
                    return 4;
                case 5:
                    return 10;
                case 6:
                    return 25;
                case 7:
                    return 30;
                default:
                    throw new NotImplementedException($"FrameRate order '{nFrameRate}' is not supported.");
            }
        }
    }
}
