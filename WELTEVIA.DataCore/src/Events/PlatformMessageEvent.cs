/*
 * Prism event wrapping a single WSDevicePlatformMessage in its Info property.
 */
using Prism.Events;
using WELTEVIA.Model;

namespace WELTEVIA.DataCore.Events
{
    public class PlatformMessageEvent : PubSubEvent<PlatformMessageEventArgs>
    {
    }
    public class PlatformMessageEventArgs
    {
        public WSDevicePlatformMessage Info { get; set; }
    }
}
