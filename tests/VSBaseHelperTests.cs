/*
 * Pins down behaviour of VSBase's Helper, Logger and culture enum that other parts rely on. The
 * ToJson cases build request envelopes with Request, serialize them with a user name, and read the
 * added business type back with BussType. The remaining tests cover the text, JSON, distance,
 * byte, MD5 and password helpers, the enum descriptions, and a logger that writes a day file and
 * raises DebugLoging.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Newtonsoft.Json.Linq;
using VSBase;
using VSBase.Localization;
using VSBase.Log;
using Xunit;

namespace WELTEVIA.Tests
{
    /// <summary>
    /// Rules of VSBase's helpers, log and localization that the other parts call.
    /// </summary>
    public class VSBaseHelperTests
    {
        /// <summary>
        /// The envelope shape that ToJson(…, user) looks into: request.action and request.payload,
        /// with the payload given as raw JSON.
        /// </summary>
        static string Request(string action, string payload) =>
            "{\"request\":{\"action\":\"" + action + "\",\"payload\":" + payload + "}}";

        /// <summary>
        /// Gives null when the payload has no bussType, which is how the theory's null cases are
        /// checked.
        /// </summary>
        static string BussType(string json) =>
            (string)JObject.Parse(json)["request"]["payload"]["bussType"];

        [Fact]
        public void ToJson_without_user_drops_nulls_and_keeps_the_object()
        {
            var json = Helper.ToJson(new { a = 1, b = (string)null });
            Assert.Equal(1, (int)JObject.Parse(json)["a"]);
            Assert.DoesNotContain("\"b\"", json);
        }

        [Theory]
        [InlineData("3000", "{}", "1")]
        [InlineData("3001", "{\"workMode\":\"0\"}", "2")]
        [InlineData("3001", "{\"workMode\":\"1\"}", "3")]
        [InlineData("3001", "{\"workMode\":\"5\"}", null)]
        [InlineData("3002", "{\"fileType\":\"9\"}", "14")]          // epidemic result
        [InlineData("3002", "{\"fileType\":\"1\"}", null)]          // plain record query
        [InlineData("3003", "{\"isAsyncPlay\":true}", "15")]
        [InlineData("3003", "{\"isAsyncPlay\":false}", "16")]
        [InlineData("3006", "{\"action\":\"6\"}", "20")]            // play seek
        [InlineData("3007", "{}", "26")]
        [InlineData("3009", "{\"action\":\"1\"}", "28")]
        [InlineData("3009", "{\"action\":\"9\"}", "35")]
        [InlineData("3009", "{\"SYNC_PLAY_OPT_PAUSE\":1,\"action\":\"1\"}", "16")] // pause wins over the range
        [InlineData("4004", "{}", null)]
        public void ToJson_with_user_tags_payload_with_user_and_business_type(string action, string payload, string bussType)
        {
            // The business type depends on the action and, for some actions, on a payload field.
            // For example, 3001 maps workMode 0 and 1 to 2 and 3 but gives none for 5; 3009 maps
            // its action field, yet a SYNC_PLAY_OPT_PAUSE field turns the result into 16; 4004
            // gets none.
            var rq = JObject.Parse(Request(action, payload));
            var json = Helper.ToJson(rq, "bob");
            Assert.Equal("bob", (string)JObject.Parse(json)["request"]["payload"]["username"]);
            Assert.Equal(bussType, BussType(json));
        }

        [Fact]
        public void ToJson_with_user_async_play_flag_is_replaced_by_business_type()
        {
            var json = Helper.ToJson(JObject.Parse(Request("3003", "{\"isAsyncPlay\":true}")), "bob");
            // isAsyncPlay is consumed, so after ToJson only bussType (15 or 16) carries it.
            Assert.Null(JObject.Parse(json)["request"]["payload"]["isAsyncPlay"]);
        }

        [Fact]
        public void ToJson_with_user_leaves_requests_without_payload_alone()
        {
            var json = Helper.ToJson(JObject.Parse("{\"request\":{\"action\":\"3000\"}}"), "bob");
            // With no payload there is nowhere to put the user name, and it is not added to
            // request instead.
            Assert.Null(JObject.Parse(json)["request"]["username"]);
        }

        [Theory]
        [InlineData("abc", true)]
        [InlineData("abcdefg1", true)]        // no capital
        [InlineData("Abcdefg1", false)]
        [InlineData("ABCDEFGH1", true)]       // no small letter
        public void PasswordTest_reports_weak_passwords(string pwd, bool weak)
        {
            // passwordTest returns true for a weak password; of these cases, only the one with a
            // capital, small letters and a digit counts as strong.
            Assert.Equal(weak, Helper.passwordTest(pwd));
        }

        [Fact]
        public void Text_helpers()
        {
            Assert.Equal("中a", "\\u4e2da".Decode());
            Assert.True("车辆A".HasChinese());
            Assert.False("car".HasChinese());
            // ParseJson of a null object may give null or an empty list; the ?. and ?? 0 accept
            // either.
            Assert.Equal(0, Helper.ParseJson<List<int>>((object)null)?.Count ?? 0);
            Assert.Equal(new List<int> { 1, 2 }, Helper.ParseJson<List<int>>("[1,2]"));
        }

        [Fact]
        public void GetDistance_uses_the_earth_radius_in_metres()
        {
            Assert.Equal(0, Helper.GetDistance(39.9, 116.4, 39.9, 116.4), 6);
            // Two points one degree apart on the same meridian are 6378137 · π / 180 ≈ 111319.49 m
            // apart, so the helper must use exactly that radius.
            Assert.Equal(6378137 * Math.PI / 180, Helper.GetDistance(10, 100, 11, 100), 3);
        }

        [Fact]
        public void Bytes_and_md5_helpers()
        {
            var back = (List<string>)Helper.DeserializeFromBytes(Helper.SerializeToBytes(new List<string> { "a", "b" }));
            Assert.Equal(new[] { "a", "b" }, back);

            var file = Path.Combine(Path.GetTempPath(), "md5_" + Guid.NewGuid().ToString("N"));
            File.WriteAllText(file, "abc");
            try
            {
                // This is the well-known MD5 of "abc". WriteAllText writes UTF-8 without a byte
                // order mark, so the file holds just the bytes 97, 98 and 99.
                Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Helper.GetMD5HashFromFile(file));
                Assert.Equal(new byte[] { 97, 98, 99 }, Helper.GetBytesOfFile(file));
            }
            finally { File.Delete(file); }
            Assert.Null(Helper.GetBytesOfFile(file));   // missing file is logged, not thrown
        }

        [Fact]
        public void Language_list_texts_come_from_enum_descriptions()
        {
            Assert.Equal("English", Helper.GetEnumDesc(Cultures.en_US));
            Assert.Equal("简体中文", Helper.GetEnumDesc(Cultures.zh_CN));
            // GlobalSetting has no description, so it gives an empty string rather than its name.
            Assert.Equal("", Helper.GetEnumDesc(Cultures.GlobalSetting));
            Assert.Equal(147, (int)Cultures.en_US);      // the login window removes English by this value
            // The enum name, with its underscore turned into a hyphen, is the culture name.
            Assert.Equal("en-US", Cultures.en_US.ToString().Replace('_', '-'));
            Assert.Equal("English", new LanaguageInfo { Culture = Cultures.en_US, Text = "English" }.ToString());
        }

        [Fact]
        public void Logger_writes_the_day_file_and_raises_the_debug_event()
        {
            var seen = new List<string>();
            // Only messages starting with logtest are kept, so other log output during the run
            // does not disturb the asserts.
            Action<TraceEventType, string, string> ok = (lv, api, msg) => { if (msg.StartsWith("logtest")) seen.Add(lv + "|" + api + "|" + msg); };
            Action<TraceEventType, string, string> bad = (lv, api, msg) => throw new InvalidOperationException();
            Logger.DebugLoging += ok;
            // The throwing handler is added after the good one. Every Logger call below must still
            // return normally, so Logger has to keep a handler's exception from reaching its
            // caller.
            Logger.DebugLoging += bad;
            try
            {
                var id = Guid.NewGuid().ToString("N");
                Logger.APILog(TraceEventType.Critical, "HttpPost", "logtest api " + id);
                Logger.Verbose("设置设备参数", "logtest verbose " + id);
                Logger.Error("logtest error " + id);
                Logger.Exp(new Exception("logtest exp " + id));
                Logger.Exp(null);

                Assert.Contains("Critical|HttpPost|logtest api " + id, seen);
                Assert.Contains("Verbose|设置设备参数|logtest verbose " + id, seen);
                Assert.Contains("Error|Error|logtest error " + id, seen);
                // The day file is named yyyy-MM-dd.log in Logger.LogFolder, and an API entry is
                // written as "[api] message".
                var text = File.ReadAllText(Path.Combine(Logger.LogFolder, DateTime.Now.ToString("yyyy-MM-dd") + ".log"));
                Assert.Contains("[HttpPost] logtest api " + id, text);
                Assert.Contains("logtest exp " + id, text);
            }
            finally
            {
                // DebugLoging is static, so both handlers are removed even when an assert fails;
                // otherwise they would run during later tests.
                Logger.DebugLoging -= ok;
                Logger.DebugLoging -= bad;
            }
        }
    }
}
