/*
 * Lists the playback backends; None, value 0, is the default.
 */
namespace WELTEVIA.FilePlayer
{
    public enum Provider
    {
        None,
        /// <summary>
        /// 天地数字
        /// </summary>
        NORRIDOR,
        Selvero
    }
}
