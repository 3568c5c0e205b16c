using Prism.Events;
using WELTEVIA.Model;

namespace WELTEVIA.Live.Events
{
    /// <summary>
    /// 设备树上点选了车辆（DVR）或通道（Channel）节点；其他节点两项都为 null。
    /// </summary>
    public class DeviceNodeSelectedEvent : PubSubEvent<DeviceNodeSelectedEventArgs>
    {
    }

    public class DeviceNodeSelectedEventArgs
    {
        /// <summary>
        /// 车载设备
        /// </summary>
        public Device DVR { get; set; }

        /// <summary>
        /// 通道
        /// </summary>
        public VideoChannel Channel { get; set; }
    }
}
