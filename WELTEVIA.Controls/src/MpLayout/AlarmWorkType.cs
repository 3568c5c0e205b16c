/*
 * Names the alarm workspace's three layouts; their values run 0, 1, 2 in declared order.
 */
namespace WELTEVIA.Controls.MpLayout
{
    /// <summary>
    /// 报警工作区的显示方式（视频/地图/两者），数值即模式选择框的序号
    /// </summary>
    public enum AlarmWorkType
    {
        VideoMode,
        MapMode,
        Both
    }
}
