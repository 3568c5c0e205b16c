/*
 * Prism event carrying a single GPS point, named Node, from filtered track query data.
 */
using Prism.Events;
using WELTEVIA.Model;

namespace WELTEVIA.Playback.Events
{
    class TrackQueryDataFilteredEvent : PubSubEvent<TrackQueryDataFilteredEventArg>
    { }
    class TrackQueryDataFilteredEventArg
    {
        public GPSData Node { get; set; }
    }
}
