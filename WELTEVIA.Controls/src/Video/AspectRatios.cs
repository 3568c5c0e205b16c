/*
 * Chooses how video is scaled in a cell; Fill, value 0, is the default.
 */
namespace WELTEVIA.Controls.Video
{
    /// <summary>
    /// 视频画面宽高比：拉伸填充、4:3、16:9
    /// </summary>
    public enum AspectRatios
    {
        Fill,
        WH43,
        WH169
    }
}
