/*
 * One 260-byte ANSI path slot, sized like ConstValue.MAX_PATH. Sixteen of these sit inside
 * AVFILEGroup_S.
 */
using System.Runtime.InteropServices;

namespace WELTEVIA.FilePlayer.NORRIDOR.import
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct FileCount
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string reserved;
    };
}
