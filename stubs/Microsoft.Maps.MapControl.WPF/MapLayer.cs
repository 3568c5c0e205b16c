// Stand-in for the Bing Maps WPF control (Microsoft.Maps.MapControl.WPF), written from its callers
// in GISCore: the layer that pins its children to locations (attached Position and
// PositionOrigin) and the shapes drawn through locations (polyline, polygon).
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Microsoft.Maps.MapControl.WPF
{
    public class MapLayer : Panel
    {
        public static readonly DependencyProperty PositionProperty = DependencyProperty.RegisterAttached(
            "Position", typeof(Location), typeof(MapLayer), new PropertyMetadata(null, OnPlacementChanged));

        public static readonly DependencyProperty PositionOriginProperty = DependencyProperty.RegisterAttached(
            "PositionOrigin", typeof(PositionOrigin), typeof(MapLayer), new PropertyMetadata(default(PositionOrigin), OnPlacementChanged));

        public static void SetPosition(DependencyObject element, Location location) => element.SetValue(PositionProperty, location);
        private static Location GetPosition(DependencyObject element) => (Location)element.GetValue(PositionProperty);
        /// <summary>
        /// This setter and both getters are private here, while the Bing Maps MapLayer offers them
        /// publicly, so outside code can place a child only through SetPosition or AddChild.
        /// </summary>
        private static void SetPositionOrigin(DependencyObject element, PositionOrigin origin) => element.SetValue(PositionOriginProperty, origin);
        private static PositionOrigin GetPositionOrigin(DependencyObject element) => (PositionOrigin)element.GetValue(PositionOriginProperty);

        private static void OnPlacementChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (VisualTreeHelper.GetParent(d) as UIElement)?.InvalidateArrange();
        }

        public void AddChild(UIElement element, Location location, PositionOrigin origin)
        {
            SetPosition(element, location);
            SetPositionOrigin(element, origin);
            Children.Add(element);
        }

        internal static Map FindMap(DependencyObject element)
        {
            while (element != null && !(element is Map))
                element = VisualTreeHelper.GetParent(element);
            return element as Map;
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            foreach (UIElement child in Children)
                child.Measure(GetPosition(child) == null ? availableSize : new Size(double.PositiveInfinity, double.PositiveInfinity));
            return new Size();
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            var map = FindMap(this);
            foreach (UIElement child in Children)
            {
                var location = GetPosition(child);
                if (location == null || map == null)
                {
                    child.Arrange(new Rect(finalSize));
                    continue;
                }
                var point = map.TranslatePoint(map.LocationToViewportPoint(location), this);
                var origin = GetPositionOrigin(child);
                var size = child.DesiredSize;
                child.Arrange(new Rect(new Point(point.X - origin.X * size.Width, point.Y - origin.Y * size.Height), size));
            }
            return finalSize;
        }
    }

    public class MapShapeBase : FrameworkElement
    {
        private LocationCollection _locations;

        /// <summary>
        /// These are plain properties here, so changing Fill, Stroke or StrokeThickness does not
        /// redraw the shape until something else invalidates it. The Bing Maps shape exposes them
        /// as dependency properties that update the drawing.
        /// </summary>
        public Brush Fill { get; set; }
        public Brush Stroke { get; set; }
        public double StrokeThickness { get; set; }

        public LocationCollection Locations
        {
            get { return _locations; }
            set
            {
                if (_locations != null) _locations.CollectionChanged -= Locations_CollectionChanged;
                _locations = value;
                if (_locations != null) _locations.CollectionChanged += Locations_CollectionChanged;
                InvalidateVisual();
            }
        }

        private void Locations_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => InvalidateVisual();

        /// <summary>A polygon closes its outline and fills it; a polyline does not.</summary>
        internal virtual bool IsClosed => false;

        protected override void OnRender(DrawingContext drawingContext)
        {
            var map = MapLayer.FindMap(this);
            if (map == null || _locations == null || _locations.Count < 2)
                return;
            var geometry = new StreamGeometry();
            using (var ctx = geometry.Open())
            {
                ctx.BeginFigure(map.TranslatePoint(map.LocationToViewportPoint(_locations[0]), this), IsClosed, IsClosed);
                for (int i = 1; i < _locations.Count; i++)
                    ctx.LineTo(map.TranslatePoint(map.LocationToViewportPoint(_locations[i]), this), true, true);
            }
            drawingContext.DrawGeometry(IsClosed ? Fill : null, Stroke == null ? null : new Pen(Stroke, StrokeThickness), geometry);
        }
    }

    public class MapPolyline : MapShapeBase { }

    public class MapPolygon : MapShapeBase
    {
        internal override bool IsClosed => true;
    }
}
