using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using Microsoft.Practices.ServiceLocation;
using Newtonsoft.Json.Linq;
using Prism.Events;
using WELTEVIA.DataCore;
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
    /// </summary>
    public class HWLoginTests
    {
        static readonly string Bin = Path.GetDirectoryName(typeof(HWLoginTests).Assembly.Location);
        static readonly string DataFile = Path.Combine(Bin, "data.json");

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
            int port = FreePort();
            Dictionary<string, string> rs;
            using (HWServer.Server.Start(port, DataFile))
                rs = LoginJob(port, "admin", "admin");

            Assert.Equal(ErrorCodes.Success.ToString(), rs["login"]);
            Assert.Equal("True", rs["loaded"]);
            var vehicles = JObject.Parse(File.ReadAllText(DataFile))["vehicles"];
            Assert.Equal(vehicles.Select(v => (string)v["deviceno"]).OrderBy(n => n), rs["devices"].Split(';').Select(d => d.Split(' ')[0]));
            Assert.Equal(vehicles.Select(v => (string)v["plateno"]).OrderBy(n => n), rs["vehicles"].Split(';').Select(v => v.Split(' ')[0]));
            // Device: state from the access mode (-1 offline), channels from the channel names, media server from the server list.
            Assert.Contains("0000A1 Online 4 127.0.0.1:36500", rs["devices"].Split(';'));
            Assert.Contains("0000A2 Offline 2 127.0.0.1:36500", rs["devices"].Split(';'));
            // Vehicle: same record as its device, fleet from the fleet list.
            Assert.Contains("T-007 0000T1 Trucks", rs["vehicles"].Split(';'));
        }

        [Theory]
        [InlineData("admin", "wrong", true, ErrorCodes.LogInFaild)]         // the platform refuses the password
        [InlineData("admin", "admin", false, ErrorCodes.NetOrServerError)]  // nothing answers at the address
        public void Login_is_refused(string user, string password, bool serverRuns, ErrorCodes expected)
        {
            int port = FreePort();
            Dictionary<string, string> rs;
            using (serverRuns ? HWServer.Server.Start(port, DataFile) : null)
                rs = LoginJob(port, user, password);

            Assert.Equal(expected.ToString(), rs["login"]);
            Assert.Null(rs["loaded"]);
        }

        static Dictionary<string, string> LoginJob(int port, string user, string password)
        {
            var setup = new AppDomainSetup { ApplicationBase = Path.Combine(Bin, "hwclient"), PrivateBinPath = "lib" };
            var domain = AppDomain.CreateDomain("hwclient", null, setup);
            try
            {
                domain.SetData("port", port);
                domain.SetData("user", user);
                domain.SetData("password", password);
                domain.DoCallBack(InClient.Start);
                return new[] { "login", "loaded", "devices", "vehicles" }.ToDictionary(k => k, k => (string)domain.GetData(k));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        /// <summary>Runs inside the client domain.</summary>
        static class InClient
        {
            class Locator : ServiceLocatorImplBase
            {
                readonly IEventAggregator _events = new EventAggregator();
                protected override object DoGetInstance(Type serviceType, string key) => serviceType == typeof(IEventAggregator) ? _events : null;
                protected override IEnumerable<object> DoGetAllInstances(Type serviceType) => new object[0];
            }

            public static void Start()
            {
                // What the bootstrapper does first: DataEntry and the plug-in take the event aggregator from the service locator.
                ServiceLocator.SetLocatorProvider(() => new Locator());
                LoginAndLoad();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            static void LoginAndLoad()
            {
                var d = AppDomain.CurrentDomain;
                var rs = DataEntry.Instance.Login("127.0.0.1", (int)d.GetData("port"), (string)d.GetData("user"), (string)d.GetData("password"), DeviceBrands.Selvero);
                d.SetData("login", rs.Item1.ToString());
                if (rs.Item1 != ErrorCodes.Success)
                    return;
                d.SetData("loaded", DataEntry.Instance.LoadData().Result.ToString());
                d.SetData("devices", string.Join(";", DataEntry.Instance.GetAll<Device>()
                    .Select(x => $"{x.DeviceNo} {x.State} {x.Channels.Count} {x.MediaSer?.Addr}:{x.MediaSer?.Port}").OrderBy(s => s)));
                d.SetData("vehicles", string.Join(";", DataEntry.Instance.GetAll<Vehicle>()
                    .Select(v => $"{v.PlateNum} {v.Device?.DeviceNo} {v.Fleet?.Name}").OrderBy(s => s)));
            }
        }
    }
}
