/*
 * Internal contract for a read-write IsFristLoad flag that implementers keep themselves.
 */
namespace WELTEVIA.Controls
{
    internal interface IFristLoad
    {
        bool IsFristLoad { get; set; }
    }
}
