/*
 * Mirrors a native record with one 32-character ANSI text field and four reserved integers, all
 * held inline with no pointers.
 */
using System.Runtime.InteropServices;

namespace WELTEVIA.FilePlayer.NORRIDOR.import
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct AVFILEFactory_S
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szFactory;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public int[] nReserve;
    };
}
