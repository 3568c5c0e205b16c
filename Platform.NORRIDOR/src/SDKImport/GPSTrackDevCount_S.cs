/*
 * Sequential ANSI layout pairing a device count with per-device track-count entries.
 */
using System.Runtime.InteropServices;

namespace Platform.NORRIDOR.SDKImport
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct GPSTrackDevCount_S
    {
        public int nDevCount;
        /// <summary>
        /// Marshalled inline as exactly eight entries.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public SDKImport.GPSDevTrackCountInfo_S[] Info;
    }
}
