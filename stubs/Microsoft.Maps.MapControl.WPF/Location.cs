// Stand-in for the Bing Maps WPF control (Microsoft.Maps.MapControl.WPF), written from its callers
// in GISCore: geographic values - a location, a list of locations, a bounding rectangle and
// the origin a layer child is pinned by.
using System.Collections.ObjectModel;

namespace Microsoft.Maps.MapControl.WPF
{
    public class Location
    {
        public Location() { }

        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class LocationCollection : ObservableCollection<Location> { }

    public class LocationRect
    {
        public LocationRect(double north, double west, double south, double east)
        {
            North = north;
            West = west;
            South = south;
            East = east;
        }

        public double North { get; }
        public double West { get; }
        public double South { get; }
        public double East { get; }
    }

    /// <summary>Which point of a layer child sits on its location, as fractions of its size.</summary>
    public struct PositionOrigin
    {
        public PositionOrigin(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }
        public double Y { get; }

        public static PositionOrigin Center => new PositionOrigin(0.5, 0.5);
        public static PositionOrigin BottomCenter => new PositionOrigin(0.5, 1);
    }
}
