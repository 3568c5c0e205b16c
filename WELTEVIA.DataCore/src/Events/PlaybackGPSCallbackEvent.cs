/*
 * Prism event pairing a Device with one GPSData point received during playback.
 */
using Prism.Events;
using WELTEVIA.Model;

namespace WELTEVIA.DataCore.Events
{
    public class PlaybackGPSCallbackEvent : PubSubEvent<PlaybackGPSCallbackEventArgs>
    {
    }
    public class PlaybackGPSCallbackEventArgs
    {
        public Device Device { get; set; }
        public GPSData GPS { get; set; }
    }
}
