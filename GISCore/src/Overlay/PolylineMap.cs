/*
 * Describes a polyline whose style, by default blue with width 5 and 60 percent opacity,
 * IMap.PolylineAdd sends after dividing Opacity by 100.
 */
using System.Collections.Generic;

namespace GISCore.Overlay
{
    public class PolylineMap: OverlayBase
    {
        public PolylineMap()
        {
            Color = "blue";
            Width = 5;
            Opacity = 60;
            // Points starts as an empty list, so callers can add to it without a null check.
            Points = new List<MapPoint>();
        }
        public string Color { get; set; } // #FF00FF
        public int Width { get; set; }
        public int Opacity { get; set; }
        public List<MapPoint> Points { get; set; }
    }
}
