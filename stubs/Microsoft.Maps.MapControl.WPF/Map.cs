// Stand-in for the Bing Maps WPF control (Microsoft.Maps.MapControl.WPF), written from its callers
// in GISCore: a plain map renderer. It draws no tiles (no map service is reached); it keeps
// the view (centre, zoom level) and places its children by a plain Web-Mercator projection.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Maps.MapControl.WPF.Core;

namespace Microsoft.Maps.MapControl.WPF
{
    /// <summary>
    /// Map stub that downloads no imagery. It keeps the centre and zoom and places children by a
    /// Web-Mercator projection. It raises ViewChangeEnd at once on every SetView, while the Bing
    /// Maps control loads tiles from its service and animates view changes.
    /// </summary>
    public class MapEventArgs : EventArgs { }

    public class CredentialsProvider { }

    public class ApplicationIdCredentialsProvider : CredentialsProvider
    {
        /// <summary>
        /// The key is ignored here, while the real provider sends it to the Bing Maps service.
        /// </summary>
        public ApplicationIdCredentialsProvider(string applicationId) { }
    }

    public class RoadMode : MapMode { }

    public class AerialMode : MapMode
    {
        public AerialMode() { }
        /// <summary>
        /// The labels flag is ignored. Mode, Culture and ScaleVisibility below are only held, with
        /// no effect on drawing, unlike the real control, which switches imagery and label language
        /// and shows a scale bar.
        /// </summary>
        public AerialMode(bool labels) { }
    }

    public class Map : Control
    {
        private const double TileSize = 256;
        private readonly MapLayer _root = new MapLayer();
        private Location _center = new Location();
        private double _zoomLevel = 1;

        public Map()
        {
            AddVisualChild(_root);
            Background = Brushes.Transparent;
        }

        public CredentialsProvider CredentialsProvider { get; set; }
        public MapMode Mode { get; set; }
        public string Culture { get; set; }
        public Visibility ScaleVisibility { get; set; }
        public UIElementCollection Children => _root.Children;

        public event EventHandler<MapEventArgs> ViewChangeEnd;

        public Location Center
        {
            get { return _center; }
            set { SetView(value, _zoomLevel); }
        }

        public double ZoomLevel
        {
            get { return _zoomLevel; }
            set { SetView(_center, value); }
        }

        public void SetView(Location center, double zoomLevel)
        {
            _center = center;
            _zoomLevel = Math.Max(1, Math.Min(21, zoomLevel));
            Refresh(_root);
            // Raised synchronously on each call here, while the real map raises it once an
            // animated view change ends.
            ViewChangeEnd?.Invoke(this, new MapEventArgs());
        }

        public LocationRect BoundingRectangle
        {
            get
            {
                var topLeft = ViewportPointToLocation(new Point(0, 0));
                var bottomRight = ViewportPointToLocation(new Point(ActualWidth, ActualHeight));
                return new LocationRect(topLeft.Latitude, topLeft.Longitude, bottomRight.Latitude, bottomRight.Longitude);
            }
        }

        private double WorldSize => TileSize * Math.Pow(2, _zoomLevel);

        private Point ToWorld(Location location)
        {
            double sin = Math.Sin(Math.Max(-85.05112878, Math.Min(85.05112878, location.Latitude)) * Math.PI / 180);
            double x = (location.Longitude + 180) / 360;
            double y = 0.5 - Math.Log((1 + sin) / (1 - sin)) / (4 * Math.PI);
            return new Point(x * WorldSize, y * WorldSize);
        }

        public Point LocationToViewportPoint(Location location)
        {
            Point p = ToWorld(location), c = ToWorld(_center);
            return new Point(p.X - c.X + ActualWidth / 2, p.Y - c.Y + ActualHeight / 2);
        }

        public Location ViewportPointToLocation(Point viewportPoint)
        {
            Point c = ToWorld(_center);
            double x = (viewportPoint.X - ActualWidth / 2 + c.X) / WorldSize;
            double y = (viewportPoint.Y - ActualHeight / 2 + c.Y) / WorldSize;
            double lat = 90 - 360 * Math.Atan(Math.Exp((y - 0.5) * 2 * Math.PI)) / Math.PI;
            return new Location(lat, x * 360 - 180);
        }

        /// <summary>Lays the layers out again and redraws the shapes after the view moved.</summary>
        private static void Refresh(UIElement element)
        {
            element.InvalidateArrange();
            element.InvalidateVisual();
            if (element is Panel panel)
                foreach (UIElement child in panel.Children)
                    Refresh(child);
        }

        protected override int VisualChildrenCount => 1;
        protected override Visual GetVisualChild(int index) => _root;

        protected override Size MeasureOverride(Size constraint)
        {
            _root.Measure(constraint);
            return new Size(double.IsInfinity(constraint.Width) ? 0 : constraint.Width, double.IsInfinity(constraint.Height) ? 0 : constraint.Height);
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            _root.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawRectangle(Background, null, new Rect(RenderSize));
        }
    }
}

namespace Microsoft.Maps.MapControl.WPF.Core
{
    public abstract class MapMode { }
}
