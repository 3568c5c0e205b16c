/*
 * Prism event reporting a download's outcome, identified by its handle and query type, as
 * Completed or Failed with error text.
 */
using Prism.Events;
using WELTEVIA.Fenrolia;

namespace WELTEVIA.DataCore.Events
{
    public class DownloadMsgEvent : PubSubEvent<DownloadMsgEventArgs>
    {
    }
    public class DownloadMsgEventArgs
    {
        public PlaybackQueryType DownloadType { get; set; }
        public int DownloadHandle { get; set; }
        public string ErrorMsg { get; set; }
        public MsgType MsgType { get; set; }
    }
}
