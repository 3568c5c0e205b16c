/*
 * Prism event whose payload carries a single Device, in its Dev property.
 */
using Prism.Events;
using WELTEVIA.Model;

namespace WELTEVIA.DataCore.Events
{
    public class DevStateChangedEvent : PubSubEvent<DevStateChangedEventArg>
    {

    }
    public class DevStateChangedEventArg
    {
        public Device Dev { get; set; }
    }
}
