/*
 * Prism alarm event; DataEntry's subscriber reads Info.EventType and Info.Device, not the outer
 * EventType.
 */
using Prism.Events;
using WELTEVIA.Fenrolia;
using WELTEVIA.Model;

namespace WELTEVIA.DataCore.Events
{
    public class AlarmEvent : PubSubEvent<AlarmEventArgs>
    {

    }
    public class AlarmEventArgs
    {
        public EventType EventType { get; set; }
        public EventInfo Info { get; set; }
    }
}
