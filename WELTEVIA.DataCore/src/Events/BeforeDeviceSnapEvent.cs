/*
 * Prism event whose payload carries only the Device involved.
 */
using Prism.Events;
using WELTEVIA.Model;

namespace WELTEVIA.DataCore.Events
{
    public class BeforeDeviceSnapEvent : PubSubEvent<BeforeDeviceSnapEventArg>
    {
    }
    public class BeforeDeviceSnapEventArg
    {
        public Device Device { get; set; }
    }
}
