// A plain stand-in of the HW platform server for tests and tries: the HTTP actions under /vss/ that
// Platform.HW's DataService sends, answered from a JSON data file in the platform's reply shape
// ({ status, msg, data }, status 10000 = success), the files under www/ beside the data file (www/map.html is
// the map page that the client's map browser loads), and the WebSocket push channel at ws://127.0.0.1:36300/ws
// that HWMessageProxy reads (device status, alarms).
// What the client writes (handled alarms, fences, passwords) is kept in memory for the server's run.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace HWServer
{
    public sealed class Server : IDisposable
    {
        // The platform's status codes (Platform.HW.SDKImport.ErrorCodeData) that this server gives.
        const int Success = 10000, UserOrPwdErr = 10001, TokenErr = 10023, RecordNotExists = 10024, NoData = 10025, OldPwdErr = 10027;
        // HWMessageProxy connects to this port on the platform's address whatever the HTTP port is.
        public const int PushPort = 36300;
        const string TimeFormat = "yyyy-MM-dd HH:mm:ss";

        readonly HttpListener _listener = new HttpListener();
        readonly WebSocketServer _push = new WebSocketServer(IPAddress.Loopback, PushPort) { ReuseAddress = true };
        readonly JObject _data;
        readonly string _www;
        readonly ConcurrentDictionary<string, string> _tokens = new ConcurrentDictionary<string, string>();

        Server(int port, string dataFile)
        {
            using (var reader = new JsonTextReader(new StreamReader(dataFile, Encoding.UTF8)) { DateParseHandling = DateParseHandling.None })
                _data = JObject.Load(reader);
            _www = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(dataFile)), "www");
            _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            _push.AddWebSocketService("/ws", () => new PushSession(this));
        }

        /// <summary>Starts serving on 127.0.0.1:port (and the push channel on 127.0.0.1:36300) from dataFile; Stop (or Dispose) ends it.</summary>
        public static Server Start(int port, string dataFile)
        {
            var server = new Server(port, dataFile);
            server._listener.Start();
            server._push.Start();
            Task.Run(server.Serve);
            return server;
        }

        public void Stop()
        {
            if (_push.IsListening)
                _push.Stop();
            if (_listener.IsListening)
                _listener.Stop();
            _listener.Close();
        }

        public void Dispose() => Stop();

        async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await _listener.GetContextAsync(); }
                catch (Exception) { return; }
                var _ = Task.Run(() => Answer(ctx));
            }
        }

        void Answer(HttpListenerContext ctx)
        {
            try
            {
                string body;
                using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();
                var form = ParseForm(body);
                foreach (string key in ctx.Request.QueryString)
                    if (key != null) // a bare value has none: the map page's query for Bing is a file path
                        form[key] = ctx.Request.QueryString[key];
                object reply;
                lock (_data)
                    reply = Reply(ctx.Request.Url.AbsolutePath, form);
                if (reply == null)
                    ctx.Response.StatusCode = 404;
                byte[] bytes = reply as byte[] ?? Encoding.UTF8.GetBytes((reply as JObject)?.ToString(Formatting.None) ?? reply as string ?? "Not Found");
                ctx.Response.ContentType = reply is JObject ? "application/json;charset=UTF-8" : reply is string ? "text/html;charset=UTF-8"
                    : reply == null ? "text/plain" : "application/octet-stream";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                ctx.Response.StatusCode = 500;
            }
            finally
            {
                ctx.Response.Close();
            }
        }

        /// <summary>A JObject reply, the bytes of a file, the text of a page, or null (not found).</summary>
        object Reply(string path, Dictionary<string, string> form)
        {
            // Asked without a token: the login, the map keys and alarm colours, the map page, the version file and the files under www/.
            switch (path)
            {
                case "/vss/user/login.action":
                    return Login(Value(form, "username"), Value(form, "password"));
                case "/vss/server/getMapKey.action":
                    return Ok(_data["mapKeys"]);
                case "/vss/syssetting/getAlarmColorConfig.action":
                    return Ok(new JObject { ["configJson"] = _data["alarmColors"].ToString(Formatting.None) });
                case "/vss/js/version.json":
                    return Ok(_data["version"]);
                case "/vss/syssetting/updateMapHtml.action": // one plain page for every map type
                    return File.ReadAllText(Path.Combine(_www, "map.html"), Encoding.UTF8);
            }
            if (!path.StartsWith("/vss/"))
                return null;
            if (!path.EndsWith(".action"))
                return ReadFile(path.Substring("/vss/".Length));

            if (!_tokens.TryGetValue(Value(form, "token") ?? "", out string username))
                return Status(TokenErr, "token error");

            switch (path)
            {
                case "/vss/user/logout.action":
                    _tokens.TryRemove(Value(form, "token"), out _);
                    return Ok(null);
                case "/vss/user/statusReporting.action":
                    return Ok(null);
                case "/vss/user/changePassword.action":
                    var user = Table("users").First(u => (string)u["username"] == username);
                    if ((string)user["password"] != Value(form, "oldPassword"))
                        return Status(OldPwdErr, "old password error");
                    user["password"] = Value(form, "newPassword");
                    return Ok(null);
                case "/vss/vehicle/findAll.action":
                    return Page(Table("vehicles"), form);
                case "/vss/fleet/findAll.action":
                    return Page(Table("fleets"), form);
                case "/vss/server/findAll.action":
                    return Page(Table("servers"), form);
                case "/vss/area/findAll.action":
                    return Page(Table("areas"), form);
                case "/vss/area/insert.action":
                    var area = new JObject { ["guid"] = Guid.NewGuid().ToString("N") };
                    foreach (var key in new[] { "areaType", "areaName", "beginTime", "endTime", "description", "areaInfo" })
                        area[key] = Value(form, key);
                    ((JArray)_data["areas"]).Add(area);
                    return Ok(null);
                case "/vss/server/seletctMapKey.action":
                    return Ok(new JObject { ["list"] = new JArray(Table("selectMapKeys").Where(k => Value(form, "enable") == null || (bool)k["enbale"] == (Value(form, "enable") == "true"))) });
                case "/vss/syssetting/getGlobalParamConfig.action":
                    var param = Table("globalParams").FirstOrDefault(p => (string)p["configType"] == Value(form, "configType"));
                    if (param == null)
                        return Status(NoData, "no data");
                    var config = (JObject)param.DeepClone();
                    config["configJson"] = param["configJson"].ToString(Formatting.None);
                    return Ok(config);
                case "/vss/message/findPage.action":
                    return Page(Table("messages").Where(m => (Value(form, "isRead") == null || (string)m["isRead"] == Value(form, "isRead"))
                        && (Value(form, "startTime") == null || Time(m["createtime"]) >= Time(Value(form, "startTime")))), form);
                case "/vss/oilSensor/getList.action":
                    return Ok(new JObject { ["list"] = _data["oilSensors"] });
                case "/vss/driver/findGroup.action":
                    return Ok(_data["drivers"]);
                case "/vss/alarm/disposeAlarmInfo.action":
                    var alarm = Table("alarms").FirstOrDefault(a => (string)a["guid"] == Value(form, "alarmID"));
                    if (alarm == null)
                        return Status(RecordNotExists, "record does not exist");
                    alarm["alarmState"] = 1;
                    alarm["takeupUser"] = Value(form, "takeupUser");
                    alarm["takeupMemo"] = Value(form, "takeupMemo");
                    alarm["takeType"] = Value(form, "takeType");
                    alarm["takeuptime"] = DateTime.Now.ToString(TimeFormat);
                    return Ok(null);
                case "/vss/track/getTrackAndAlarm.action":
                    var points = InRange(Table("tracks"), form, "dtu").Select(p => new { dtu = (string)p["dtu"], entry = new JObject
                        { ["type"] = "1", ["deviceID"] = p["deviceno"], ["location"] = Location(p, "dtu") } });
                    var alarms = InRange(Table("alarms"), form, "createtime").Select(a => new { dtu = (string)a["createtime"], entry = new JObject
                        { ["type"] = "2", ["deviceID"] = a["deviceno"], ["location"] = Location(a, "createtime"), ["alarm"] = AlarmRecord(a) } });
                    return Ok(new JArray(points.Concat(alarms).OrderBy(x => Time(x.dtu)).Select(x => x.entry)));
                case "/vss/location/findAll.action":
                    return Page(InRange(Table("tracks"), form, "dtu").Select(LocationItem), form);
                case "/vss/location/exportLocation.action":
                    var lines = InRange(Table("tracks"), form, "dtu").Select(p => string.Join("\t",
                        new[] { "deviceno", "dtu", "longitude", "latitude", "speed", "direct" }.Select(k => (string)p[k])));
                    return Encoding.UTF8.GetBytes("deviceno\ttime\tlongitude\tlatitude\tspeed\tdirect\r\n" + string.Join("\r\n", lines));
                case "/vss/record/videoFileSearch.action":
                    var channels = (Value(form, "channelList") ?? "-1").Split(';');
                    var files = Table("files").Where(f => (string)f["deviceID"] == Value(form, "deviceID")
                        && (channels.Contains("-1") || channels.Contains((string)f["channel"]))
                        && (Value(form, "fileType") == "0" || (string)f["type"] == Value(form, "fileType"))
                        && Time(f["stop"]) >= Time(Value(form, "startTime")) && Time(f["start"]) <= Time(Value(form, "endTime"))).ToList();
                    if (files.Count == 0)
                        return Status(NoData, "no data");
                    return Ok(new JObject { ["files"] = new JArray(files) });
                case "/vss/record/showImage.action":
                    var file = Table("files").FirstOrDefault(f => (string)f["deviceID"] == Value(form, "deviceID") && (string)f["path"] == Value(form, "fileName"));
                    return file == null ? Status(RecordNotExists, "record does not exist") : ReadFile((string)file["path"]);
                default:
                    return null;
            }
        }

        JObject Login(string username, string password)
        {
            var user = Table("users").FirstOrDefault(u => (string)u["username"] == username && (string)u["password"] == password);
            if (user == null)
                return Status(UserOrPwdErr, "user name or password error");

            string token = Guid.NewGuid().ToString("N");
            _tokens[token] = username;
            var data = (JObject)user.DeepClone();
            data.Remove("password");
            // The client reads permission as JSON text inside the reply.
            if (data["permission"] is JObject permission)
                data["permission"] = permission.ToString(Formatting.None);
            data["token"] = token;
            return Ok(data);
        }

        IEnumerable<JObject> Table(string name) => ((JArray)_data[name] ?? new JArray()).Children<JObject>();

        // The records of the asked device (deviceID: its number) whose time lies in [beginTime, endTime].
        static IEnumerable<JObject> InRange(IEnumerable<JObject> records, Dictionary<string, string> form, string timeKey) =>
            records.Where(r => (string)r["deviceno"] == Value(form, "deviceID")
                && Time(r[timeKey]) >= Time(Value(form, "beginTime")) && Time(r[timeKey]) <= Time(Value(form, "endTime")));

        static JObject Location(JObject r, string timeKey)
        {
            var location = new JObject { ["dtu"] = r[timeKey] };
            foreach (var key in new[] { "longitude", "latitude", "speed", "direct", "satellites", "altitude", "precision", "mode" })
                location[key] = (string)r[key] ?? "0";
            if (r["alarmtype"] != null)
            {
                location["alarmType"] = r["alarmtype"];
                location["alarmValue"] = r["alarmvalue"];
            }
            return location;
        }

        // The vehicle of a record's device number.
        JObject VehicleOf(JObject r) => Table("vehicles").FirstOrDefault(v => (string)v["deviceno"] == (string)r["deviceno"]);

        JObject AlarmRecord(JObject a)
        {
            var alarm = (JObject)a.DeepClone();
            alarm["deviceguid"] = VehicleOf(a)?["guid"];
            alarm["alarmGps"] = $"{a["longitude"]},{a["latitude"]}";
            return alarm;
        }

        JObject LocationItem(JObject p)
        {
            var vehicle = VehicleOf(p);
            return new JObject
            {
                ["guid"] = $"{p["deviceno"]}-{p["dtu"]}", ["deviceguid"] = vehicle?["guid"], ["deviceName"] = vehicle?["devicename"],
                ["longitude"] = (double)p["longitude"], ["latitude"] = (double)p["latitude"], ["altitude"] = (double)p["altitude"],
                ["createtime"] = p["dtu"], ["speed"] = (double)p["speed"], ["direct"] = p["direct"], ["satellites"] = p["satellites"],
                ["precision"] = p["precision"], ["mode"] = p["mode"]
            };
        }

        // The list replies of the platform: the records of the asked page (pageNum from 1, pageCount per page; -1 = all).
        static JObject Page(IEnumerable<JObject> records, Dictionary<string, string> form)
        {
            var all = records.ToList();
            int pageNum = int.TryParse(Value(form, "pageNum"), out int n) ? n : -1, pageCount = int.TryParse(Value(form, "pageCount"), out int c) ? c : -1;
            var page = pageNum > 0 && pageCount > 0 ? all.Skip((pageNum - 1) * pageCount).Take(pageCount).ToList() : all;
            int from = pageNum > 0 && pageCount > 0 ? (pageNum - 1) * pageCount : 0;
            return Ok(new JObject
            {
                ["totalCount"] = all.Count, ["pageCount"] = pageCount, ["fromCount"] = from, ["toCount"] = from + page.Count,
                ["totalNum"] = all.Count, ["pageNum"] = pageNum, ["dataList"] = new JArray(page.Select(r => r.DeepClone()))
            });
        }

        byte[] ReadFile(string relativePath)
        {
            string file = Path.Combine(_www, relativePath.TrimStart('/'));
            return File.Exists(file) ? File.ReadAllBytes(file) : null;
        }

        // What the push channel sends after a client asks for device status (80001): the status of each
        // online vehicle (80003) and the alarms not yet handled that the data file lists for its devices (80004), each
        // with its linkage record if it has one (client: lockMap, openSound, openVideoChs).
        IEnumerable<string> Pushes()
        {
            lock (_data)
            {
                var status = Table("vehicles").Where(v => (int)v["accessmode"] != -1 && v["status"] != null).Select(v =>
                {
                    var payload = (JObject)v["status"].DeepClone();
                    payload["deviceID"] = v["deviceno"];
                    return new JObject { ["action"] = "80003", ["payload"] = payload };
                });
                var alarms = Table("alarms").Where(a => (int)a["alarmState"] == 0).Select(a => new JObject
                {
                    ["action"] = "80004",
                    ["payload"] = new JObject
                    {
                        ["deviceID"] = a["deviceno"], ["alarmID"] = a["guid"], ["location"] = Location(a, "createtime"), ["linkage"] = a["linkage"],
                        ["payload"] = new JObject { ["dtu"] = a["createtime"], ["ec"] = a["alarmtype"], ["et"] = "", ["det"] = new JObject { ["ch"] = a["channel"], ["num"] = a["alarmvalue"] } }
                    }
                });
                return status.Concat(alarms).Select(m => m.ToString(Formatting.None)).ToList();
            }
        }

        sealed class PushSession : WebSocketBehavior
        {
            readonly Server _server;
            bool _loggedIn;

            public PushSession(Server server) { _server = server; }

            protected override void OnMessage(MessageEventArgs e)
            {
                var message = JObject.Parse(e.Data);
                switch ((string)message["action"])
                {
                    case "80000": // log in with the token of the HTTP login
                        _loggedIn = _server._tokens.ContainsKey((string)message["payload"]?["token"] ?? "");
                        Send(new JObject { ["action"] = "80000", ["payload"] = new JObject { ["result"] = _loggedIn ? "success" : "fail", ["msg"] = _loggedIn ? "" : "token error" } }.ToString(Formatting.None));
                        break;
                    case "80001": // ask for device status
                        if (_loggedIn)
                            foreach (var push in _server.Pushes())
                                Send(push);
                        break;
                    case "80009": // heartbeat
                        Send(new JObject { ["action"] = "80009" }.ToString(Formatting.None));
                        break;
                }
            }
        }

        static JObject Ok(JToken data)
        {
            var reply = Status(Success, "success");
            if (data != null)
                reply["data"] = data.DeepClone();
            return reply;
        }

        static JObject Status(int status, string msg) => new JObject { ["status"] = status, ["msg"] = msg };

        static DateTime Time(JToken t) => DateTime.ParseExact((string)t, TimeFormat, CultureInfo.InvariantCulture);

        static string Value(Dictionary<string, string> form, string key) => form.TryGetValue(key, out var v) ? v : null;

        // application/x-www-form-urlencoded as the client posts it, or a JSON object (oilSensor/getList, driver/findGroup).
        static Dictionary<string, string> ParseForm(string body)
        {
            var form = new Dictionary<string, string>();
            if (body.TrimStart().StartsWith("{"))
            {
                foreach (var p in JObject.Parse(body).Properties())
                    form[p.Name] = (string)p.Value;
                return form;
            }
            foreach (var pair in body.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = eq < 0 ? pair : pair.Substring(0, eq);
                string value = eq < 0 ? "" : pair.Substring(eq + 1);
                form[Decode(key)] = Decode(value);
            }
            return form;
        }

        static string Decode(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));
    }
}
