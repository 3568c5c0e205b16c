using Prism.Events;
using WELTEVIA.Fenrolia.Media;

namespace WELTEVIA.Controls.Events
{
    /// <summary>
    /// 通道播放状态发生改变订阅和发布器
    /// </summary>
    class PlayStatusChangedEvent : PubSubEvent<PlayStatusChangedEventArg>
    {
    }

    /// <summary>
    /// 通道播放状态发生改变事件参数
    /// </summary>
    class PlayStatusChangedEventArg
    {
        /// <summary>
        /// 回放状态
        /// </summary>
        public PlayStatus Status { get; set; }
    }
}
