/*
 * Prism aggregator event whose payload is a CultureChangedEventArg.
 */
using Prism.Events;

namespace WELTEVIA.Infrastructure
{
    public class CultureChangedEvent : PubSubEvent<CultureChangedEventArg>
    {
    }
}
