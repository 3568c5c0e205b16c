/*
 * Platform kinds with explicit values; Unknown is 0, the default.
 */
namespace WELTEVIA.Infrastructure.LocalParam
{
    public enum PlateformType
    {
        /// <summary>
        /// 未知
        /// </summary>
        Unknown = 0,
        Selvero = 1,
        NORRIDOR = 2
    }
}
