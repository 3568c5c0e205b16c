/*
 * Terminal identity record in native layout: five fixed ANSI text fields, a watermark byte and
 * reserved text. Every field is byte-aligned, so the total is 20×4+10+1+9 = 100 bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace WELTEVIA.FilePlayer.NORRIDOR.import
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct AVFILETerminal_S
    {
        /// <summary>
        /// ByValTStr truncates longer strings and keeps room for the terminator, so a 20-byte field
        /// holds at most 19 characters.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string device_num;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string company_name;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string license_num;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string driver_name;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
        public string line_num;
        public Byte watermark;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string reserved;
    };
}
