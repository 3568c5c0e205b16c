using WebBrowserLib;

namespace GISCore.Map
{
    /// <summary>
    /// OpenStreetMap in the embedded browser. Its imagery is in WGS-84, so GPS points are shown
    /// as they are; zoom levels run 1 to 19.
    /// </summary>
    public class OSM : IMap
    {
        public OSM(WebBrowserTypes wb) : base(wb)
        {
        }

        public override MapProviders MapProvider => MapProviders.OSM;

        public override CoordinateTypes CoordinateType => CoordinateTypes.WGS84;

        protected override LatLng AdjustLngLat(LatLng latLng)
        {
            return latLng;
        }

        protected override int PercentToZoom(int percent)
        {
            if (percent <= 0)
                return 1;

            if (percent >= 100)
                return 19;

            return (int)(19 * percent / 100.0);
        }

        protected override int ZoomToPercent(int zoom)
        {
            return (int)(zoom / 19.0 * 100);
        }
    }
}
