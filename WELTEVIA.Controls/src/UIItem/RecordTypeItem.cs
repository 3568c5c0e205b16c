/*
 * List entries for a record type and an electronic fence type, each exposing a localized Name for
 * display.
 */
using System;
using WELTEVIA.Fenrolia;
using WELTEVIA.Fenrolia.Media;
using WELTEVIA.Infrastructure;
using VSBase;
using Helper = VSBase.Helper;

namespace WELTEVIA.Controls.UIItem
{
    public class RecordTypeItem
    {
        public string Name
        {
            get
            {
                try
                {
                    // Alarm records are named by their event type: EventType.None gives the
                    // generic strAlarm text, and any other value gives its own event string. Other
                    // states use the enum description key.
                    if (this.State == RecordType.Alarm)
                    {
                        if (this.EventType == EventType.None)
                        {
                            return Localization.GetLanguageText("strAlarm");
                        }
                        return Localization.GetEventTypeString(EventType);
                    }
                    string desc = Helper.GetEnumDesc(this.State);
                    return Localization.GetLanguageText(desc);
                }
                catch (Exception ex)
                {
                    // Any lookup failure shows the enum member's name instead.
                    return State.ToString();
                }
            }
        }

        public RecordType State
        {
            get; set;
        }


        public EventType EventType
        {
            get;  set;
        }

    }

    public class ElectronicFenceItem
    {
        public string Name
        {
            get
            {
                // There is no try block here, so a lookup failure reaches the caller instead of
                // falling back.
                string desc = Helper.GetEnumDesc(this.ElectronicFenceType);
                return Localization.GetLanguageText(desc);
            }
        }

        public ElectronicFenceType ElectronicFenceType
        {
            get;  set;
        }
    }
}
