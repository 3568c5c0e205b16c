/*
 * Prism event asking listeners to show or hide the alarm message panel.
 */
using Prism.Events;

namespace WELTEVIAClient.Events
{
    class ShowAlarmMessagePanelEvent : PubSubEvent<ShowAlarmMessagePanelEventArgs>
    {
    }

    class ShowAlarmMessagePanelEventArgs
    {
        public bool ShowOn { get; set; }

    }
}
