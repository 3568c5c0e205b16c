/*
 * Prism event delivering snapshot image bytes for a video channel, together with an untyped
 * UserParam object.
 */
using Prism.Events;
using WELTEVIA.Model;

namespace WELTEVIA.DataCore.Events
{
    public class DeviceSnapResultEvent : PubSubEvent<DeviceSnapResultEventArgs>
    {
    }
    public class DeviceSnapResultEventArgs
    {
        public byte[] ImageData { get; set; }
        public VideoChannel Channel { get; set; }
        public object UserParam { get; set; }
    }
}
