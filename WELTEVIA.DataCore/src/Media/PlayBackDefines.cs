/*
 * Playback callbacks: decoded frames described by FrameInfo, the current play time within a
 * record's start and end span, and record query results with an ErrorCodes status.
 */
namespace WELTEVIA.DataCore.Media
{
    public delegate void VideoDecodingCallback(int playHandle, FrameInfo frameInfo, System.IntPtr data, int len); //解码后数据回调
    public delegate void RecordVideoPlayCallback(int playHandle, System.DateTime playTime, System.DateTime startTime, System.DateTime endTime);  //回放时间回调
    public delegate void RecordQueryCallback(string devID, WELTEVIA.Fenrolia.Media.RecordInfo record, WELTEVIA.Fenrolia.PlaybackQueryType queryType, ErrorCodes ec);// 查询回调  
}
