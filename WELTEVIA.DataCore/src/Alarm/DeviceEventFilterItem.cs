/*
 * Pairs one device number with the event types to filter for it; the list starts empty.
 */
using WELTEVIA.Fenrolia;
using System.Collections.Generic;

namespace WELTEVIA.DataCore.Alarm
{
    public class DeviceEventFilterItem
    {
        public string DeviceNo { get; set; }
        public List<EventType> EventList { get; set; } = new List<EventType>();
    }
}
