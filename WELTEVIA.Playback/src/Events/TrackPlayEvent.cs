/*
 * Playback states, and the Prism event sent for each played track point with its state; Pause
 * sends no point and Stop sends the first point.
 */
using Prism.Events;
using WELTEVIA.Model;

namespace WELTEVIA.Playback.Events
{
    enum TrackPlayState
    {
        None, Stop,Start,Playing,Pause
    }
    class TrackPlayEvent : PubSubEvent<TrackPlayEventArgs>
    { }
    class TrackPlayEventArgs
    {
        public GPSData GPS { get; set; }
        public TrackPlayState PlayState { get; set; }
    }
}
