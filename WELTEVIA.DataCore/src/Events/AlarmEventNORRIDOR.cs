/*
 * Prism event carrying a device number, a raw integer event type with its text form, and the event
 * time.
 */
using Prism.Events;
using System;

namespace WELTEVIA.DataCore.Events
{
    public class AlarmEventNORRIDOR : PubSubEvent<AlarmEventNORRIDORArg>
    {
    }
    public class AlarmEventNORRIDORArg
    {
        public string DeviceNo { get; set; }
        public int EventType { get; set; }
        public string EventTypeStr { get; set; }
        public DateTime EventTime { get; set; }
    }
}
