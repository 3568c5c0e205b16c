/*
 * Three signed 16-bit axis readings, x, y and z, packed into 6 bytes.
 */
namespace Platform.NORRIDOR.SDKImport {
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Windows;

    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]

    struct TJ_BinEncode_GSensor {
        public short x;
        public short y;
        public short z;
    }
}
