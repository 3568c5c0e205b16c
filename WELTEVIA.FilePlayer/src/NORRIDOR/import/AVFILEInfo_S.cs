/*
 * Public, byte-packed header for a recorded file: start time, duration, channel, type, first and
 * last timestamps, and frame rate.
 */
using System;
using System.Runtime.InteropServices;

namespace WELTEVIA.FilePlayer.NORRIDOR.import
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct AVFILEInfo_S
    {
        public SystemTime tmBeg;
        public Int32 nTotalMinSecond;
        public Int32 nChannel;
        public Int32 nFileType; /*0- normal, 1- alarm*/
        /// <summary>
        /// With Pack = 1 these 64-bit fields can sit unaligned, and the native side must use the
        /// same packing.
        /// </summary>
        public UInt64 u64BegPts;
        public UInt64 u64EndPts;
        public Int32 nFrameRate;//前4个字节表示视频帧率gpsinfo中的reserve[0]表示ttxfile 的filetype 
    };
}
