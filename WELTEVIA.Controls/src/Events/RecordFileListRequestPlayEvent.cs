/*
 * Prism pub/sub event whose payload is the record file a client asks to play.
 */
using Prism.Events;
using WELTEVIA.Fenrolia.Media;

namespace WELTEVIA.Controls.Events
{
    /// <summary>
    /// 客户端播放录像文件请求
    /// </summary>
    class RecordFileListRequestPlayEvent : PubSubEvent<RecordFileListRequestPlayEventArgs>
    {
        /// <summary>
        /// A static slot for one subscription token, shared process-wide rather than held per
        /// instance.
        /// </summary>
        public static SubscriptionToken singleToken;
    }

    class RecordFileListRequestPlayEventArgs
    {
       public RecordInfo RecordInfo { get; set; }
    }
}
