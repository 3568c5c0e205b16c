using Prism.Events;
using VSBase;

namespace WELTEVIA.Model.Events
{
    // ReSharper disable once ClassWithVirtualMembersNeverInherited.Global
    /// <summary>
    /// GPS变化事件
    /// </summary>
    public class DeviceGPSChangedEvent : PubSubEvent<DeviceGPSChangedEventArgs>
    {
    }

    /// <summary>
    /// GPS变化事件参数
    /// </summary>
    public class DeviceGPSChangedEventArgs
    {
        /// <summary>
        /// 发生GPS变化的设备
        /// </summary>
        public Device Device { get; set; }
    }
}
