using Prism.Events;
using WELTEVIA.Model;
using WELTEVIA.Model.DevParam;

namespace WELTEVIA.Config.Events
{
    /// <summary>
    /// 滚动到配置视图中指定项事件(参数：要定位的项类型)
    /// </summary>
    class ScrollToConfigItemEvent : PubSubEvent<ScrollToConfigItemEventArg>
    { }

    /// <summary>
    /// 滚动到配置视图中指定项事件参数
    /// </summary>
    class ScrollToConfigItemEventArg
    {
        /// <summary>
        /// 视图名称
        /// </summary>
        public string ViewName { get; set; }

        /// <summary>
        /// 项索引
        /// </summary>
        public int ItemIndex { get; set; }
    }

    /// <summary>
    /// 打开（设备参数配置）终端配置界面 事件
    /// </summary>
    public class ShowDeviceParamEvent : PubSubEvent<ShowDeviceParamEventArgs>
    {}

    /// <summary>
    /// 打开（设备参数配置）终端配置界面 事件参数
    /// </summary>
    public class ShowDeviceParamEventArgs
    {
        /// <summary>
        /// 配置文件路径
        /// </summary>
        public string ConfigFilePath { get; set; }
    }

    /// <summary>
    /// 终端执行配置请求完成结果事件
    /// </summary>
    public class DeviceConfigResultEvent : PubSubEvent<DeviceConfigResultEventArg>
    { }

    /// <summary>
    /// 设置设备配置请求结果事件
    /// </summary>
    public class DeviceResultEvent : PubSubEvent
    { }

    /// <summary>
    /// 终端执行配置请求完成结果事件参数
    /// </summary>
    public class DeviceConfigResultEventArg
    {
        /// <summary>
        /// 设备
        /// </summary>
        public Device Device { get; set; }
        /// <summary>
        /// 配置
        /// </summary>
        public IConfig Config { get; set; }
    }

}
