/*
 * Prism event asking for a device and video channel to be selected and queried with a query type;
 * Begin and End give a time range, alongside the WithDateTime flag.
 */
using System;
using Prism.Events;
using WELTEVIA.Fenrolia;
using WELTEVIA.Model;

namespace WELTEVIA.Playback.Events
{
    class SelectDeviceAndQuery : PubSubEvent<SelectDeviceAndQueryArgs> { }
    class SelectDeviceAndQueryArgs
    {
        public Device Device { get; set; }
        public VideoChannel Channel { get; set; }
        public PlaybackQueryType QueryType { get; set; }
        public bool WithDateTime { get; set; }
        public DateTime Begin { get; set; }
        public DateTime End { get; set; }
    }
}
