/*
 * Prism event announcing the newly selected playback query type; leaving Track stops track
 * playback.
 */
using Prism.Events;
using WELTEVIA.Fenrolia;

namespace WELTEVIA.Playback.Events
{
    class QueryTypeSelectedChangedEvent : PubSubEvent<QueryTypeSelectedChangedEventArg> { }
    class QueryTypeSelectedChangedEventArg
    {
        public PlaybackQueryType QueryType { get; set; }
    }
}
