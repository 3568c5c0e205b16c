/*
 * Three calendar day selection modes with fixed numeric values 0, 1 and 2.
 */
namespace WELTEVIA.Controls.Base
{
    public enum CalendarDaySelectMode
    {
        None = 0,
        AllEnable = 1,
        MarkEnable = 2,
    }
}
