/*
 * Frame header of a 16-bit type and a 16-bit length, packed into 4 bytes, so a length cannot
 * exceed 65535.
 */
namespace Platform.NORRIDOR.SDKImport {
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Windows;

    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    struct TJ_BinFrame {

        public ushort dataType;

        public ushort dataLen;
    }
}
