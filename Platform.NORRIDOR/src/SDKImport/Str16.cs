/*
 * Holds one string marshalled inline as a fixed 16-character buffer.
 */
namespace Platform.NORRIDOR.SDKImport {
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Windows;

    struct Str16 {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string Name;
    }
}
