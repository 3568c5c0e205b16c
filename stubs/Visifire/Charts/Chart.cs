// Stand-in for Visifire's Visifire.Charts.Chart (the Visifire WPF chart library, assembly
// WPFVisifire.Charts): a plain WPF control that holds the chart's settings, titles, axes and
// series as UCTrackProfile sets them. It is a renderer stand-in: it draws nothing.
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace Visifire.Charts
{
    public class Chart : Control
    {
        public Chart()
        {
            Titles = new ObservableCollection<Title>();
            AxesX = new ObservableCollection<Axis>();
            AxesY = new ObservableCollection<Axis>();
            Series = new ObservableCollection<DataSeries>();
        }

        public bool ToolBarEnabled { get; set; }

        public bool ScrollingEnabled { get; set; }

        public bool View3D { get; set; }

        public bool AnimatedUpdate { get; set; }

        public bool AnimationEnabled { get; set; }

        public bool IndicatorEnabled { get; set; }

        public bool ZoomingEnabled { get; set; }

        public ZoomingMode ZoomingMode { get; set; }

        public ObservableCollection<Title> Titles { get; private set; }

        public ObservableCollection<Axis> AxesX { get; private set; }

        public ObservableCollection<Axis> AxesY { get; private set; }

        public ObservableCollection<DataSeries> Series { get; private set; }
    }
}
