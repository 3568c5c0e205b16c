/*
 * Holds a coordinate pair and the coordinate system it is in, with range checks in the setters;
 * MapPoint wraps one LatLng as a point of a polyline.
 */
using System;
using VSBase;
using System.Windows;
using System.Globalization;

namespace GISCore
{
    public class LatLng
    {
        private double _lat;
        private double _lng;
        public CoordinateTypes CoordinateType { get; set; }
        /// <summary>
        ///Y
        /// </summary>
        public double Lat
        {
            get
            {
                double lat = Convert.ToDouble(_lat, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
                return lat;
            }
            set
            {
                // NaN or out-of-range values are ignored and the previous value, initially 0, is
                // kept: setting Lat to 95 leaves it unchanged.
                if (double.IsNaN(value) || value < -90 || value > 90)
                    return;
                _lat = value;
            }
        }

        public double Lng
        {
            get
            {
                double lng = Convert.ToDouble(_lng, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
                return lng;
            }
            set
            {
                // Same rule for longitude with bounds -180 to 180, so Lng = 200 keeps the old
                // value.
                if (double.IsNaN(value) || value < -180 || value > 180)
                    return;
                _lng = value;
            }
        }
    }

    public class MapPoint
    {
        public LatLng LatLng { get; set; }
    }
}
