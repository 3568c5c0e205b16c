/*
 * Pairs an X position with a moment in time and notifies subscribers when that moment changes;
 * setting X raises nothing.
 */
using System;
using System.Windows.Controls;

namespace TimeBarVs
{
    class TimeLine
    {
        private DateTime _dateTime;

        public double X { get; set; }

        public DateTime DateTime
        {
            get
            {
                return _dateTime;
            }
            set
            {
                // Assigning an equal value does nothing, so handlers run only on a real change.
                if (_dateTime != value)
                {
                    _dateTime = value;
                    if (DateTimeChanged != null)
                    {
                        DateTimeChanged(this, value);
                    }
                }
            }
        }

        public event Action<TimeLine, DateTime> DateTimeChanged;

    }
}
