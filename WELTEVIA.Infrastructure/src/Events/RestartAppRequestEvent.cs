using Prism.Events;

namespace WELTEVIA.Infrastructure.Events
{
    /// <summary>
    /// 重新启动应用程序请求。当应用程序请求重新启动时，发布此事件。
    /// </summary>
    public class RestartAppRequestEvent : PubSubEvent
    {
    }
}
