/*
 * Defines the Prism pub-sub event and its argument, which carries only the view mode being asked
 * for.
 */
using Prism.Events;
using WELTEVIA.Infrastructure;

namespace WELTEVIA.Live.Events
{
    /// <summary>
    /// 请求视图变更：实时监控界面发出，工具栏选中对应的视图页，再由工具栏发出 ViewModeChangingEvent。
    /// </summary>
    public class RequestChangeViewModelEvent : PubSubEvent<RequestChangeViewModelEventArgs>
    {
    }

    public class RequestChangeViewModelEventArgs
    {
        public ViewModes ViewMode { get; set; }
    }
}
