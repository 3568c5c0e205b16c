/*
 * Checks the WGS-84 conversions and LatLng's range rule. One point is converted to GCJ-02 and to
 * BD-09, and each coordinate is compared at nine decimals. LatLng is shown to keep its old value
 * when given a latitude beyond ±90, a longitude beyond ±180 or NaN, and to take the limits
 * themselves.
 */
using GISCore;
using Xunit;

namespace WELTEVIA.Tests
{
    public class GISCoreTests
    {
        [Fact]
        public void Wgs84PointInBeijingIsShiftedToGcj02AndBd09()
        {
            var gcj = Coordtransform.Wgs84togcj02(116.404, 39.915);
            Assert.Equal(116.41024449916938, gcj[0], 9);
            Assert.Equal(39.91640428150164, gcj[1], 9);

            // BD-09 adds Baidu's own offset on top of GCJ-02.
            var bd = Coordtransform.Wgs84tobd09(116.404, 39.915);
            Assert.Equal(116.41662724378733, bd[0], 9);
            Assert.Equal(39.92269955221622, bd[1], 9);
        }

        [Theory]
        [InlineData(95, 180.5)]
        [InlineData(-90.01, -181)]
        [InlineData(double.NaN, double.NaN)]
        public void LatLngKeepsItsValueWhenGivenOneOutOfRange(double lat, double lng)
        {
            // Starts from a valid point, so a rejected assignment has a known value to keep.
            var latLng = new LatLng { Lat = 22.5, Lng = 113.9 };
            latLng.Lat = lat;
            latLng.Lng = lng;
            Assert.Equal(22.5, latLng.Lat);
            Assert.Equal(113.9, latLng.Lng);
        }

        [Theory]
        [InlineData(90, 180)]
        [InlineData(-90, -180)]
        public void LatLngTakesTheLimitsThemselves(double lat, double lng)
        {
            var latLng = new LatLng { Lat = lat, Lng = lng };
            Assert.Equal(lat, latLng.Lat);
            Assert.Equal(lng, latLng.Lng);
        }
    }
}
