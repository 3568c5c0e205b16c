// Stand-in for Visifire's Visifire.Charts.DataPoint (the Visifire WPF chart library): one point
// holding its x and y values and marker settings; Tag and MouseLeftButtonUp come from WPF's
// Control.
using System.Windows.Controls;

namespace Visifire.Charts
{
    public class DataPoint : Control
    {
        public object XValue { get; set; }

        public double YValue { get; set; }

        public double MarkerSize { get; set; }

        public MarkerTypes MarkerType { get; set; }
    }
}
