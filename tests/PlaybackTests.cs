/*
 * xUnit tests of the playback Shell and track player view models, run against fake DataService and
 * MediaService proxies that the constructor installs for each test. Each proxy answers
 * get_Permission with a permission that allows video, track and picture playback. Every other call
 * is logged in _calls with its arguments and then passed to _onCall. A test stands in for the
 * plug-in by setting _onCall, which reads a callback from a fixed argument position and feeds it
 * records, files or GPS points. The test then runs a command inside Published, which collects the
 * event arguments published meanwhile, and asserts on the logged calls, the view model state and
 * those events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.Practices.ServiceLocation;
using Platform.HW.Models;
using Prism.Events;
using WELTEVIA.DataCore;
using WELTEVIA.DataCore.GPS;
using WELTEVIA.DataCore.Media;
using WELTEVIA.DataCore.Services;
using WELTEVIA.Controls.UIItem;
using WELTEVIA.Fenrolia;
using WELTEVIA.Fenrolia.Media;
using WELTEVIA.Infrastructure;
using WELTEVIA.Model;
using WELTEVIA.Playback.Events;
using WELTEVIA.Playback.ViewModels;
using Xunit;
using static WELTEVIA.Tests.TestServices;

namespace WELTEVIA.Tests
{
    /// <summary>
    /// Playback's Shell and track player view models, over plug-in proxies put into DataEntry as a
    /// login does. Not here (no WPF in Mono): the speed/voltage charts, the map, the picture list.
    /// </summary>
    [Collection("Runtime")]
    public class PlaybackTests : IDisposable
    {
        static PlaybackTests()
        {
            // The locator and EventAggregator are process-wide, and the aggregator is created only
            // when none exists, so every test shares one aggregator.
            TestServices.UseLocator();
            if (Runtime.EventAggregator == null) Runtime.EventAggregator = new EventAggregator();
            // Under Mono a working tip's first call fails in its caller (no window type), later ones
            // inside MessageTip: the first failure is taken here.
            foreach (var m in typeof(WELTEVIA.Controls.TipBox.MessageTip).GetMethods().Where(m => m.Name.EndsWith("WorkingTip")))
                try { m.Invoke(null, m.GetParameters().Select(p => p.ParameterType == typeof(string) ? "" : null).ToArray()); } catch (Exception) { }
        }

        /// <summary>
        /// The log holds every proxy call except the permission getter, in call order, as member
        /// name plus argument array. It is written under a lock because the Shell can query from a
        /// worker task.
        /// </summary>
        readonly List<Tuple<string, object[]>> _calls = new List<Tuple<string, object[]>>();
        /// <summary>
        /// This does nothing by default, so commands simply get Success or true back. Tests replace
        /// it and pick the plug-in's callback by argument index: 9 for MediaQuery, 6 for FTP and
        /// picture queries, and 5 for QueryTrack.
        /// </summary>
        Action<object[]> _onCall = a => { };

        /// <summary>
        /// xUnit builds a new instance for each test, so _calls starts empty and _onCall starts as
        /// a no-op in every test.
        /// </summary>
        public PlaybackTests()
        {
            var permission = new Permission { playback = new WELTEVIA.Model.Playback { video = 1, track = 1, picture = 1 } };
            // One handler serves both fakes and dispatches on the member name. "get_Permission" is
            // the getter of the Permission property and is answered without being logged.
            object On(string name, object[] args)
            {
                if (name == "get_Permission") return permission;
                lock (_calls) _calls.Add(Tuple.Create(name, args));
                _onCall(args);
                // Every logged call gets a result: ErrorCodes.Success for MediaQuery and true for
                // anything else.
                return name == "MediaQuery" ? (object)ErrorCodes.Success : true;
            }
            SetService("DataService", new Fake<IDataServer>(On).GetTransparentProxy());
            SetService("MediaService", new Fake<IMediaService>(On).GetTransparentProxy());
        }

        /// <summary>
        /// Clearing both services after each test keeps one test's fakes out of the next test.
        /// </summary>
        public void Dispose()
        {
            SetService("DataService", null);
            SetService("MediaService", null);
        }

        /// <summary>
        /// This joins the values with spaces, so enum values read as their names, for example
        /// "RecordQuerying Success".
        /// </summary>
        static string Names<T>(IEnumerable<T> values) => string.Join(" ", values);

        static Device Dev(DeviceStates state = DeviceStates.Online)
        {
            var dev = new Device { ID = "d1", DeviceNo = "0001", State = state };
            // The device has two channels, numbered 0 and 1, and each points back to the device
            // through DVR.
            dev.Channels = new List<VideoChannel> { new VideoChannel { Number = 0, DVR = dev }, new VideoChannel { Number = 1, DVR = dev } };
            return dev;
        }

        static ShellViewModel Shell(PlaybackQueryType type, ResourceLocation loc = ResourceLocation.Terminal, Device dev = null)
        {
            var vm = new ShellViewModel();
            // The query type and location are taken from the Shell's own item lists, so First
            // throws if the Shell does not offer them.
            vm.QueryTypeItemSelected = vm.QueryTypes.First(q => q.QueryType == type);
            vm.QueryTargetItemSelected = vm.QueryTargetItems.First(t => t.Target == loc);
            vm.DVRSelected = dev ?? Dev();
            // The times sit on a different day from Date. The first theory shows that starting a
            // query moves the begin time onto Date.
            vm.Date = new DateTime(2024, 5, 3);
            vm.DateTimeBegin = new DateTime(2001, 1, 1, 8, 0, 0);
            vm.DateTimeEnd = new DateTime(2001, 1, 1, 17, 30, 0);
            return vm;
        }

        /// <summary>
        /// A point at 08:minute on 3 May 2024 for device d1. The track test passes lat 0 to make a
        /// point without a position.
        /// </summary>
        static GPSData Gps(int minute, double lat = 22.5) =>
            new GPSData { DeviceID = "d1", Time = new DateTime(2024, 5, 3, 8, minute, 0), LatLng = new LatLng { Lat = lat, Lng = 114.1 } };

        [Theory]
        [InlineData(8, 17, "Online", PlaybackQueryType.Record, true)]
        [InlineData(17, 8, "Online", PlaybackQueryType.Record, false)]    // end before start
        [InlineData(8, 8, "Online", PlaybackQueryType.Record, false)]     // end at start
        [InlineData(8, 17, null, PlaybackQueryType.Record, false)]        // no device
        [InlineData(8, 17, "Offline", PlaybackQueryType.Record, false)]   // the device is searched, but offline
        [InlineData(8, 17, "Offline", PlaybackQueryType.Track, true)]     // tracks come from the platform
        public void A_query_starts_only_with_a_device_and_an_end_after_the_start(int begin, int end, string state, PlaybackQueryType type, bool starts)
        {
            // "Offline" gives an offline device and any other state gives an online one; a null
            // state then removes the device entirely.
            var vm = Shell(type, dev: Dev(state == "Offline" ? DeviceStates.Offline : DeviceStates.Online));
            if (state == null) vm.DVRSelected = null;
            vm.DateTimeBegin = new DateTime(2001, 1, 1, begin, 0, 0);
            vm.DateTimeEnd = new DateTime(2001, 1, 1, end, 0, 0);

            var events = Published<RecordQueryEvent, RecordQueryEventArgs>(() => vm.QueryRecordCommand.Execute(null));

            Assert.Equal(starts, events.Any(e => e.Process == ErrorCodes.RecordQuerying));
            // A logged call means the Shell asked the plug-in to search; a refused query publishes
            // nothing and calls nothing.
            Assert.Equal(starts, _calls.Count > 0);
            Assert.Equal(new DateTime(2024, 5, 3, begin, 0, 0), vm.DateTimeBegin);   // moved onto the chosen day
        }

        [Fact]
        public void Records_from_the_media_plugin_fill_the_file_list_and_are_passed_on()
        {
            var vm = Shell(PlaybackQueryType.Record);
            var r1 = new RecordInfo { ChannelNum = 0, Begin = new DateTime(2024, 5, 3, 8, 10, 0) };
            var r2 = new RecordInfo { ChannelNum = 1, Begin = new DateTime(2024, 5, 3, 9, 0, 0) };
            // The fake plays the plug-in: three Transferring callbacks, one of them with no
            // record, then a closing Success with no record.
            _onCall = a =>
            {
                var cb = (RecordQueryCallback)a[9];
                foreach (var r in new[] { r1, null, r2 })   // no record: not listed
                    cb("d1", r, PlaybackQueryType.Record, ErrorCodes.Transferring);
                cb("d1", null, PlaybackQueryType.Record, ErrorCodes.Success);
            };

            var events = Published<RecordQueryEvent, RecordQueryEventArgs>(() => vm.QueryRecordCommand.Execute(null));

            Assert.Equal(new[] { r1, r2 }, vm.RecordInfos);
            // The Shell publishes RecordQuerying at the start. It then passes on every callback,
            // including the Transferring one that carried no record.
            Assert.Equal("RecordQuerying Transferring Transferring Transferring Success", Names(events.Select(e => e.Process)));
            var call = Assert.Single(_calls);
            Assert.Empty((List<VideoChannel>)call.Item2[2]);                         // no channel chosen: the whole device
            // Arguments 5 to 7 of MediaQuery carry the location, the record type and the alarm
            // filter.
            Assert.Equal("MediaQuery Terminal Normal None", Names(new[] { call.Item1 }.Concat(call.Item2.Skip(5).Take(3))));

            // A new query starts with an empty list, for the channel chosen.
            _onCall = a => { };
            // Once a channel is chosen, the next query sends a channel list holding only that
            // channel.
            vm.ChannelSelected = vm.DVRSelected.Channels[1];
            vm.QueryRecordCommand.Execute(null);
            Assert.Empty(vm.RecordInfos);
            Assert.Same(vm.DVRSelected.Channels[1], ((List<VideoChannel>)_calls[1].Item2[2]).Single());
        }

        /// <summary>The Shell's query, the plug-in answering these files: what it publishes until the closing Success.</summary>
        List<RecordQueryEventArgs> QueryFiles(ShellViewModel vm, params IDPicResultData[] files)
        {
            // The callback at index 6 receives every file in one IDPicResultFiles with Finished.
            // The Shell turns this into its own Transferring and Success events.
            _onCall = a => ((Action<object, TrackQueryCallbackEventType>)a[6])(new IDPicResultFiles { files = files.ToList() }, TrackQueryCallbackEventType.Finished);
            var got = new List<RecordQueryEventArgs>();
            Published<RecordQueryEvent, RecordQueryEventArgs>(() =>
            {
                vm.QueryRecordCommand.Execute(null);   // searched on a worker task
                // Waits up to 5 seconds for the closing Success, and fails if it never comes. The
                // lock matters because got is filled from the worker task.
                Assert.True(SpinWait.SpinUntil(() => { lock (got) return got.Any(e => e.Process == ErrorCodes.Success); }, 5000));
            }, got);
            return got;
        }

        [Fact]
        public void Files_on_the_FTP_server_become_records_with_their_channel_and_alarm_type()
        {
            var vm = Shell(PlaybackQueryType.Record, ResourceLocation.FTP);
            var got = QueryFiles(vm,
                new IDPicResultData { channel = "2", alarmType = "0", size = "1024", start = new DateTime(2024, 5, 3, 8, 0, 0) },
                new IDPicResultData { channel = "0", alarmType = "3", size = "10" },
                new IDPicResultData { channel = "1", alarmType = "35", size = "10" });

            var call = Assert.Single(_calls);                                          // channels are sent one-based
            // Argument 0 is the device number and argument 1 joins its channels 0 and 1 as
            // one-based "1;2". Argument 5 is expected to be 5.
            Assert.Equal("QueryFtpFiles 0001 1;2 5", $"{call.Item1} {call.Item2[0]} {call.Item2[1]} {call.Item2[5]}");
            // Channel "0" is held at 0; alarm types from 30 on are shifted by 1000.
            Assert.Equal("1 Normal 0 1024, 0 Alarm 3 10, 0 Alarm 1035 10", string.Join(", ", vm.RecordInfos.Select(r => $"{r.ChannelNum} {r.RecordType} {(int)r.AlarmType} {r.FileLenght}")));
            // The closing event names the query's own type: the Shell fills its cells for Record.
            Assert.Equal(PlaybackQueryType.Record, got.Single(e => e.Process == ErrorCodes.Success).QueryType);
        }

        /// <summary>
        /// The picture list (UCPBImageViewModel) keeps the records of Transferring events and shows
        /// them, ordered by time, at the closing Success; it holds WPF types (a Style, the rows'
        /// images), so Mono cannot load it and the test stops at the events it listens to.
        /// </summary>
        [Fact]
        public void Pictures_arrive_as_the_records_the_picture_list_collects_before_the_closing_success()
        {
            // The files carry the device's number "0001" as deviceID, and they arrive out of time
            // order.
            var got = QueryFiles(Shell(PlaybackQueryType.Image),
                new IDPicResultData { deviceID = "0001", channel = "2", path = "pictures/late.png", start = new DateTime(2024, 5, 3, 9, 0, 0) },
                new IDPicResultData { deviceID = "0001", channel = "1", path = "pictures/early.png", start = new DateTime(2024, 5, 3, 8, 0, 0), alarmTypeDecode = "7" });

            Assert.Equal("QueryPic", Assert.Single(_calls).Item1);
            // Five events: the Shell's RecordQuerying, a Transferring with no record, one
            // Transferring per picture, and the closing Success.
            Assert.Equal("RecordQuerying Transferring Transferring Transferring Success", Names(got.Select(e => e.Process)));
            Assert.All(got, e => Assert.Equal(PlaybackQueryType.Image, e.QueryType));
            // The first Transferring marks the start; then one per picture with its record, as found,
            // on the channel counted from 0.
            Assert.Equal("pictures/late.png 09:00 Normal 1, pictures/early.png 08:00 Alarm 0",
                string.Join(", ", got.Where(e => e.Record != null).Select(e => $"{e.Record.FilePath} {e.Record.Begin:HH:mm} {e.Record.RecordType} {e.Record.ChannelNum}")));
        }

        [Fact]
        public void The_last_hour_choice_searches_the_hour_up_to_now()
        {
            var vm = Shell(PlaybackQueryType.Record);
            vm.TimeItemSelected = vm.TimeItems.First(t => t.Section == TimeSection.LastHour);

            // From an hour ago, or from midnight in the day's first hour: a search runs on one day.
            Assert.InRange(vm.DateTimeBegin, DateTime.Now.AddMinutes(-61), vm.DateTimeEnd);
            Assert.Equal(vm.DateTimeEnd.Date, vm.DateTimeBegin.Date);
        }

        /// <summary>
        /// Each row gives a search-mode index and the metre and second intervals expected in the
        /// QueryTrack call.
        /// </summary>
        [Theory]
        [InlineData(0, 10000, 1800)]
        [InlineData(2, 1000, 600)]
        [InlineData(4, 100, 120)]
        public void A_track_query_takes_the_search_mode_intervals_and_the_points_with_a_position(int mode, double metres, double seconds)
        {
            var vm = Shell(PlaybackQueryType.Track);
            vm.TrackSearchModeSelected = vm.TrackSearchModeItems[mode];
            GPSData p1 = Gps(1), p2 = Gps(2);
            _onCall = a =>
            {
                // Of the four Transfering callbacks, one point has latitude 0 and one is null.
                // Only the two positioned points may reach GPSDatas or the events.
                var cb = (TrackQueryCallback)a[5];
                foreach (var p in new[] { p1, Gps(3, lat: 0), null, p2 })
                    cb(vm.DVRSelected, p, TrackQueryCallbackEventType.Transfering);
                cb(vm.DVRSelected, null, TrackQueryCallbackEventType.Finished);
            };

            var events = Published<TrackQueryDataCallbackEvent, TrackQueryDataCallbackEventArgs>(() => vm.QueryRecordCommand.Execute(null));

            var call = Assert.Single(_calls);
            // Arguments 3 and 4 of QueryTrack are the distance and time intervals of the chosen
            // search mode.
            Assert.Equal($"QueryTrack {metres} {seconds}", $"{call.Item1} {call.Item2[3]} {call.Item2[4]}");
            Assert.Equal(new[] { p1, p2 }, vm.GPSDatas);
            // The Shell publishes Starting itself, then one Transfering per kept point, then
            // Finished. The two dropped points produce no event.
            Assert.Equal("Starting Transfering Transfering Finished", Names(events.Select(e => e.EventType)));
            Assert.Equal(new[] { p1, p2 }, events.Where(e => e.GPS != null).Select(e => e.GPS));
        }

        /// <summary>
        /// A track of n points, one minute apart from 08:00.
        /// </summary>
        static List<GPSData> Track(int n) => Enumerable.Range(0, n).Select(i => Gps(i)).ToList();

        // The TrackPlayEvents from play to stop.
        static List<TrackPlayEventArgs> Play(UCTrackProfileViewModel vm, Action<List<TrackPlayEventArgs>> during)
        {
            // during runs on the test thread while the player runs. Afterwards Play waits up to 5
            // seconds for a Stop event and returns every event published, without failing on
            // timeout.
            var got = new List<TrackPlayEventArgs>();
            return Published<TrackPlayEvent, TrackPlayEventArgs>(() =>
            {
                vm.PlayCommand.Execute(null);
                during(got);
                SpinWait.SpinUntil(() => { lock (got) return got.Any(e => e.PlayState == TrackPlayState.Stop); }, 5000);
            }, got);
        }

        [Theory]
        [InlineData(1, 1, 2)]    // x2: 500 ms a point
        [InlineData(5, 6, 8)]    // x32: 31 ms a point (some slack for a busy machine)
        public void The_speed_sets_the_time_per_point_and_the_player_stops_back_at_the_first(int speedIndex, int leastIn400ms, int mostIn400ms)
        {
            var empty = new UCTrackProfileViewModel();
            // With no track the play command has nothing to start, so the state stays None.
            empty.PlayCommand.Execute(null);                                   // no track: nothing plays
            Assert.Equal(TrackPlayState.None, empty.PlayState);

            // SelectIndex picks the speed from the player's list; see the rows above for the times
            // each gives per point.
            var vm = new UCTrackProfileViewModel { Track = Track(8), SelectIndex = speedIndex };
            string played = null;
            var got = Play(vm, g =>
            {
                Thread.Sleep(400);
                // Maps each Playing event to its point's index in the track. The lock guards
                // against the player's thread adding events meanwhile.
                lock (g) played = Names(g.Where(e => e.PlayState == TrackPlayState.Playing).Select(e => vm.Track.IndexOf(e.GPS)));
                vm.StopCommand.Execute(null);
            });

            var indexes = played.Split(' ');
            Assert.Equal("0", indexes[0]);
            Assert.InRange(indexes.Length, leastIn400ms, mostIn400ms);
            // Stopping publishes the first point last, so the player rests back at the start.
            Assert.Same(vm.Track[0], got.Last().GPS);
            Assert.Equal(TrackPlayState.Stop, vm.PlayState);
        }

        [Fact]
        public void Play_toggles_pause_and_a_point_click_jumps_only_while_playing()
        {
            // At x2 a point plays every 500 ms.
            var vm = new UCTrackProfileViewModel { Track = Track(10), SelectIndex = 1 };   // x2
            var click = Runtime.EventAggregator.GetEvent<SpeedProfilePointClickEvent>();
            List<TrackPlayJumpEventArgs> jumps = null;
            var got = Play(vm, g =>
            {
                Thread.Sleep(100);
                // Running the play command while playing pauses the player.
                vm.PlayCommand.Execute(null);                                  // pause
                Assert.Equal(TrackPlayState.Pause, vm.PlayState);
                jumps = Published<TrackPlayJumpEvent, TrackPlayJumpEventArgs>(() =>
                {
                    // A click while paused must not publish a jump; only the later click at index
                    // 5 shows up in jumps.
                    click.Publish(new SpeedProfilePointClickEventArgs { GPS = vm.Track[7] });
                    vm.PlayCommand.Execute(null);                              // resume
                    // After this jump, playback continues from index 5 and reaches 6 about 500 ms
                    // later, inside the 900 ms wait. Had the paused click moved the player to 7,
                    // index 8 would also have played within that time.
                    click.Publish(new SpeedProfilePointClickEventArgs { GPS = vm.Track[5] });
                });
                Thread.Sleep(900);
                Runtime.EventAggregator.GetEvent<QueryTypeSelectedChangedEvent>().Publish(new QueryTypeSelectedChangedEventArg { QueryType = PlaybackQueryType.Record });   // leaving tracks stops it
            });

            Assert.Same(vm.Track[5], Assert.Single(jumps).GPS);
            var played = got.Where(e => e.PlayState == TrackPlayState.Playing).Select(e => vm.Track.IndexOf(e.GPS)).ToList();
            Assert.Contains(6, played);                                        // goes on after the clicked point
            Assert.DoesNotContain(8, played);                                  // the click while paused did not move it
            // The pause event carries no point.
            Assert.Contains(got, e => e.PlayState == TrackPlayState.Pause && e.GPS == null);
            Assert.Equal(TrackPlayState.Stop, vm.PlayState);
        }
    }
}
