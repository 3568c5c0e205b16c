/*
 * Holds a rectangle as four int edges, marshalled in field order with 2-byte packing.
 */
namespace Platform.NORRIDOR.SDKImport {
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Windows;

    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    struct RECT {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }
}
