/*
 * Geographic point whose latitude and longitude are kept inside their valid ranges, plus a
 * coordinate-system tag. ToString gives "lng,lat".
 */
using Prism.Mvvm;
using WELTEVIA.Fenrolia;

namespace WELTEVIA.Model
{
    public class LatLng : BindableBase
    {
       
        private double _lat;

        public double Lat
        {
            get { return _lat; }
            set
            {
                // Out-of-range values are ignored without notice. For example, setting 95 keeps
                // the previous latitude, which starts at 0.
                if (value < -90 || value > 90)
                {
                    return;
                }
                _lat = value;
                OnPropertyChanged("Lat");
            }
        }

        private double _lng;

        public double Lng
        {
            get { return _lng; }
            set
            {
                // Longitude follows the same rule, with limits of -180 to 180.
                if (value < -180 || value > 180)
                {
                    return;
                }
                _lng = value;
                OnPropertyChanged("Lng");
            }
        }

        /// <summary>
        /// A tag only; no conversion between coordinate systems happens here.
        /// </summary>
        public CoordinateTypes Coor { get; set; }

        public override string ToString()
        {
            return $"{Lng},{Lat}";
        }
    }
}
