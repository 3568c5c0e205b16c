/*
 * Prism event whose payload carries only the Device whose location it reports.
 */
using Prism.Events;
using WELTEVIA.Model;

namespace WELTEVIA.DataCore.Events
{
    public class DeviceLocationChangedEvent : PubSubEvent<DeviceLocationChangedEventArgs>
    {
    }
    public class DeviceLocationChangedEventArgs
    {
        public Device Device { get; set; }
    }
}
