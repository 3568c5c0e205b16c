// Stand-in for Visifire's Visifire.Charts.DataSeries (the Visifire WPF chart library): one series
// holding its legend text, render kind, x value type, marker type and data points.
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace Visifire.Charts
{
    public class DataSeries : Control
    {
        public DataSeries()
        {
            DataPoints = new ObservableCollection<DataPoint>();
        }

        public string LegendText { get; set; }

        public RenderAs RenderAs { get; set; }

        public ChartValueTypes XValueType { get; set; }

        public MarkerTypes MarkerType { get; set; }

        public ObservableCollection<DataPoint> DataPoints { get; private set; }
    }
}
