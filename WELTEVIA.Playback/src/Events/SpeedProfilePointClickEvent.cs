/*
 * Prism event carrying the GPS point clicked on the speed profile.
 */
using Prism.Events;
using WELTEVIA.Model;
namespace WELTEVIA.Playback.Events
{
    class SpeedProfilePointClickEvent : PubSubEvent<SpeedProfilePointClickEventArgs>
    {
    }
    class SpeedProfilePointClickEventArgs
    {
        public GPSData GPS { get; set; }
    }
}
