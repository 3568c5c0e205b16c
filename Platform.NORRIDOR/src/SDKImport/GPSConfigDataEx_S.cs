using System;
using System.Runtime.InteropServices;

namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// A configuration file sent to a device: the first nLength bytes of the 2048-byte cBuffer hold
    /// it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct GPSConfigDataEx_S
    {
        public int nLength;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2048)]
        public byte[] cBuffer;
    }
}
