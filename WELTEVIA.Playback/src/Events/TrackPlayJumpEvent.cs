/*
 * Prism event asking track playback to jump to the given GPS point.
 */
using Prism.Events;
using WELTEVIA.Model;

namespace WELTEVIA.Playback.Events
{
    class TrackPlayJumpEvent : PubSubEvent<TrackPlayJumpEventArgs>
    {
    }
    class TrackPlayJumpEventArgs
    {
        public GPSData GPS { get; set; }
    }
}
