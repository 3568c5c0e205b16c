/*
 * Prism event reporting a device upgrade: the Device, a progress number, the DeviceUpgradeProcess
 * stage, error text, and the integer handle of the operation.
 */
using Prism.Events;
using System;
using WELTEVIA.Fenrolia;
using WELTEVIA.Model;

namespace WELTEVIA.DataCore.Events
{
    public class DeviceUpdateProgressEvent : PubSubEvent<DeviceUpdateProgressEventArgs>
    {
    }

    public class DeviceUpdateProgressEventArgs
    {
        public Device Device { get; set; }
        public int Progress { get; set; }
        public DeviceUpgradeProcess UpdateState { get; set; }
        public string ErrorInfo { get; set; }
        public int Handle { get; set; }
    }
}
