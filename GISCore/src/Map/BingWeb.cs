using GMapPosRedress;
using WebBrowserLib;

namespace GISCore.Map
{
    public class BingWeb : IMap
    {
        public BingWeb(WebBrowserTypes wb) : base(wb)
        {
        }

        public override MapProviders MapProvider => MapProviders.Bing;

        public override CoordinateTypes CoordinateType => CoordinateTypes.Bing;

        /// <summary>
        /// Only points inside the box of longitude 97 to 122 and latitude 17.7 to 43 are shifted
        /// from WGS-84 to GCJ-02. Everything else comes back unchanged, and the shifted point keeps
        /// its original coordinate type.
        /// </summary>
        protected override LatLng AdjustLngLat(LatLng latLng)
        {
            //只想国内地图才转换
            if (latLng.Lng < 97 || latLng.Lng > 122 || latLng.Lat < 17.7 || latLng.Lat > 43)
                return latLng;

            // The converter's result holds longitude at index 0 and latitude at index 1.
            var gcj02 = Coordtransform.Wgs84togcj02(latLng.Lng, latLng.Lat);
            return new LatLng
            {
                Lat = gcj02[1],
                Lng = gcj02[0],
                CoordinateType = latLng.CoordinateType
            };
        }

        /// <summary>
        /// Zero or below gives 1 and 100 or more gives 21. Other values scale by 21/100 and
        /// truncate, so 50 gives 10 and 1 gives 0.
        /// </summary>
        protected override int PercentToZoom(int percent)
        {
            if (percent <= 0)
                return 1;

            if (percent >= 100)
                return 21;

            return (int)(21 * percent / 100.0);
        }

        /// <summary>
        /// Truncation means zoom 10 gives 47, so a round trip need not return the starting percent.
        /// </summary>
        protected override int ZoomToPercent(int zoom)
        {
            return (int)(zoom / 21.0 * 100);
        }
    }
}
