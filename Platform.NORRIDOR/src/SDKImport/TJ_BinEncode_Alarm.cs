/*
 * Alarm record of four int fields followed by a fixed ANSI text buffer, packed to single bytes so
 * it is 144 bytes with no padding.
 */
namespace Platform.NORRIDOR.SDKImport {
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Windows;


    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    struct TJ_BinEncode_Alarm {
        public int alarm_type;
        /// <summary>
        /// 报警子类型，在attatchment中有详细定义
        /// </summary>
        public int sub_type;
        public int enable;
        public int reserve;
        /// <summary>
        /// This inline buffer takes 128 ANSI bytes, starting at offset 16.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]

        public string extdata;
    }
}
