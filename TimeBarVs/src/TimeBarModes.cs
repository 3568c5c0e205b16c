/*
 * Two bar modes stored as a byte; Time is zero, the default.
 */
using System;

namespace TimeBarVs
{
    public enum TimeBarModes : byte
    {
        Time,
        Progress
    }
}
