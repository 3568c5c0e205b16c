/*
 * A Prism pub-sub event whose argument holds only the ViewModes value that the live view layout
 * should adopt.
 */
using Prism.Events;
using WELTEVIA.Infrastructure;

namespace WELTEVIA.Live.Events
{
    /// <summary>
    /// 视图模式切换（视频、地图、视频+地图）：工具栏发出，实时监控界面据此调整布局。
    /// </summary>
    public class ViewModeChangingEvent : PubSubEvent<ViewModeChangingEventArgs>
    {
    }

    public class ViewModeChangingEventArgs
    {
        public ViewModes ViewMode { get; set; }
    }
}
