namespace WELTEVIA.Fenrolia.Media
{
    /// <summary>
    /// None is 0, so an unset stream type reads as None rather than Main.
    /// </summary>
    public enum BitStreamTypes
    {
        None = 0,
        Main,
        Sub,
    }

    /// <summary>
    /// 多媒体类型
    /// </summary>
    public enum FileType
    {
        /// <summary>
        /// 图片文件
        /// </summary>
        Image = 0x01,
        /// <summary>
        /// 视频文件
        /// </summary>
        Record = 0x02,
        /// <summary>
        /// 日志文件
        /// </summary>
        Log = 0x04,
        /// <summary>
        /// 音频文件
        /// </summary>
        Audio = 0x05
    }

    //Howen多媒体文件状态
    public enum FileStatus
    {
        /// <summary>
	    /// 正常文件
	    /// </summary>
        Normal = 0,
        /// <summary>
        /// 报警文件
        /// </summary>
        Alarm = 1,
    }
}
