using System;
using System.Runtime.InteropServices;

namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// Data flow used today and this month, with the limits set for it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct GPSNetFlowStatistics_S
    {
        public float fFlowUsedToday;
        public float fFlowUsedMonth;
        public GPSNetFlowParam_S FlowParam;
    }
}
