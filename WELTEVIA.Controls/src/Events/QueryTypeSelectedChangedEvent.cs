/*
 * Prism pub/sub event that carries the newly selected playback query type from publishers to
 * subscribers through the event aggregator.
 */
using Prism.Events;
using WELTEVIA.Fenrolia;
using WELTEVIA.Model;

namespace WELTEVIA.Controls.Events
{
    /// <summary>
    /// 回放查询类型变化订阅和发布器
    /// </summary>
    class QueryTypeSelectedChangedEvent : PubSubEvent<QueryTypeSelectedChangedEventArg>
    {
    }

    /// <summary>
    /// 回放查询类型变化事件参数
    /// </summary>
    class QueryTypeSelectedChangedEventArg
    {
        public PlaybackQueryType QueryType { get; set; }
    }
}
