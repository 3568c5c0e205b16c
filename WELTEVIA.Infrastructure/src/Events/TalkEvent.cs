/*
 * Prism event; its TalkEventtArgs payload wraps a single Device.
 */
using Prism.Events;
using WELTEVIA.Model;

namespace WELTEVIA.Infrastructure.Events
{
    /// <summary>
    /// 请求与设备对讲
    /// </summary>
    public class TalkEvent : PubSubEvent<TalkEventtArgs> { }

    public class TalkEventtArgs
    {
        public Device Device { get; set; }
    }
}
