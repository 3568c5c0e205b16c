/*
 * Prism event carrying a record query's record, an ErrorCodes status and the query type it belongs
 * to.
 */
using Prism.Events;
using WELTEVIA.DataCore;
using WELTEVIA.Fenrolia;
using WELTEVIA.Fenrolia.Media;

namespace WELTEVIA.Playback.Events
{
    class RecordQueryEvent : PubSubEvent<RecordQueryEventArgs>
    {
    }
    class RecordQueryEventArgs
    {
        public RecordInfo Record { get; set; }
        public ErrorCodes Process { get; set; }
        public PlaybackQueryType QueryType { get; set; }
    }
}
