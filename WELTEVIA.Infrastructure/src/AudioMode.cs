namespace WELTEVIA.Infrastructure
{
    /// <summary>
    /// Values are explicit so the numbers stay fixed if members are reordered.
    /// </summary>
    public enum AudioMode
    {
        /// <summary>
        /// None is 0, so an AudioMode that was never assigned reads as None.
        /// </summary>
        None = 0,

        /// <summary>
        /// 对讲
        /// </summary>
        Talk = 1,

        /// <summary>
        /// 监听
        /// </summary>
        Listen = 2,

        /// <summary>
        /// 广播
        /// </summary>
        Broadcast = 3
    }
}
