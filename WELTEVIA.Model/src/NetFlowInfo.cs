/*
 * Bindable record of network data usage, reported as ModelType NetFlowInfo through BaseModel. It
 * holds today's and this month's usage, the report time, a day count, and separate 3G and 4G
 * totals. Each setter stores the value and raises a change notification unconditionally. No units
 * are converted and no range is checked here.
 */
using System;
using WELTEVIA.Fenrolia;

namespace WELTEVIA.Model
{
    public class NetFlowInfo : BaseModel
    {
        public override ModelTypes ModelType => ModelTypes.NetFlowInfo;
        private double _todayUsed;
        public double TodayUsed
        {
            get { return _todayUsed; }
            set {
                _todayUsed = value;
                OnPropertyChanged("TodayUsed");
            }
        }
        private double _currentMonthUsed;
        public double CurrentMonthUsed
        {
            get { return _currentMonthUsed; }
            set {
                _currentMonthUsed = value;
                OnPropertyChanged("CurrentMonthUsed");
            }
        }
        private DateTime _reportTime;

        public DateTime ReportTime {
            get { return _reportTime; }
            set {
                _reportTime = value;
                OnPropertyChanged("ReportTime");
            }
        }

        private int _totleDay;

        /// <summary>
        /// TotleDay is stored as given, so zero or negative values are accepted.
        /// </summary>
        public int TotleDay
        {
            get { return _totleDay; }
            set
            {
                _totleDay = value;
                OnPropertyChanged("TotleDay");
            }
        }

        /// <summary>
        /// The backing field name differs from the property: Flow3GUsed reads and writes _flow3G,
        /// while the notification uses the property name.
        /// </summary>
        private long _flow3G;

        public long Flow3GUsed
        {
            get { return _flow3G; }
            set
            {
                _flow3G = value;
                OnPropertyChanged("Flow3GUsed");
            }
        }

        /// <summary>
        /// The same pattern applies to 4G: Flow4GUsed is backed by _flow4G and notifies as
        /// "Flow4GUsed".
        /// </summary>
        private long _flow4G;

        public long Flow4GUsed
        {
            get { return _flow4G; }
            set
            {
                _flow4G = value;
                OnPropertyChanged("Flow4GUsed");
            }
        }
    }
}
