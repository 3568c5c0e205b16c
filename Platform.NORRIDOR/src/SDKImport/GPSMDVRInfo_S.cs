using System;
using System.Runtime.InteropServices;

namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// Details of the recorder in a vehicle: its number of alarm inputs and the company the vehicle
    /// belongs to.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct GPSMDVRInfo_S
    {
        public byte ucIoInNum;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string szVehiCampany;
    }
}
