/*
 * Holds the network flow statistics settings: an enable switch, whether daily and monthly
 * reminders are on, a daily and a monthly limit, and an integer reminder value for each.
 */
using Prism.Mvvm;

namespace WELTEVIA.DataCore.Config
{
    public class NetFlowStatisticsConfig : BindableBase
    {
        private bool _statisticalEnable;
        /// <summary>
        /// Each setter writes its backing field directly and does not call SetProperty, so changing
        /// these values raises no PropertyChanged.
        /// </summary>
        public bool StatisticalEnable { get => _statisticalEnable; set => _statisticalEnable = value; }
        private bool _dayFlowRemind;
        public bool DayFlowRemind { get => _dayFlowRemind; set => _dayFlowRemind = value; }
        private bool _monthFlowRemind;
        public bool MonthFlowRemind { get => _monthFlowRemind; set => _monthFlowRemind = value; }
        private double _dayFlowLimit;
        public double DayFlowLimit { get => _dayFlowLimit; set => _dayFlowLimit = value; }
        private double _monthFlowLimit;
        public double MonthFlowLimit { get => _monthFlowLimit; set => _monthFlowLimit = value; }
        private int _dayFlowRemindValue;
        public int DayFlowRemindValue { get => _dayFlowRemindValue; set => _dayFlowRemindValue = value; }
        private int _monthFlowRemindValue;
        public int MonthFlowRemindValue { get => _monthFlowRemindValue; set => _monthFlowRemindValue = value; }
    }
}
