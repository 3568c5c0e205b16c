/*
 * Prism event carrying a track-query callback: the device, one GPS point, the queried time range
 * and a TrackQueryCallbackEventType value.
 */
using System;
using Prism.Events;
using WELTEVIA.DataCore.GPS;
using WELTEVIA.Model;

namespace WELTEVIA.Playback.Events
{
    class TrackQueryDataCallbackEvent : PubSubEvent<TrackQueryDataCallbackEventArgs> { }
    class TrackQueryDataCallbackEventArgs
    {
        public Device Dev { get; set; }
        public GPSData GPS { get; set; }
        public DateTime Begin { get; set; }
        public DateTime End { get; set; }
        public TrackQueryCallbackEventType EventType { get; set; }
    }
}
