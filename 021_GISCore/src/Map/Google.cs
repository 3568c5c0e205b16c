using WebBrowserLib;

namespace GISCore.Map
{
    /// <summary>
    /// Google map in the embedded browser. Inside China its imagery is shifted to GCJ-02, so
    /// points there are converted; zoom levels run 1 to 21.
    /// </summary>
    public class Google : IMap
    {
        public Google(WebBrowserTypes wb) : base(wb)
        {
        }

        public override MapProviders MapProvider => MapProviders.Google;

        public override CoordinateTypes CoordinateType => CoordinateTypes.Google;

        protected override LatLng AdjustLngLat(LatLng latLng)
        {
            if (latLng.Lng < 97 || latLng.Lng > 122 || latLng.Lat < 17.7 || latLng.Lat > 43)
                return latLng;

            var gcj02 = Coordtransform.Wgs84togcj02(latLng.Lng, latLng.Lat);
            return new LatLng
            {
                Lat = gcj02[1],
                Lng = gcj02[0],
                CoordinateType = latLng.CoordinateType
            };
        }

        protected override int PercentToZoom(int percent)
        {
            if (percent <= 0)
                return 1;

            if (percent >= 100)
                return 21;

            return (int)(21 * percent / 100.0);
        }

        protected override int ZoomToPercent(int zoom)
        {
            return (int)(zoom / 21.0 * 100);
        }
    }
}
