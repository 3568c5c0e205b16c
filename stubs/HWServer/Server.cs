// A plain stand-in of the HW platform server for tests and tries: the HTTP actions under /vss/ that
// Platform.HW's DataService sends at login, logout and device loading, answered from a JSON data file
// in the platform's reply shape ({ status, msg, data }, status 10000 = success).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace HWServer
{
    public sealed class Server : IDisposable
    {
        // The platform's status codes (Platform.HW.SDKImport.ErrorCodeData) that this server gives.
        const int Success = 10000, UserOrPwdErr = 10001, TokenErr = 10023;

        readonly HttpListener _listener = new HttpListener();
        readonly JObject _data;
        readonly ConcurrentDictionary<string, string> _tokens = new ConcurrentDictionary<string, string>();

        Server(int port, string dataFile)
        {
            _data = JObject.Parse(File.ReadAllText(dataFile, Encoding.UTF8));
            _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        }

        /// <summary>Starts serving on 127.0.0.1:port from dataFile; Stop (or Dispose) ends it.</summary>
        public static Server Start(int port, string dataFile)
        {
            var server = new Server(port, dataFile);
            server._listener.Start();
            Task.Run(server.Serve);
            return server;
        }

        public void Stop()
        {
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
                JObject reply = Reply(ctx.Request.Url.AbsolutePath, form);
                if (reply == null)
                    ctx.Response.StatusCode = 404;
                byte[] bytes = Encoding.UTF8.GetBytes(reply?.ToString(Formatting.None) ?? "Not Found");
                ctx.Response.ContentType = reply == null ? "text/plain" : "application/json;charset=UTF-8";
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

        JObject Reply(string path, Dictionary<string, string> form)
        {
            switch (path)
            {
                case "/vss/user/login.action":
                    return Login(Value(form, "username"), Value(form, "password"));
                case "/vss/user/logout.action":
                    _tokens.TryRemove(Value(form, "token") ?? "", out _);
                    return Status(Success, "success");
                case "/vss/vehicle/findAll.action":
                    return FindAll(form, "vehicles");
                case "/vss/fleet/findAll.action":
                    return FindAll(form, "fleets");
                case "/vss/server/findAll.action":
                    return FindAll(form, "servers");
                default:
                    return null;
            }
        }

        JObject Login(string username, string password)
        {
            var user = _data["users"].Children<JObject>().FirstOrDefault(u =>
                (string)u["username"] == username && (string)u["password"] == password);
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
            var reply = Status(Success, "success");
            reply["data"] = data;
            return reply;
        }

        JObject FindAll(Dictionary<string, string> form, string table)
        {
            if (!_tokens.ContainsKey(Value(form, "token") ?? ""))
                return Status(TokenErr, "token error");

            var list = (JArray)_data[table] ?? new JArray();
            var reply = Status(Success, "success");
            reply["data"] = new JObject
            {
                ["totalCount"] = list.Count,
                ["pageCount"] = int.TryParse(Value(form, "pageCount"), out int pageCount) ? pageCount : -1,
                ["fromCount"] = 0,
                ["toCount"] = list.Count,
                ["totalNum"] = list.Count,
                ["pageNum"] = int.TryParse(Value(form, "pageNum"), out int pageNum) ? pageNum : -1,
                ["dataList"] = list.DeepClone()
            };
            return reply;
        }

        static JObject Status(int status, string msg) => new JObject { ["status"] = status, ["msg"] = msg };

        static string Value(Dictionary<string, string> form, string key) => form.TryGetValue(key, out var v) ? v : null;

        // application/x-www-form-urlencoded, as the client posts it.
        static Dictionary<string, string> ParseForm(string body)
        {
            var form = new Dictionary<string, string>();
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
