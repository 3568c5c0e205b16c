/*
 * Tests drive the client's login, data loading and follow-up requests against a test server
 * started on a free loopback port, and read each result back as a string. Each test calls AdminJob
 * or LoginJob. LoginJob builds a separate AppDomain rooted at the hwclient folder, passes the
 * port, credentials, job name and a second released port through SetData, and runs InClient.Start
 * there with DoCallBack. Inside that domain InClient installs a service locator that hands out one
 * event aggregator, logs in, loads the device tree and runs the named job, storing each result
 * under a key. LoginJob then reads a fixed list of keys back before unloading the domain, and keys
 * a job never set come back null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using Microsoft.Practices.ServiceLocation;
using Newtonsoft.Json.Linq;
using Prism.Events;
using WELTEVIA.DataCore;
using WELTEVIA.DataCore.Events;
using WELTEVIA.DataCore.GPS;
using WELTEVIA.Fenrolia;
using WELTEVIA.Model;
using Xunit;

namespace WELTEVIA.Tests
{
    /// <summary>
    /// The login job below the window, against the HWServer stand-in of the HW (Selvero) platform:
    /// DataEntry picks the data plug-in by brand through MEF, logs in over HTTP and loads the device tree.
    /// The job runs in an AppDomain laid out like the program's folder (the test build makes hwclient/):
    /// WELTEVIA.DataCore.dll with Platform.HW.dll in plugins/ beside it, the other libraries in lib/.
    /// Each test's server also serves the push channel on 127.0.0.1:36300, the port the plug-in connects to.
    /// </summary>
    public class HWLoginTests
    {
        /// <summary>
        /// Bin is the test assembly's folder; data.json and the hwclient folder are both found
        /// relative to it.
        /// </summary>
        static readonly string Bin = Path.GetDirectoryName(typeof(HWLoginTests).Assembly.Location);
        static readonly string DataFile = Path.Combine(Bin, "data.json");
        /// <summary>
        /// The expected values come from the same file each server is started with, so the tests
        /// follow whatever that file holds.
        /// </summary>
        internal static readonly JObject Data = JObject.Parse(File.ReadAllText(DataFile));
        /// <summary>
        /// TrackDevice and the range pick the device for the track and push jobs. The range is
        /// compared as text in the tests and parsed with DateTime.Parse in the client. NewPassword
        /// is what the password jobs change to.
        /// </summary>
        const string TrackDevice = "0000A1", TrackBegin = "2026-12-13 07:00:00", TrackEnd = "2026-12-13 08:00:00", NewPassword = "admin-2027";

        /// <summary>
        /// Binding to port 0 lets the operating system choose an unused loopback port. The listener
        /// is stopped at once so the server, or nobody in the case of deadPort, can take that port.
        /// </summary>
        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void Login_and_LoadData_bring_the_platforms_vehicles_and_devices()
        {
            // A null job matches no case of the client's switch, so only the login and the loading
            // run.
            var rs = AdminJob(null);

            Assert.Equal(ErrorCodes.Success.ToString(), rs["login"]);
            Assert.Equal("True", rs["loaded"]);
            var vehicles = JObject.Parse(File.ReadAllText(DataFile))["vehicles"];
            // The client sorts whole entries, each starting with its device number, so the first
            // word of each entry is compared in order against the file's sorted numbers.
            Assert.Equal(vehicles.Select(v => (string)v["deviceno"]).OrderBy(n => n), rs["devices"].Split(';').Select(d => d.Split(' ')[0]));
            Assert.Equal(vehicles.Select(v => (string)v["plateno"]).OrderBy(n => n), rs["vehicles"].Split(';').Select(v => v.Split(' ')[0]));
            // Device: state from the access mode (-1 offline), channels from the channel names, media server from the server list.
            Assert.Contains("0000A1 Online 4 127.0.0.1:36500", rs["devices"].Split(';'));
            // Each entry reads number, state, channel count and the media server as address:port;
            // here that is Offline with two channels.
            Assert.Contains("0000A2 Offline 2 127.0.0.1:36500", rs["devices"].Split(';'));
            // Vehicle: same record as its device, fleet from the fleet list.
            Assert.Contains("T-007 0000T1 Trucks", rs["vehicles"].Split(';'));
        }

        /// <summary>
        /// The first case has a server that rejects the password; the second has nothing listening
        /// on the freshly released port.
        /// </summary>
        [Theory]
        [InlineData("admin", "wrong", true, ErrorCodes.LogInFaild)]         // the platform refuses the password
        [InlineData("admin", "admin", false, ErrorCodes.NetOrServerError)]  // nothing answers at the address
        public void Login_is_refused(string user, string password, bool serverRuns, ErrorCodes expected)
        {
            int port = FreePort();
            Dictionary<string, string> rs;
            // A using over a null expression is legal in C# and disposes nothing, so the second
            // case logs in with no server at all.
            using (serverRuns ? HWServer.Server.Start(port, DataFile) : null)
                rs = LoginJob(port, user, password);

            Assert.Equal(expected.ToString(), rs["login"]);
            // LoginAndLoad returns before it sets "loaded" when the login fails, so GetData gives
            // null.
            Assert.Null(rs["loaded"]);
        }

        [Fact]
        public void The_login_windows_steps_after_Login_are_answered_from_the_platforms_data()
        {
            var rs = AdminJob("steps");

            // Settings are keyed by configType: entry 5 is read as an object whose properties are
            // compared with the alarms, and entry 2 holds the "gps" string.
            var config = Data["globalParams"].ToDictionary(p => (int)p["configType"], p => p["configJson"]);
            Assert.Equal(string.Join(";", ((JObject)config[5]).Properties().Select(p => $"{p.Name}={p.Value}")), rs["alarms"]);
            Assert.Equal(string.Join(";", Data["oilSensors"].Select(o => (string)o["sensorName"])), rs["oil"]);
            // The file holds the default location as comma-separated text, while the client's
            // parts are joined with ';', so the commas are swapped before comparing.
            Assert.Equal(((string)config[2]["gps"]).Replace(",", ";"), rs["location"]);
            // Only keys whose "enbale" flag is true count; the field is spelled as in the data
            // file.
            Assert.Equal(string.Join(";", Data["selectMapKeys"].Where(k => (bool)k["enbale"]).Select(k => (string)k["key"])), rs["mapkeys"]);
            // Drivers sit in groups; each group's treeList is flattened in file order.
            Assert.Equal(string.Join(";", Data["drivers"].SelectMany(g => g["treeList"]).Select(x => (string)x["drivername"])), rs["drivers"]);
        }

        [Fact]
        public void A_track_query_brings_the_devices_points_and_alarms_of_the_range_only()
        {
            var rs = AdminJob("track");

            // A record is in range when it belongs to TrackDevice and its time, compared as text,
            // lies between begin and end inclusive. This works because the yyyy-MM-dd HH:mm:ss
            // form sorts in time order.
            Func<JToken, string, bool> inRange = (r, time) => (string)r["deviceno"] == TrackDevice
                && string.CompareOrdinal((string)r[time], TrackBegin) >= 0 && string.CompareOrdinal((string)r[time], TrackEnd) <= 0;
            // Track points are expected with IsAlarm False and alarms with True, formatted as the
            // client formats them, then sorted like the client's list.
            var expected = Data["tracks"].Where(p => inRange(p, "dtu")).Select(p => $"{p["dtu"]} {p["longitude"]} False")
                .Concat(Data["alarms"].Where(a => inRange(a, "createtime")).Select(a => $"{a["createtime"]} {a["longitude"]} True")).OrderBy(x => x);
            // "Finished" must be the first non-Transfering event the query callback reported.
            Assert.Equal("Finished", rs["trackEnd"]);
            Assert.Equal(expected, rs["track"].Split(';'));
        }

        [Fact]
        public void An_alarm_is_handled_and_an_unknown_one_refused()
        {
            var rs = AdminJob("handle");

            // The handle job handles "a-0001" and then "a-9999"; the first must succeed and the
            // second must be refused.
            Assert.Equal("True False", rs["handled"]);
        }

        [Fact]
        public void The_push_channel_brings_a_vehicles_position_and_an_alarm()
        {
            var rs = AdminJob("push");

            // After the pushes, the client's position for TrackDevice must equal the status
            // location the file gives that vehicle.
            var location = Data["vehicles"].First(v => (string)v["deviceno"] == TrackDevice)["status"]["location"];
            Assert.Equal($"{location["latitude"]} {location["longitude"]} {location["speed"]} {location["dtu"]}", rs["gps"]);
            var alarm = Data["alarms"].First(a => (string)a["deviceno"] == TrackDevice && (int)a["alarmState"] == 0);
            // The device's open alarm, with alarmState 0, must arrive as
            // EventType.H_OverSpeedAlarm.
            Assert.Contains($"{alarm["guid"]} {TrackDevice} {EventType.H_OverSpeedAlarm}", rs["pushed"].Split(';'));
            // An alarm whose value the platform sends as "null" arrives too.
            var blank = Data["alarms"].First(a => (string)a["alarmvalue"] == "null");
            // Only the id and device are checked, because this alarm's event type is not fixed
            // here.
            Assert.Contains(rs["pushed"].Split(';'), p => p.StartsWith($"{blank["guid"]} {blank["deviceno"]} "));
        }

        [Fact]
        public void A_pushed_alarm_brings_its_linkage()
        {
            var rs = AdminJob("push");

            // The device's alarm with a linkage record in the data file locks the map, opens the sound and names the channels to open.
            var alarm = Data["alarms"].First(a => (string)a["deviceno"] == TrackDevice && (int)a["alarmState"] == 0 && a["linkage"] != null);
            // LockMap and OpenSound must both be True, and OpenVideoChs must equal the record's
            // client openVideoChs text.
            Assert.Contains($"{alarm["guid"]} True True {alarm["linkage"]["client"]["openVideoChs"]}", rs["linkage"].Split('\n'));
        }

        [Fact]
        public void A_changed_password_refuses_the_old_one_at_the_next_login()
        {
            // All three logins share one server, so the changed password carries over between them
            // even though each LoginJob makes a fresh domain.
            int port = FreePort();
            using (HWServer.Server.Start(port, DataFile))
            {
                // A wrong old password is refused with the platform's message; the right one changes it.
                Assert.Equal("old password error;True", LoginJob(port, "admin", "admin", "password")["changed"]);
                // The old password now fails like any wrong one.
                Assert.Equal(ErrorCodes.LogInFaild.ToString(), LoginJob(port, "admin", "admin")["login"]);
                Assert.Equal(ErrorCodes.Success.ToString(), LoginJob(port, "admin", NewPassword)["login"]);
            }
        }

        [Fact]
        public void What_the_platform_no_longer_answers_is_not_told_as_done()
        {
            // After the login nothing answers at the platform's address: the password change, a new
            // fence and a file download fail, and the download's task is told.
            var rs = AdminJob("unreachable");

            // The unreachable job points the data service at a port where nothing listens, so each
            // request reports failure.
            Assert.Equal("False", rs["changed"]);
            Assert.Equal("False", rs["fence"]);
            // The first word is the download's own result; the second is the one DownloadMsgEvent
            // message it published.
            Assert.Equal("Failed Failed", rs["download"]);
        }

        /// <summary>The administrator's login and the named job (none: the login and device loading alone), against a stand-in of its own.</summary>
        static Dictionary<string, string> AdminJob(string job)
        {
            // Each admin job gets its own server on its own port. The server is disposed once the
            // client domain has returned.
            int port = FreePort();
            using (HWServer.Server.Start(port, DataFile))
                return LoginJob(port, "admin", "admin", job);
        }

        static Dictionary<string, string> LoginJob(int port, string user, string password, string job = null)
        {
            // The domain's base is hwclient and lib is probed for private assemblies, so the
            // client's libraries load from there and not from the test folder.
            var setup = new AppDomainSetup { ApplicationBase = Path.Combine(Bin, "hwclient"), PrivateBinPath = "lib" };
            // Statics such as DataEntry.Instance and the locator provider belong to one AppDomain,
            // so each call starts with fresh ones, and unloading the domain drops them.
            var domain = AppDomain.CreateDomain("hwclient", null, setup);
            try
            {
                domain.SetData("port", port);
                domain.SetData("user", user);
                domain.SetData("password", password);
                domain.SetData("job", job);
                // deadPort is a second released port, used only by the "unreachable" job as an
                // address with no listener.
                domain.SetData("deadPort", FreePort());
                // DoCallBack runs the static InClient.Start in the new domain and returns when it
                // finishes.
                domain.DoCallBack(InClient.Start);
                // Every key is read whether a job set it or not; unset keys give null. Only
                // strings cross between the domains.
                return new[] { "login", "loaded", "devices", "vehicles", "alarms", "oil", "location", "mapkeys", "drivers", "track", "trackEnd", "handled", "gps", "pushed", "linkage", "changed", "fence", "download" }
                    .ToDictionary(k => k, k => (string)domain.GetData(k));
            }
            finally
            {
                // The domain is unloaded in finally, so a throwing job still releases it and its
                // open connections.
                AppDomain.Unload(domain);
            }
        }

        /// <summary>Runs inside the client domain.</summary>
        static class InClient
        {
            /// <summary>
            /// There is one aggregator per domain. The locator returns it to DataEntry and the
            /// plug-in, and the jobs subscribe on it to see what they publish.
            /// </summary>
            static readonly IEventAggregator Events = new EventAggregator();

            class Locator : ServiceLocatorImplBase
            {
                /// <summary>
                /// Only IEventAggregator resolves; every other service type gives null.
                /// </summary>
                protected override object DoGetInstance(Type serviceType, string key) => serviceType == typeof(IEventAggregator) ? Events : null;
                protected override IEnumerable<object> DoGetAllInstances(Type serviceType) => new object[0];
            }

            public static void Start()
            {
                // What the bootstrapper does first: DataEntry and the plug-in take the event aggregator from the service locator.
                ServiceLocator.SetLocatorProvider(() => new Locator());
                LoginAndLoad();
            }

            /// <summary>
            /// NoInlining keeps the JIT from folding this method into Start. Its body, with the
            /// DataEntry and model types it names, is then compiled only when Start calls it, after
            /// the locator provider is set.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            static void LoginAndLoad()
            {
                var d = AppDomain.CurrentDomain;
                // The first item of the result is the error code; the later keys depend on it
                // being Success.
                var rs = DataEntry.Instance.Login("127.0.0.1", (int)d.GetData("port"), (string)d.GetData("user"), (string)d.GetData("password"), DeviceBrands.Selvero);
                d.SetData("login", rs.Item1.ToString());
                if (rs.Item1 != ErrorCodes.Success)
                    return;
                // The loading task is waited on through Result, and its bool is stored as "True"
                // or "False".
                d.SetData("loaded", DataEntry.Instance.LoadData().Result.ToString());
                // With no media server, the null-conditional parts leave only ':' after the
                // channel count.
                d.SetData("devices", string.Join(";", DataEntry.Instance.GetAll<Device>()
                    .Select(x => $"{x.DeviceNo} {x.State} {x.Channels.Count} {x.MediaSer?.Addr}:{x.MediaSer?.Port}").OrderBy(s => s)));
                d.SetData("vehicles", string.Join(";", DataEntry.Instance.GetAll<Vehicle>()
                    .Select(v => $"{v.PlateNum} {v.Device?.DeviceNo} {v.Fleet?.Name}").OrderBy(s => s)));
                var ds = DataEntry.Instance.DataService;
                // dev is the TrackDevice model used by the track and push jobs.
                var dev = DataEntry.Instance.GetModel<Device>(x => x.DeviceNo == TrackDevice);
                switch ((string)d.GetData("job"))
                {
                    case "steps": // what WinLogInViewModel.FinishLogIn asks the platform for
                        d.SetData("alarms", string.Join(";", ds.GetCustomAlarm().Select(a => $"{a.Key}={a.Value}")));
                        d.SetData("oil", string.Join(";", ds.GetOilSensor().Select(o => o.sensorName)));
                        d.SetData("location", string.Join(";", ds.GetMapDefaultLocaltion()));
                        d.SetData("mapkeys", string.Join(";", ds.getSeletctMapKey().Select(m => m.key)));
                        d.SetData("drivers", string.Join(";", ds.GetAllDrivers().Select(x => x.Drivername)));
                        break;
                    case "track":
                        var points = new List<string>();
                        var end = new ManualResetEventSlim();
                        // The callback may get a null gps for events without a point. Any event
                        // other than Transfering ends the query and releases the wait.
                        ds.QueryTrack(dev, DateTime.Parse(TrackBegin), DateTime.Parse(TrackEnd), 0, 0, (device, gps, et) =>
                        {
                            if (gps != null)
                                points.Add($"{gps.Time:yyyy-MM-dd HH:mm:ss} {gps.LatLng.Lng} {gps.IsAlarm}");
                            if (et != TrackQueryCallbackEventType.Transfering)
                            {
                                d.SetData("trackEnd", et.ToString());
                                end.Set();
                            }
                        });
                        // The wait ends after at most ten seconds; on timeout trackEnd stays null
                        // and the points gathered so far are still reported.
                        end.Wait(10000);
                        d.SetData("track", string.Join(";", points.OrderBy(p => p)));
                        break;
                    case "handle":
                        // Each call handles one alarm id as user admin with a null first argument,
                        // and gives back the platform's success as a bool.
                        Func<string, bool> handle = id => ds.HandleAlarm(null, new AlarmHandling { EventInfoID = id, Handler = new User { Name = "admin" }, HandleContent = "checked", TakeType = "0" });
                        d.SetData("handled", $"{handle("a-0001")} {handle("a-9999")}");
                        break;
                    case "push":
                        ds.GetAllDrivers(); // as the login window does before the main window shows pushed status
                        var pushed = new List<string>();
                        var linkage = new List<string>();
                        // PublisherThread runs the handler on whatever thread publishes the pushed
                        // alarm, so both lists are guarded by one lock. The final true keeps the
                        // lambda referenced strongly.
                        Events.GetEvent<AlarmEvent>().Subscribe(a =>
                        {
                            lock (pushed)
                            {
                                pushed.Add($"{a.Info.ID} {a.Info.Device.DeviceNo} {a.EventType}");
                                linkage.Add($"{a.Info.ID} {a.Info.LockMap} {a.Info.OpenSound} {a.Info.OpenVideoChs}");
                            }
                        }, ThreadOption.PublisherThread, true);
                        // The GPS time before the pushes lets the wait notice a new position
                        // arriving.
                        var before = dev.GPS.Time;
                        // The wait lasts up to twenty seconds, until an alarm from TrackDevice, an
                        // alarm from another device and a new position have all arrived. On
                        // timeout, whatever arrived is reported.
                        SpinWait.SpinUntil(() => { lock (pushed) return pushed.Any(p => p.Contains(TrackDevice)) && pushed.Any(p => !p.Contains(TrackDevice)) && dev.GPS.Time != before; }, 20000);
                        d.SetData("gps", $"{dev.GPS.LatLng.Lat} {dev.GPS.LatLng.Lng} {dev.GPS.Speed} {dev.GPS.Time:yyyy-MM-dd HH:mm:ss}");
                        lock (pushed)
                        {
                            d.SetData("pushed", string.Join(";", pushed));
                            d.SetData("linkage", string.Join("\n", linkage)); // the channels to open are parted by ';'
                        }
                        break;
                    case "password":
                        string refused;
                        // A refused old password may come back as a result or as an exception, so
                        // either one's text is stored.
                        try { refused = ds.UpdatePwd("wrong", NewPassword, NewPassword).ToString(); }
                        catch (Exception ex) { refused = ex.Message; }
                        d.SetData("changed", $"{refused};{ds.UpdatePwd((string)d.GetData("password"), NewPassword, NewPassword)}");
                        break;
                    case "unreachable":
                        int deadPort = (int)d.GetData("deadPort");
                        // Port is set through reflection so that every later request goes to
                        // deadPort.
                        ds.GetType().GetProperty("Port").SetValue(ds, deadPort);
                        var told = new List<string>();
                        // Every DownloadMsgEvent message type is recorded in the order it is
                        // published.
                        Events.GetEvent<DownloadMsgEvent>().Subscribe(m => told.Add(m.MsgType.ToString()), ThreadOption.PublisherThread, true);
                        // Result blocks until the download to a temporary file ends.
                        var got = ds.DownLoadHwAsync($"http://127.0.0.1:{deadPort}/vss/pictures/0000A1_ch1_075000.png", Path.GetTempFileName(), new WELTEVIA.Infrastructure.Services.DownloadTask()).Result;
                        d.SetData("download", $"{got} {string.Join(";", told)}");
                        d.SetData("changed", ds.UpdatePwd((string)d.GetData("password"), NewPassword, NewPassword).ToString());
                        // Adding a fence is the third request expected to report failure.
                        d.SetData("fence", ds.AddOrUpdateFence("2", "Depot", DateTime.Today, DateTime.Today.AddHours(8), "", "").ToString());
                        break;
                }
            }
        }
    }
}
