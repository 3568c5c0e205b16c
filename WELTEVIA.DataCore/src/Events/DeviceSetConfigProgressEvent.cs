/*
 * Prism event reporting configuration of a device: the Device, an integer state, a progress value,
 * and error text.
 */
using Prism.Events;
using System;
using WELTEVIA.Fenrolia;
using WELTEVIA.Model;

namespace WELTEVIA.DataCore.Events
{
    public class DeviceSetConfigProgressEvent : PubSubEvent<DeviceSetConfigProgressEventArgs>
    {
    }
    public class DeviceSetConfigProgressEventArgs
    {
        public Device Device { get; set; }
        public int State { get; set; }
        public int Progress { get; set; }
        public string ErrorInfo { get; set; }
    }
}
