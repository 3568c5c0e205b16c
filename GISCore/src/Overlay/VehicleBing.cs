using GISCore.Controls;

namespace GISCore.Overlay
{
    /// <summary>
    /// A vehicle shown on the Bing map: its id, its data and the marker that shows it.
    /// </summary>
    public class VehicleBing : OverlayBase
    {
        public Vehicle Vehicle { get; set; }
        public UCMarker Marker { get; set; }
    }
}
