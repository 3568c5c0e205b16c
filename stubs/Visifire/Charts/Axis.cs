// Stand-in for Visifire's Visifire.Charts.Axis (the Visifire WPF chart library): an axis holding
// its interval, label format, range and suffix settings.
using System.Windows.Controls;

namespace Visifire.Charts
{
    public class Axis : Control
    {
        public IntervalTypes IntervalType { get; set; }

        public double Interval { get; set; }

        public string ValueFormatString { get; set; }

        public bool IncludeZero { get; set; }

        public bool StartFromZero { get; set; }

        public double AxisMinimum { get; set; }

        public string Suffix { get; set; }
    }
}
