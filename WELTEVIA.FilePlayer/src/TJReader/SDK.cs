/*
 * Binds the DiskRead native library with the Cdecl convention for a search session: open and quit
 * the session, get and free the unit list, and search and free a unit's record list. The two
 * structs mirror the native list items, and RecordItem_t can also build a display file name from
 * its own fields.
 */
#region

using System;
using System.Runtime.InteropServices;

#endregion

namespace WELTEVIA.FilePlayer.TJReader
{
    class SDK
    {
        private const string dllFile = "playersdk\\tj\\DiskRead.dll";

        /// <summary>
        /// Every import here declares Cdecl explicitly, unlike the libavplay bindings.
        /// </summary>
        [DllImport(dllFile, EntryPoint = "COMM_InitSearch", CallingConvention = CallingConvention.Cdecl)]
        internal static extern nint COMM_InitSearch();

        [DllImport(dllFile, EntryPoint = "COMM_QuitSearch", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int COMM_QuitSearch(nint pRdisk);

        [DllImport(dllFile, EntryPoint = "COMM_GetUnitList", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int COMM_GetUnitList(nint intPtrS, nint pUnitList);

        [DllImport(dllFile, EntryPoint = "COMM_FreeUnitList", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int COMM_FreeUnitList(nint pUnitList);

        [DllImport(dllFile, EntryPoint = "COMM_SearchUnitRecList", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int COMM_SearchUnitRecList(nint intPtrS, uint UnitNum, nint pRecList);

        [DllImport(dllFile, EntryPoint = "COMM_FreeUnitRecList", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int COMM_FreeUnitRecList(nint pRecList);

        ///结构体
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal struct RecordItem_t
        {
            /// <summary>
            /// With Pack = 8, the long sits at offset 0 and the six uints fill bytes 8 to 31, so
            /// Marshal.SizeOf reports 32.
            /// </summary>
            public long alarm_type;
            public uint record_id;
            public uint chn;
            public uint start_time;
            public uint end_time;
            public uint record_size;
            public uint record_type;

            /// <summary>
            /// For record_id 0x1234, (0x1234 &gt;&gt; 9) &amp; 0x7f is 9, so the name starts "09".
            /// With start_time 3600 and end_time 7200, the name continues
            /// "-010000-020000-1234-3600-7200-", followed by the record type, size and ".h264".
            /// </summary>
            public string GetRecordFileName()
            {
                var begin = DateTime.Parse("1970-01-01 00:00:00").AddSeconds(start_time);
                var end = DateTime.Parse("1970-01-01 00:00:00").AddSeconds(end_time);
                return $"{((record_id>>9)&0x7f).ToString("00")}-{begin.Hour.ToString("00")}{begin.Minute.ToString("00")}{begin.Second.ToString("00")}-{end.Hour.ToString("00")}{end.Minute.ToString("00")}{end.Second.ToString("00")}-{$"{record_id:X}"}-{start_time}-{end_time}-{record_type}-{record_size}.h264";
            }
        }
        /// <summary>
        /// There is no StructLayout attribute, so the default sequential layout gives two uints, 8
        /// bytes per item.
        /// </summary>
        internal struct UnitItem_t
        {
            public uint unit_id;
            public uint unit_time;
        }
    }
}
