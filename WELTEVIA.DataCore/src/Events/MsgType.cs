/*
 * Outcome of a download as reported through DownloadMsgEventArgs: Completed or Failed.
 */
namespace WELTEVIA.DataCore.Events
{
    public enum MsgType
    {
        Completed,
        Failed
    }
}
