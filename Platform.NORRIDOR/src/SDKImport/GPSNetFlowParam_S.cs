using System;
using System.Runtime.InteropServices;

namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// Data flow limits of a device's SIM card: daily and monthly limits, the reminders and whether
    /// counting is on (flags are 1 for on).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct GPSNetFlowParam_S
    {
        public int nIsOpenFlowCount;
        public int nIsOpenDayFlowRemind;
        public int nIsOpenMonthFlwRemind;
        public float fDayLimit;
        public float fMonthLimit;
        public int nDayRemind;
        public int nMonthRemind;
        public int nMonthTotleDay;
    }
}
