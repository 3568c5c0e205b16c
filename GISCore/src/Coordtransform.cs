/*
 * Shifts a WGS-84 point by offsets computed from how far it lies from longitude 105, latitude 35,
 * then scaled to degrees at the point's own latitude. The BD-09 form builds on that GCJ-02 result:
 * it nudges the point's radius and angle about the origin, then adds a fixed offset.
 */
using System;

namespace GISCore
{
    /// <summary>
    /// Converts WGS-84 (GPS) coordinates to the shifted systems Chinese map imagery uses: GCJ-02
    /// (Bing, Google, AMap in China) and BD-09 (Baidu). Results are [lng, lat]. Callers apply it
    /// only to points inside China.
    /// </summary>
    public static class Coordtransform
    {
        private const double A = 6378245.0;
        private const double EE = 0.00669342162296594323;
        private const double XPi = Math.PI * 3000.0 / 180.0;

        public static double[] Wgs84togcj02(double lng, double lat)
        {
            // Both helpers take offsets, not raw coordinates: for lng 116, lat 40 they receive 11
            // and 5.
            double dlat = TransformLat(lng - 105.0, lat - 35.0);
            double dlng = TransformLng(lng - 105.0, lat - 35.0);
            double radlat = lat / 180.0 * Math.PI;
            double magic = Math.Sin(radlat);
            // magic is 1 at the equator and shrinks with latitude, so the degree scaling depends
            // on where the point lies.
            magic = 1 - EE * magic * magic;
            double sqrtmagic = Math.Sqrt(magic);
            // Dividing by this latitude-dependent term turns the raw offset into degrees of
            // latitude; the next line does the same for longitude using Cos(radlat).
            dlat = (dlat * 180.0) / ((A * (1 - EE)) / (magic * sqrtmagic) * Math.PI);
            dlng = (dlng * 180.0) / (A / sqrtmagic * Math.Cos(radlat) * Math.PI);
            return new[] { lng + dlng, lat + dlat };
        }

        public static double[] Wgs84tobd09(double lng, double lat)
        {
            var gcj = Wgs84togcj02(lng, lat);
            // Polar radius of the GCJ point, plus a small term that varies with its latitude.
            double z = Math.Sqrt(gcj[0] * gcj[0] + gcj[1] * gcj[1]) + 0.00002 * Math.Sin(gcj[1] * XPi);
            double theta = Math.Atan2(gcj[1], gcj[0]) + 0.000003 * Math.Cos(gcj[0] * XPi);
            // Back to x and y, then fixed offsets of 0.0065 to longitude and 0.006 to latitude.
            return new[] { z * Math.Cos(theta) + 0.0065, z * Math.Sin(theta) + 0.006 };
        }

        private static double TransformLat(double lng, double lat)
        {
            // Abs keeps Sqrt defined for points west of longitude 105, where the offset is
            // negative.
            double ret = -100.0 + 2.0 * lng + 3.0 * lat + 0.2 * lat * lat + 0.1 * lng * lat + 0.2 * Math.Sqrt(Math.Abs(lng));
            ret += (20.0 * Math.Sin(6.0 * lng * Math.PI) + 20.0 * Math.Sin(2.0 * lng * Math.PI)) * 2.0 / 3.0;
            ret += (20.0 * Math.Sin(lat * Math.PI) + 40.0 * Math.Sin(lat / 3.0 * Math.PI)) * 2.0 / 3.0;
            ret += (160.0 * Math.Sin(lat / 12.0 * Math.PI) + 320 * Math.Sin(lat * Math.PI / 30.0)) * 2.0 / 3.0;
            return ret;
        }

        private static double TransformLng(double lng, double lat)
        {
            double ret = 300.0 + lng + 2.0 * lat + 0.1 * lng * lng + 0.1 * lng * lat + 0.1 * Math.Sqrt(Math.Abs(lng));
            ret += (20.0 * Math.Sin(6.0 * lng * Math.PI) + 20.0 * Math.Sin(2.0 * lng * Math.PI)) * 2.0 / 3.0;
            ret += (20.0 * Math.Sin(lng * Math.PI) + 40.0 * Math.Sin(lng / 3.0 * Math.PI)) * 2.0 / 3.0;
            ret += (150.0 * Math.Sin(lng / 12.0 * Math.PI) + 300.0 * Math.Sin(lng / 30.0 * Math.PI)) * 2.0 / 3.0;
            return ret;
        }
    }
}
