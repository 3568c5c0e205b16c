/*
 * Lists time-bar scale units, each with a display label attached through its Description
 * attribute.
 */
using System.ComponentModel;

namespace TimeBarVs
{
    public enum ScaleUnit
    {
        [Description("月")]
        Month,
        [Description("日")]
        Day,
        [Description("时")]
        Hour,
        [Description("分")]
        Minute,
        [Description("10分")]
        TenMinute
    }
}
