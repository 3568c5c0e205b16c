/*
 * A popup panel that draws its own callout outline and blocks mouse input from the map beneath it.
 * Each size change rebuilds PathData as a box with a pointer at the bottom centre. DataContext is
 * the control itself, so markup bindings resolve against PathData and BackgroundEx. The close
 * button raises Close with this instance, so the owner can tell which window to remove.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using VSBase.Log;

namespace GISCore.Controls
{
    /// <summary>
    /// UCInfoWindow.xaml 的交互逻辑
    /// </summary>
    public partial class UCInfoWindow : UserControl
    {
        public string ID { get; set; }
        public event Action<UCInfoWindow> Close;

        public static readonly DependencyProperty PathDataProperty = DependencyProperty.Register("PathData", typeof(PathGeometry), typeof(UCInfoWindow), new PropertyMetadata(null));
        /// <summary>
        /// Default fill is white at alpha 220 of 255, so it is mostly opaque.
        /// </summary>
        public static readonly DependencyProperty BackgroundExProperty = DependencyProperty.Register("BackgroundEx", typeof(Brush), typeof(UCInfoWindow), new PropertyMetadata(new SolidColorBrush(Color.FromArgb(220, 255, 255, 255))));

        public UCInfoWindow()
        {
            InitializeComponent();
            // Bindings in the markup resolve against this control's own properties.
            this.DataContext = this;
            this.IsManipulationEnabled = false;

            this.SizeChanged += UCVehicleInfo_SizeChanged;

            //以下两个方法用于拦截地图事件
            this.MouseDown += (s, e) =>
            {
                e.Handled = true;
            };
            this.MouseUp += (s, e) =>
            {
                e.Handled = true;
            };
        }

        private void UCVehicleInfo_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                double widht = this.ActualWidth;
                double hight = this.ActualHeight;

                if (this.PathData == null)
                {
                    this.PathData = new PathGeometry();
                }

                // A fresh collection replaces the old figures, so outlines do not pile up across
                // resizes.
                PathData.Figures = new PathFigureCollection();
                PathFigure f = new PathFigure();
                // The figure starts at the default StartPoint (0,0). For 200x100: the box runs
                // down to y=85, then (115,85) to the tip (100,100) and back up to (100,85),
                // leaving a 15-pixel pointer at the bottom centre.
                f.Segments.Add(new LineSegment() { Point = new Point(0, 0) });
                f.Segments.Add(new LineSegment() { Point = new Point(widht, 0) });
                f.Segments.Add(new LineSegment() { Point = new Point(widht, hight - 15) });
                f.Segments.Add(new LineSegment() { Point = new Point(widht / 2 + 15, hight - 15) });
                f.Segments.Add(new LineSegment() { Point = new Point(widht / 2, hight) });
                f.Segments.Add(new LineSegment() { Point = new Point(widht / 2, hight - 15) });
                f.Segments.Add(new LineSegment() { Point = new Point(0, hight - 15) });
                f.Segments.Add(new LineSegment() { Point = new Point(0, 0) });

                PathData.Figures.Add(f);
            }
            catch (Exception exc)
            {
                Logger.Exp(exc);
            }
        }

        public PathGeometry PathData
        {
            get { return (PathGeometry)GetValue(PathDataProperty); }
            set { SetValue(PathDataProperty, value); }
        }

        public Brush BackgroundEx
        {
            get { return (Brush)GetValue(BackgroundExProperty); }
            set { SetValue(BackgroundExProperty, value); }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The window passes itself, and any exception thrown by a handler is logged rather
                // than propagated.
                this.Close?.Invoke(this);
            }
            catch (Exception exc)
            {
                Logger.Exp(exc);
            }
        }
    }
}
