using System;
using System.Runtime.InteropServices;

namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// Where the server's web application answers.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct GPSAppInfo_S
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string szWebApp;
        public int nWebPort;
    }
}
