/*
 * Prism event carrying only the integer handle of the playback concerned.
 */
using Prism.Events;

namespace WELTEVIA.DataCore.Events
{
    public class PlaybackFinishedEvent : PubSubEvent<PlaybackFinishedEventArg>
    {
    }
    public class PlaybackFinishedEventArg
    {
        public int PlayHandle { get; set; }
    }
}
