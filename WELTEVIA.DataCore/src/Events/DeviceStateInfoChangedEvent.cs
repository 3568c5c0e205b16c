/*
 * Prism event whose payload carries only the Device whose state information changed.
 */
using Prism.Events;
using WELTEVIA.Model;

namespace WELTEVIA.DataCore.Events
{
    public class DeviceStateInfoChangedEvent : PubSubEvent<DeviceStateInfoChangedEventArgs>
    {
    }
    public class DeviceStateInfoChangedEventArgs
    {
        public Device Device { get; set; }
    }
}
