using System;
using System.Runtime.InteropServices;

namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// Sent after a device-info-changed alarm: the device record as it now stands.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct GPSDEVDevInfo_S
    {
        public GPSDevInfo_S Dev;
    }
}
