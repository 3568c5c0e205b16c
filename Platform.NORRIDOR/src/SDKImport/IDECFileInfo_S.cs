/*
 * Sequential ANSI layout with two embedded SystemTime values for begin and end, followed by three
 * integer fields.
 */
using System.Runtime.InteropServices;

namespace Platform.NORRIDOR.SDKImport
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct IDECFileInfo_S
    {
        public SDKImport.SystemTime tmBeg;
        public SDKImport.SystemTime tmEnd;
        public int nChn;
        public int nRecType;
        public int nTotalMinSecond;
    }
}
