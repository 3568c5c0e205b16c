using WELTEVIA.Fenrolia;

namespace WELTEVIA.Infrastructure.Extend
{
    public static class EventTypeExtend
    {
        /// <summary>
        /// Extension form of Localization.GetEventTypeString for an event type without a device.
        /// </summary>
        public static string GetEventTypeString(this EventType et)
        {
            return Localization.GetEventTypeString(et);
        }
    }
}
