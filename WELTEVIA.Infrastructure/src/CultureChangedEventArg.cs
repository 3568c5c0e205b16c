/*
 * Payload of CultureChangedEvent that holds the selected culture value.
 */
using VSBase.Localization;

namespace WELTEVIA.Infrastructure
{
    public class CultureChangedEventArg
    {
        public Cultures Culture { get; set; }
    }
}
