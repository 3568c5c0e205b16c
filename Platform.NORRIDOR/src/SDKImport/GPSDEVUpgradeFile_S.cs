using System;
using System.Runtime.InteropServices;

namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// Description of a device upgrade file. The callers only size a buffer with it, which the
    /// SDK fills and reads itself, so its content is kept as one opaque block.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct GPSDEVUpgradeFile_S
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public byte[] cData;
    }
}
