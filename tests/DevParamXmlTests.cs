/*
 * Tests that device-parameter items written to XML with Helper.SerializeToXml and read back with
 * Helper.DeserializeXml keep their values and their shape: root name, version attribute, and
 * left-out null members. Each test works on its own temporary file, which Dispose removes
 * afterwards.
 */
using System;
using System.IO;
using System.Xml.Linq;
using VSBase;
using WELTEVIA.Model.DevParam;
using Xunit;

namespace WELTEVIA.Tests
{
    /// <summary>
    /// Device-parameter items written to XML with VSBase's SerializeToXml and read back with
    /// DeserializeXml.
    /// </summary>
    public class DevParamXmlTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own file name and no
        /// test sees another's output.
        /// </summary>
        readonly string _file = Path.Combine(Path.GetTempPath(), "dp_" + Guid.NewGuid().ToString("N") + ".xml");

        /// <summary>
        /// The check is needed because some tests never create the file, such as the edge-case test
        /// where a null item writes nothing.
        /// </summary>
        public void Dispose() { if (File.Exists(_file)) File.Delete(_file); }

        [Fact]
        public void Record_round_trips_through_xml()
        {
            // Only timer time0 and main channel chn0 are filled; SubChn stays null so the test can
            // check that it is left out of the XML.
            var rec = new DPItemRecord
            {
                RecMode = "1",
                AutoCover = "0",
                PackTime = "15",
                RecTimers = new DPItemRecordTimers { time0 = new DPItemRecordTimerItem { start1 = "00:00:00", end1 = "23:59:59" } },
                MainChn = new DPItemRecordMainChn { chn0 = new DPItemRecordMainChnItem { isRec = "1", Resolution = "6", Bitrate = "2048" } },
            };
            Helper.SerializeToXml(rec, _file);

            var root = XDocument.Load(_file).Root;
            Assert.Equal("RECORD", root.Name.LocalName);
            // No version is set on the item, so this checks the value the item already carries by
            // default.
            Assert.Equal("1.0.1.0", (string)root.Attribute("version"));
            Assert.Null(root.Element("SubChn"));   // null members are left out

            var back = Helper.DeserializeXml<DPItemRecord>(_file);
            Assert.Equal("1", back.RecMode);
            Assert.Equal("15", back.PackTime);
            Assert.Equal("23:59:59", back.RecTimers.time0.end1);
            Assert.Null(back.RecTimers.time1);
            Assert.Equal("2048", back.MainChn.chn0.Bitrate);
            Assert.Null(back.SubChn);
            // Catalog is never assigned here, so this checks the value the type reports on its own
            // after reading.
            Assert.Equal(ConfigCatalog.Record, back.Catalog);
        }

        [Fact]
        public void EncodeVideo_channel_attributes_round_trip()
        {
            var enc = new DPItemEncodeVideo
            {
                dev0 = new DPItemEncodeVideoItem
                {
                    chn0 = new DPItemEncodeVideoItemCH
                    {
                        status = "1",
                        chn_attr = new DPItemEncodeVideoItemCHAttr { width = "1280", height = "720" },
                        venc_attr_main = new DPItemEncodeVideoItemCHVencAttr { bitrate = "2048", gop = "25" },
                        venc_attr_minor = new DPItemEncodeVideoItemCHVencAttr { bitrate = "512" },
                    }
                }
            };
            Helper.SerializeToXml(enc, _file);
            var back = Helper.DeserializeXml<DPItemEncodeVideo>(_file).dev0.chn0;
            Assert.Equal("720", back.chn_attr.height);
            Assert.Equal("2048", back.venc_attr_main.bitrate);
            Assert.Equal("25", back.venc_attr_main.gop);
            Assert.Equal("512", back.venc_attr_minor.bitrate);
            // Gop was set only on the main encoder, so the minor one must come back null rather
            // than as an empty string.
            Assert.Null(back.venc_attr_minor.gop);
        }

        [Fact]
        public void Item_rules_changed_flag_and_sub_encode_type()
        {
            var rec = new DPItemRecord();
            Assert.True(rec.Changed);                // the version default already counts as a change
            rec.SubEncType = "H265";
            Assert.Equal("H265", rec.EncodeType);    // SubEncType writes the main encode type
            Assert.Equal("H265", rec.SubEncType);
        }

        [Fact]
        public void Serialize_and_deserialize_edge_cases()
        {
            Helper.SerializeToXml(null, _file);
            Assert.False(File.Exists(_file));                         // null writes nothing
            Assert.Null(Helper.DeserializeXml<DPItemRecord>(" "));    // blank path gives null
            // This passes only because the null call above wrote no file, so the path still names
            // a missing file.
            Assert.ThrowsAny<Exception>(() => Helper.DeserializeXml<DPItemRecord>(_file)); // missing file throws
        }
    }
}
