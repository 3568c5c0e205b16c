using System;
using System.Runtime.InteropServices;

namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// A file uploaded to the server with its MD5, the kind of file and the devices it is meant
    /// for.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct GPSFile2SvrMD5Ex_S
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string szFileName;
        public int nFileLength;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string szMd5;
        public int nFileType;
        public int nProtocol;
        public int nFactoryType;
        public int nDevType;
        public int nDevSubType;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string szParam;
    }
}
