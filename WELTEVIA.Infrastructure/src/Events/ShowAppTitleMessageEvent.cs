using Prism.Events;

namespace WELTEVIA.Infrastructure.Events
{
    /// <summary>
    /// Show and click events share AppTitleMessageEventArg, so one payload type describes a message
    /// in both directions.
    /// </summary>
    public enum AppTitleMessageType
    {
        /// <summary>
        /// None is 0 and is the default MessageType of a new argument object.
        /// </summary>
        None,
        /// <summary>
        /// 正在对讲
        /// </summary>
        Talking
    }

    /// <summary>
    /// 在应用程序标题栏显示消息
    /// </summary>
    public class ShowAppTitleMessageEvent : PubSubEvent<AppTitleMessageEventArg> { }

    /// <summary>
    /// 应用程序标题栏消息点击事件。
    /// </summary>
    public class ClickAppTitleMessageEvent : PubSubEvent<AppTitleMessageEventArg> { }

    /// <summary>
    /// 应用程序标题栏消息事件参数
    /// </summary>
    public class AppTitleMessageEventArg
    {
        /// <summary>
        /// 消息类型
        /// </summary>
        public AppTitleMessageType MessageType { get; set; }

        /// <summary>
        /// 消息
        /// </summary>
        public string Message { get; set; }

        public bool Visible { get; set; }

        /// <summary>
        /// 用户自定义数据
        /// </summary>
        public object UserData { get; set; }
    }
}
