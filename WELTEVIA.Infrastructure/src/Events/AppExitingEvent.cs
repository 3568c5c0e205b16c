using Prism.Events;

namespace WELTEVIA.Infrastructure.Events
{
    /// <summary>
    /// 应用程序退出。
    /// 除了由手动退出触发，还包括用户退出和系统关机引发的程序退出。
    /// </summary>
    public class AppExitingEvent : PubSubEvent
    {
    }
}
