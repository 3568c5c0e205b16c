/*
 * Tests cover the NORRIDOR plug-in code that runs without its native SDK. This includes XML
 * parameter loading through Funs, event-type mapping in both directions, and unpacking GPSTime bit
 * fields. Private members of DataService, MediaService and its file player are reached by
 * reflection and fed records and callbacks shaped like the SDK's. Each test instance gets its own
 * temporary folder, created in the constructor and deleted in Dispose. The static constructor sets
 * up the service locator before any service is made.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Practices.ServiceLocation;
using Platform.NORRIDOR;
using Platform.NORRIDOR.SDKImport;
using Prism.Events;
using WELTEVIA.DataCore;
using WELTEVIA.DataCore.GPS;
using WELTEVIA.Fenrolia;
using WELTEVIA.Fenrolia.Media;
using WELTEVIA.FilePlayer.NORRIDOR;
using WELTEVIA.FilePlayer.NORRIDOR.import;
using WELTEVIA.Model;
using WELTEVIA.Model.DevParam;
using Xunit;

namespace WELTEVIA.Tests
{
    /// <summary>
    /// The NORRIDOR plug-in's own logic that runs without its native SDK: device parameters read
    /// from the XML files of a device's configuration archive, and SDK records (alarm types,
    /// time stamps, positions and status words) turned into the program's models.
    /// </summary>
    public class NorridorTests : IDisposable
    {
        // The data service takes the event aggregator from the service locator when it is made.
        static NorridorTests()
        {
            TestServices.UseLocator();
        }

        /// <summary>
        /// Guid format "N" gives 32 hex digits with no hyphens, so each test instance writes into a
        /// folder of its own.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "weltevia_norridor_" + Guid.NewGuid().ToString("N"));

        public NorridorTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            // The recursive delete also removes every file a test wrote.
            Directory.Delete(_dir, true);
        }

        private string Write(string name, string xml)
        {
            var file = Path.Combine(_dir, name);
            File.WriteAllText(file, xml);
            return file;
        }

        // ---- device parameters from XML ----

        [Fact]
        public void LoadFromXml_ReadsBackWhatSaveToXmlWrote()
        {
            var file = Path.Combine(_dir, "clock.xml");
            // The clock parameters are written and then read back, so the test checks the round
            // trip of SaveToXml and LoadFromXml.
            Funs.SaveToXml(new DPItemClock { timezone = "8", ntpserver = "pool.ntp.org", switchEx = "1" }, file);

            var clock = Funs.LoadFromXml<DPItemClock>(file);

            Assert.Equal("8", clock.timezone);
            Assert.Equal("pool.ntp.org", clock.ntpserver);
            Assert.Equal("1", clock.switchEx);
        }

        [Fact]
        public void LoadFromXml_VersionInfo_DropsTheLogoLineAndKeepsTheRest()
        {
            // The logo line holds raw data that would break the XML; it is read as empty.
            var file = Write("version.xml",
                "<?xml version=\"1.0\"?>\n<VERSIONINFO>\n<app>V2.1.3</app>\n<logo>\u0001<<broken & data</logo>\n<mcu>M7</mcu>\n</VERSIONINFO>\n");

            var info = Funs.LoadFromXml<DPItemVersionInfo>(file);

            Assert.Equal("V2.1.3", info.app);
            Assert.Equal("M7", info.mcu);
            // IsNullOrEmpty accepts the logo as either null or empty.
            Assert.True(string.IsNullOrEmpty(info.logo));
        }

        [Theory]
        [InlineData(null)]
        [InlineData("<CLOCK><timezone>8</CLOCK>")]
        [InlineData("not xml")]
        public void LoadFromXml_MissingOrBrokenFile_GivesNull(string content)
        {
            // With null content the path is never written, so the missing-file case is tested.
            var file = content == null ? Path.Combine(_dir, "missing.xml") : Write("broken.xml", content);

            // For a missing file, an unclosed element and plain text alike, each of the three
            // parameter types must give null rather than throw.
            Assert.Null(Funs.LoadFromXml<DPItemClock>(file));
            Assert.Null(Funs.LoadFromXml<DPItemVersionInfo>(file));
            Assert.Null(Funs.LoadFromXml<DPItemIOSet>(file));
        }

        // ---- alarm types ----

        [Theory]
        [InlineData((int)GPS_EventType.GPS_ALARM_TYPE_OVERSPEED, EventType.OverSpeed)]
        [InlineData((int)GPS_EventType.GPS_ALARM_TYPE_END_OVERSPEED, EventType.OverSpeed_R)]
        [InlineData((int)GPS_EventType.GPS_ALARM_TYPE_IN_FENCE, EventType.EntryFence)]
        [InlineData((int)GPS_EventType.GPS_ALARM_TYPE_END_OUT_FENCE_STOP, EventType.StopOutFence_R)]
        [InlineData((int)GPS_EventType.GPS_ALARM_TYPE_DEV_ONLINE, EventType.DeviceOnline)]
        [InlineData((int)GPS_EventType.GPS_ALARM_TYPE_DEV_DISONLINE, EventType.DeviceOffline)]
        [InlineData((int)GPS_EventType.GPS_ALARM_TYPE_ALL, EventType.None)]
        public void ParseEventType_MapsDeviceCodesToPlatformTypes(int code, EventType expected)
        {
            Assert.Equal(expected, Funs.ParseEventType((GPS_EventType)code));
        }

        [Fact]
        public void ParseEventType_UnknownCode_GivesNone()
        {
            // An undefined code still casts to the enum and must map to None.
            Assert.Equal(EventType.None, Funs.ParseEventType((GPS_EventType)9999));
        }

        [Theory]
        [InlineData((int)GPS_EventType.GPS_ALARM_TYPE_OVERSPEED)]
        [InlineData((int)GPS_EventType.GPS_ALARM_TYPE_END_VIDEO_LOST)]
        [InlineData((int)GPS_EventType.GPS_ALARM_TYPE_OUT_FENCE_LOW_SPEED)]
        [InlineData((int)GPS_EventType.GPS_ALARM_TYPE_CMS_AREA_LOWSPEED)]
        [InlineData((int)GPS_EventType.GPS_ALARM_TYPE_RAPID_ACCELERATION)]
        public void ParseToNORRIDOREventType_GivesBackTheDeviceCode(int code)
        {
            var platform = Funs.ParseEventType((GPS_EventType)code);

            // For these codes, mapping to the platform type and back returns the same device code.
            Assert.Equal((GPS_EventType)code, Funs.ParseToNORRIDOREventType(platform));
        }

        [Fact]
        public void ParseToNORRIDOREventType_TypeWithoutDeviceCode_GivesAll()
        {
            // LowSpeed has no device code of its own, so the reverse mapping falls back to
            // GPS_ALARM_TYPE_ALL.
            Assert.Equal(GPS_EventType.GPS_ALARM_TYPE_ALL, Funs.ParseToNORRIDOREventType(EventType.LowSpeed));
        }

        // ---- time stamps and positions ----

        private static uint PackTime(int year, int month, int day, int hour, int minute, int second)
        {
            // Layout read by GPSTime_S.GetValue: year minus 2000 in bits 0-5, month 6-9, day
            // 10-14, hour 15-19, minute 20-25, second 26-31. For example, 2023 is stored as 23.
            return (uint)((year - 2000) | month << 6 | day << 10 | hour << 15 | minute << 20 | second << 26);
        }

        [Fact]
        public void GPSTime_UnpacksTheBitFields()
        {
            var time = new GPSTime_S { DataValue = PackTime(2023, 7, 15, 13, 45, 30) };

            Assert.Equal(new DateTime(2023, 7, 15, 13, 45, 30), time.GetValue());
        }

        [Fact]
        public void GPSTime_InvalidFields_GiveMinValue()
        {
            // Month 0 cannot be parsed.
            Assert.Equal(DateTime.MinValue, new GPSTime_S { DataValue = 0 }.GetValue());
        }

        private static object Call(string method, params object[] args)
        {
            // Each call makes a fresh DataService and invokes the named non-public instance
            // method. A throw inside it reaches the test wrapped in TargetInvocationException.
            var service = new DataService();
            return typeof(DataService).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(service, args);
        }

        private static GPSVehicleGps_S Gps(uint status0)
        {
            return new GPSVehicleGps_S
            {
                Time = new GPSTime_S { DataValue = PackTime(2024, 2, 29, 8, 0, 5) },
                d1 = 653,               // speed 65.3
                d2 = 270,               // heading 270
                d3 = 9,                 // 9 satellites
                uiLiCheng = 12345,      // metres
                uiStatus = new uint[] { status0, 0, 0, 0 },
                sTempSensor = new short[4],
                nJingDu = 113264385,
                nWeiDu = 23129112,
                nGaoDu = 21
            };
        }

        [Fact]
        public void GPSConvert_ScalesThePositionRecord()
        {
            var dev = new Device { ID = "17" };

            // Status word 1 sets bit 0 only. The test expects IsValid with no statuses, and the
            // scaled values 113264385 to 113.264385 degrees, 653 to 65.3 and 12345 metres to
            // 12.345.
            var gps = (GPSData)Call("GPSConvert", dev, Gps(1));

            Assert.Equal("17", gps.DeviceID);
            Assert.True(gps.IsValid);
            Assert.Equal(113.264385, gps.LatLng.Lng, 6);
            Assert.Equal(23.129112, gps.LatLng.Lat, 6);
            Assert.Equal(65.3, gps.Speed, 3);
            Assert.Equal(270, gps.Direction);
            Assert.Equal(9, gps.SatelliteNum);
            Assert.Equal(12.345, gps.Mileage, 3);
            Assert.Equal(21, gps.Elevation);
            Assert.Equal(new DateTime(2024, 2, 29, 8, 0, 5), gps.Time);
            Assert.Empty(gps.Statuses);
        }

        [Theory]
        [InlineData(1u << 14, EventType.OverSpeed)]
        [InlineData(1u << 20, EventType.BoardOpened)]
        [InlineData(1u << 24, EventType.EmergencyButton)]
        [InlineData(1u << 27, EventType.CameraError)]
        public void GPSConvert_StatusBitsBecomeAlarms(uint bit, EventType expected)
        {
            // Here only the alarm bit is set and bit 0 is clear, so the position is expected
            // invalid.
            var gps = (GPSData)Call("GPSConvert", new Device(), Gps(bit));

            Assert.False(gps.IsValid);
            Assert.True(gps.IsAlarm);
            // Assert.Single also returns the one status, which is then compared.
            Assert.Equal(expected, Assert.Single(gps.Statuses));
        }

        [Fact]
        public void TrackQuery_PointsAfterTheBeginMessage_ReachTheCallerUntilItFinishes()
        {
            // As the SDK calls a query's callbacks: begin, a point, finished.
            var service = new DataService();
            var got = new List<TrackQueryCallbackEventType>();
            // field reads a non-public instance field of this one service by name.
            Func<string, object> field = name => typeof(DataService).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(service);
            ((Dictionary<int, GPSTrackQueryTask>)field("_gpsQueryTasks")).Add(7, new GPSTrackQueryTask { Dev = new Device(), UserHandle = 7, Callback = (d, g, et) => got.Add(et) });
            var onMessage = (FUNVehiTrackMsgCB)field("_vehicleTrackMsgCallback");
            var track = new GPSVehicleTrack_S { Alarm = new GPSVehicleAlarm_S { Alarm = new GPSAlarmInfo_S { Gps = Gps(1) } } };

            // The begin message itself adds no event. The data callback gives Transfering and the
            // finish message gives Finished, which is the order asserted.
            onMessage((int)GPS_Download_MSG.GPS_DOWNLOAD_MSG_BEGIN, 0, (IntPtr)7);
            ((FUNVehiTrackDataCB)field("_vehicleTrackDataCallback"))(ref track, (IntPtr)7);
            onMessage((int)GPS_Download_MSG.GPS_DOWNLOAD_MSG_FINISHED, 0, (IntPtr)7);

            Assert.Equal(new[] { TrackQueryCallbackEventType.Transfering, TrackQueryCallbackEventType.Finished }, got.ToArray());
        }

        [Fact]
        public void PlaybackDownloadMessage_ForADownloadNoLongerListed_IsPassedOver()
        {
            // As the SDK calls back after the download was stopped and taken off the list.
            var service = new MediaService();
            var onMessage = typeof(MediaService).GetMethod("OnPlaybackDownloadMessage", BindingFlags.Instance | BindingFlags.NonPublic);

            // Handle 99 matches no listed download; the test passes as long as neither message
            // throws.
            onMessage.Invoke(service, new object[] { (int)REAL_MSG_TYPE.NETMEDIA_REAL_MSG_PLAY_FINISHED, (IntPtr)99 });
            onMessage.Invoke(service, new object[] { (int)REAL_MSG_TYPE.NETMEDIA_REAL_MSG_USR_ERROR, (IntPtr)99 });
        }

        [Fact]
        public void PlaybackGpsFrame_ForAPlaybackNoLongerListed_IsPassedOver()
        {
            // As the SDK hands on a GPS side frame (a valid fix) after StopPlayback took the playback off.
            var service = new MediaService();
            var onFrame = typeof(MediaService).GetMethod("OnPlaybackFrame", BindingFlags.Instance | BindingFlags.NonPublic);
            // A zeroed 44-byte frame gets a 16-bit 1 at offset 0 and 'A' at offset 4. The frame
            // type packs the four characters into one int, first character highest.
            var frame = Marshal.AllocHGlobal(44);
            try
            {
                Marshal.Copy(new byte[44], 0, frame, 44);
                Marshal.WriteInt16(frame, 0, 1);
                Marshal.WriteByte(frame, 4, (byte)'A');
                onFrame.Invoke(service, new object[] { frame, 44, 'c' << 24 | 'd' << 16 | '9' << 8 | '9', 0UL, (IntPtr)99 });
            }
            finally
            {
                // The unmanaged buffer is freed even when Invoke throws.
                Marshal.FreeHGlobal(frame);
            }
        }

        [Fact]
        public void PlayedTime_OfALocalFilePlayedToItsEnd_IsItsLengthInSeconds()
        {
            var service = new MediaService();
            // _playTasks is reached through reflection on the file player and used as a plain
            // IDictionary.
            var tasks = (System.Collections.IDictionary)service.FilePlayer.GetType().GetField("_playTasks", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(service.FilePlayer);
            // Play id 41 is marked as played to its end, with one file of 65000 ms.
            tasks[41] = new PlayTask { PlayCompleted = true, FileInfos = new List<AVFILEInfo_S> { new AVFILEInfo_S { nTotalMinSecond = 65000 } } };

            Assert.Equal(ErrorCodes.Success, service.PlayControl(41, PlayMode.PlayLocalFile, PlayControlCmd.GetTimePlayed, out int seconds));
            // 65000 ms counts as 65 seconds played.
            Assert.Equal(65, seconds);
        }

        // ---- vehicle status ----

        [Fact]
        public void ParseVehicleStatusMore_ReadsTheStatusWord()
        {
            // GPS valid, ACC on, turning left, braking; 3G module state 5 (normal).
            uint st = 1 | 1 << 1 | 1 << 2 | 1 << 4 | 5u << 10;

            // The word traced: 1 + 2 + 4 + 16 + 5120 gives 5143, with module state 5 in bits 10
            // and up.
            var status = (VehicleStatus)Call("ParseVehicleStatusMore", new Device(), new uint[] { st, 0, 0, 0 });

            Assert.True(status.GPSValid);
            Assert.True(status.ACCOpen);
            Assert.True(status.TurnLeft);
            Assert.False(status.TurnRight);
            Assert.True(status.Brake);
            Assert.Equal(G3ModuleState.SignalNormal, status.G3ModuleStatus);
            // The other three words are zero, so no IO alarm is read.
            Assert.Equal(0, status.IOAlarm);
        }

        [Theory]
        [InlineData(7, GNSSStatus.ModuleBroken)]
        [InlineData(8, GNSSStatus.NoSignalLine)]
        [InlineData(9, GNSSStatus.SignalLineShortcut)]
        public void ParseVehicleStatusMore_GnssBitsOfTheFourthWord(int bit, GNSSStatus expected)
        {
            // Only the fourth word carries a bit, so any GNSS state must come from that word.
            var status = (VehicleStatus)Call("ParseVehicleStatusMore", new Device(), new uint[] { 0, 0, 0, 1u << bit });

            Assert.Equal(expected, status.GNSS);
        }
    }
}
