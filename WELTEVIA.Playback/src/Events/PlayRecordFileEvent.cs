/*
 * Prism event carrying the recording that a subscriber should play back.
 */
using Prism.Events;
using WELTEVIA.Fenrolia.Media;

namespace WELTEVIA.Playback.Events
{
    class PlayRecordFileEvent : PubSubEvent<PlayRecordFileEventArgs>
    {

    }
    class PlayRecordFileEventArgs
    {
        public RecordInfo RecordInfo { get; set; }
    }
}
