/*
 * Ties one query's integer handle to its query type, device, resource location and
 * RecordQueryCallback, so all of them travel in a single object.
 */
using WELTEVIA.Model;
using WELTEVIA.Fenrolia;
using WELTEVIA.Fenrolia.Media;
using WELTEVIA.DataCore;
using WELTEVIA.DataCore.Media;

namespace Platform.NORRIDOR
{
    class QueryTask
    {
        public int Handle { get; set; }
        public PlaybackQueryType QueryType { get; set; }
        public Device Device { get; set; }
        public ResourceLocation Location { get; set; }
        public RecordQueryCallback Callback { get; set; }
    }
}
