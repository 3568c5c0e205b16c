using Prism.Events;
using WELTEVIA.Controls.Video;
using WELTEVIA.Fenrolia.Media;

namespace WELTEVIA.Live.Events
{
    /// <summary>
    /// 视频工具栏命令：工具栏发出，实时监控界面的视频窗格执行。
    /// </summary>
    public class VideoToolBarEvents : PubSubEvent<VideoToolBarEventArgs>
    {
    }

    /// <summary>
    /// 工具栏命令参数；只有与 Command 对应的那一项有意义。
    /// </summary>
    public class VideoToolBarEventArgs
    {
        public ToolBarCommandType Command { get; set; }

        /// <summary>
        /// 窗格数（VideoSplit）
        /// </summary>
        public int VideoWindowCount { get; set; }

        /// <summary>
        /// 码流模式（ChangeStreamMode）
        /// </summary>
        public VideoStreamMode StreamMode { get; set; }

        /// <summary>
        /// 码流类型（ChangeStreamType）
        /// </summary>
        public BitStreamTypes StreamType { get; set; }

        /// <summary>
        /// 画面比例（ChangeVideoAspectRatios）
        /// </summary>
        public AspectRatios VideoWH { get; set; }

        /// <summary>
        /// 音量 0-100（Volume）
        /// </summary>
        public object Volume { get; set; }
    }

    /// <summary>
    /// 视频工具栏命令类型
    /// </summary>
    public enum ToolBarCommandType
    {
        VideoSplit,
        ChangeStreamMode,
        ChangeStreamType,
        ChangeVideoAspectRatios,
        FullScreen,
        Listen,
        LocalRecord,
        SnapLocal,
        Talk,
        StopAll,
        Volume
    }
}
