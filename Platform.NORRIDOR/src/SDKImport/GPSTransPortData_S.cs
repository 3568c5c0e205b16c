/*
 * Sequential layout pairing a type code with an embedded configuration data structure.
 */
using System.Runtime.InteropServices;

namespace Platform.NORRIDOR.SDKImport
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct GPSTransPortData_S
    {
        public int nType;
        public SDKImport.GPSConfigData_S Data;
    }
}
