using Prism.Events;
using WELTEVIA.Model;

namespace WELTEVIA.Controls.Events
{
    /// <summary>
    /// 通道播放订阅和发布器
    /// </summary>
    class ChannelPlay : PubSubEvent<ChannelPlayEventArg>
    {

    }

    /// <summary>
    /// 通道播放时间状态改变事件参数
    /// </summary>
    class ChannelPlayEventArg
    {
        /// <summary>
        /// 通道
        /// </summary>
        public VideoChannel VideoChannel { get; set; }

        /// <summary>
        /// 是否播放，如果播放则+播放状态样式，如果不播放则-播放状态样式
        /// </summary>
        public bool IsPlay { get; set; } = false;
    }
}
