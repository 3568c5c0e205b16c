/*
 * A Prism pub-sub event carrying the chosen vehicle; UCMessagesViewModel ignores a null argument
 * or a null Vehicle.
 */
using Prism.Events;
using WELTEVIA.Model;

namespace WELTEVIA.Live.Events
{
    /// <summary>
    /// 设备树上点选了车辆节点。
    /// </summary>
    public class VehicleNodeSelectedEvent : PubSubEvent<VehicleNodeSelectedEventArgs>
    {
    }

    public class VehicleNodeSelectedEventArgs
    {
        public Vehicle Vehicle { get; set; }
    }
}
