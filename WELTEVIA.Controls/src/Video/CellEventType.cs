/*
 * Names the events a video cell or cell grid raises, so a receiver can branch on the kind; the
 * values count from 0 in declared order.
 */
namespace WELTEVIA.Controls.Video
{
    /// <summary>
    /// 视频窗口（UCVideoCell）及窗口网格（UCCellGrid）发出的事件类型
    /// </summary>
    public enum CellEventType
    {
        MouseDown,
        DoubleClick,
        IconClick,
        PlayModeChanged,
        PlayStoped,
        StopDevice,
        StopAllRequest,
        OpenSound,
        ButtonStopClick,
        AllStopped,
        ChannelCheckedChanged,
        SelectDownloadSection,
        RequestPlayback
    }
}
