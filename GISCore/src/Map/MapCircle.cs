using System;
using System.Windows;
using System.Windows.Media;
using Microsoft.Maps.MapControl.WPF;

namespace GISCore.Map
{
    /// <summary>
    /// A circle fence on the Bing map. Locations[0] is the centre and Locations[1] a point on the
    /// rim; Radius is the distance between them in metres.
    /// </summary>
    public class MapCircle : MapShapeBase
    {
        private const double EarthRadius = 6378137;

        /// <summary>
        /// Turns a point of the map's viewport into a location; the map that shows the circle
        /// supplies it.
        /// </summary>
        public event Func<Point, Location> ScreenToLocation;

        public double Radius
        {
            get
            {
                if (Locations == null || Locations.Count < 2)
                    return 0;
                Location a = Locations[0], b = Locations[1];
                double lat1 = a.Latitude * Math.PI / 180, lat2 = b.Latitude * Math.PI / 180;
                double dLat = lat2 - lat1, dLng = (b.Longitude - a.Longitude) * Math.PI / 180;
                double h = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Sin(dLng / 2) * Math.Sin(dLng / 2);
                return 2 * EarthRadius * Math.Asin(Math.Sqrt(h));
            }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            DependencyObject parent = this;
            while (parent != null && !(parent is Microsoft.Maps.MapControl.WPF.Map))
                parent = VisualTreeHelper.GetParent(parent);
            var map = parent as Microsoft.Maps.MapControl.WPF.Map;
            if (map == null || Locations == null || Locations.Count < 2)
                return;
            var centre = map.TranslatePoint(map.LocationToViewportPoint(Locations[0]), this);
            var rim = map.TranslatePoint(map.LocationToViewportPoint(Locations[1]), this);
            double r = (rim - centre).Length;
            drawingContext.DrawEllipse(Fill, Stroke == null ? null : new Pen(Stroke, StrokeThickness), centre, r, r);
        }
    }
}
