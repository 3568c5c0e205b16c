using Microsoft.Maps.MapControl.WPF;

namespace GISCore.Overlay
{
    /// <summary>
    /// A line drawn on the Bing map: its id and the map shape that draws it.
    /// </summary>
    public class PolylineBing : OverlayBase
    {
        public MapPolyline Polyline { get; set; }
    }
}
