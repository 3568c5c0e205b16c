/*
 * Checks the position correction against grid files written on the fly. WriteGrid builds rows 0
 * and 1 of an offset grid in which every point is moved by the same DLng, DLat. RedressCore.Init
 * loads the file, and RedressCore.Redress is then asked for points inside and outside the loaded
 * area. Each test writes its own uniquely named temp file and deletes it in finally.
 */
using System.Globalization;
using System.IO;
using System.Text;
using GMapPosRedress;
using Xunit;

namespace WELTEVIA.Tests
{
    /// <summary>
    /// GPS position correction over an offset grid file (72 E / 10 N origin, 0.1 degree cells,
    /// 660 cells a row, values in 1/100000 degree).
    /// </summary>
    public class RedressTests
    {
        /// <summary>
        /// Offsets in degrees. Since every grid point carries the same shift, any point inside the
        /// loaded rows should come back moved by exactly these amounts.
        /// </summary>
        const float DLng = 0.006f, DLat = -0.003f;

        /// <summary>Writes rows 0 and 1 of a grid whose every point is shifted by DLng, DLat.</summary>
        static string WriteGrid(bool twoPairsPerLine = false)
        {
            var sb = new StringBuilder();
            for (int j = 0; j < 2; j++)
                for (int i = 0; i < 660; i++)
                {
                    // Point (i, j) lies at 72 + 0.1·i east and 10 + 0.1·j north, stored in
                    // 1/100000 degree; for example i = 0, j = 0 gives "7200600 999700".
                    string pair = string.Format(CultureInfo.InvariantCulture, "{0} {1}",
                        (int)System.Math.Round((72 + 0.1 * i + DLng) * 100000), (int)System.Math.Round((10 + 0.1 * j + DLat) * 100000));
                    // With twoPairsPerLine, an even i is followed by two spaces and the next, odd
                    // i ends the line, so Init must read pairs however they are split over lines.
                    if (twoPairsPerLine && i % 2 == 0) sb.Append(pair).Append("  ");
                    else sb.AppendLine(pair);
                }
            var file = Path.Combine(Path.GetTempPath(), "redress_" + System.Guid.NewGuid().ToString("N") + ".dat");
            File.WriteAllText(file, sb.ToString());
            return file;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Redress_adds_the_grid_offset(bool twoPairsPerLine)
        {
            var file = WriteGrid(twoPairsPerLine);
            try
            {
                Assert.True(RedressCore.Init(file));
                float rsLat = 0, rsLng = 0;
                // 10.04 N, 72.35 E lies between rows 0 and 1 and between columns 3 and 4; the
                // precision of 3 in the asserts allows for float rounding.
                Assert.True(RedressCore.Redress(10.04f, 72.35f, ref rsLat, ref rsLng));
                Assert.Equal(72.35f + DLng, rsLng, 3);
                Assert.Equal(10.04f + DLat, rsLat, 3);
            }
            finally { File.Delete(file); }
        }

        [Theory]
        [InlineData(10.05f, 71.5f)]   // west of the grid origin
        [InlineData(9.5f, 72.5f)]     // south of the grid origin
        [InlineData(10.55f, 72.5f)]   // beyond the loaded rows
        public void Redress_outside_the_grid_fails_and_keeps_the_input(float lat, float lng)
        {
            var file = WriteGrid();
            try
            {
                Assert.True(RedressCore.Init(file));
                float rsLat = 0, rsLng = 0;
                // A failed correction hands the input back unchanged through the ref outputs;
                // 10.55 N lies past row 1, the last row written.
                Assert.False(RedressCore.Redress(lat, lng, ref rsLat, ref rsLng));
                Assert.Equal(lat, rsLat);
                Assert.Equal(lng, rsLng);
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void Init_fails_on_missing_or_malformed_file()
        {
            Assert.False(RedressCore.Init(Path.Combine(Path.GetTempPath(), "no_such_redress_file.dat")));
            var bad = Path.Combine(Path.GetTempPath(), "redress_bad_" + System.Guid.NewGuid().ToString("N") + ".dat");
            // The only pair has a non-numeric token, which makes the file malformed.
            File.WriteAllText(bad, "7200000 x1000000\n");
            try { Assert.False(RedressCore.Init(bad)); }
            finally { File.Delete(bad); }
        }
    }
}
