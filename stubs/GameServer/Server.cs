// Stand-in for the game's server: an HTTP server on 127.0.0.1 that answers each API of the client
// from api/<apiname>.json (the response's data object), with the keys, sessions and accounts that
// the client's protocol needs, and the few answers that follow the request: accounts and transfers, the
// tutorial's end, the home's first access, the ships a gacha draw gives, the presents received.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;

namespace GameServer
{
    public class Server
    {
        // Result codes in LHF_RESULT. The client takes code / 100000 as its ErrorLevel.
        public const int ResultOk = 0;
        // ErrorLevel.Critical (the client's default network error id): unknown API, unreadable request, no session.
        public const int ResultCritical = 200000;
        // ErrorLevel.Others, NetworkResultCode.InviteInvalidId (an entered code is invalid): wrong transfer id or password.
        public const int ResultTransferInvalid = 302406;
        // ErrorLevel.BreakSharedKey: unknown session id or hash mismatch; answered under the initial key.
        public const int ResultBreakSharedKey = 800000;
        // ErrorLevel.AccountNotFound: login with a uid/pwd the server does not know.
        public const int ResultAccountNotFound = 900000;

        public const string ConfigFileName = "VELBEVEX.Network.Config.json";

        class Session
        {
            public string Key;
            public string Uid;
        }

        class State
        {
            public Dictionary<string, string> Accounts { get; set; } = new Dictionary<string, string>();
            public Dictionary<string, string> Transfers { get; set; } = new Dictionary<string, string>();
            // accounts whose tutorial has not ended
            public HashSet<string> InTutorial { get; set; } = new HashSet<string>();
        }

        class Reply
        {
            public int Result;
            public string Key;
            public string Json;
        }

        readonly string initialSharedKey;
        readonly string apiDirectory;
        readonly string stateFile;
        readonly object gate = new object();
        readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();
        readonly Dictionary<string, string> answers = new Dictionary<string, string>();
        State state = new State();
        HttpListener listener;
        Thread thread;

        public int Port { get; private set; }

        public string BaseUrl { get { return "http://127.0.0.1:" + Port + "/"; } }

        public string InitialSharedKey { get { return initialSharedKey; } }

        // One line per request when set.
        public Action<string> Log { get; set; }

        // When set, a player entered from then on has not ended the tutorial (login's is_tutorial_end) until
        // tutorial_end or debug_tutorial_end.
        public bool NewPlayersInTutorial { get; set; }

        // Each readable request when set: the API's name and the request's JSON.
        public Action<string, string> Received { get; set; }

        // apiDirectory: folder of <apiname>.json (default: api/ beside this assembly).
        // stateFile: where accounts and transfer passwords are kept between runs (default: memory only).
        public Server(string initialSharedKey, string apiDirectory = null, string stateFile = null)
        {
            this.initialSharedKey = initialSharedKey;
            this.apiDirectory = apiDirectory ?? Path.Combine(AppContext.BaseDirectory, "api");
            this.stateFile = stateFile;
        }

        // A server with the initial shared key of the client's settings asset.
        public static Server FromClientConfig(string configPath, string apiDirectory = null, string stateFile = null)
        {
            return new Server((string)CurrentSettings(configPath)["initialSharedKey"], apiDirectory, stateFile);
        }

        // The port of the settings asset's hostName ("127.0.0.1:<port>").
        public static int ConfigPort(string configPath)
        {
            var hostName = (string)CurrentSettings(configPath)["hostName"];
            return int.Parse(hostName.Substring(hostName.LastIndexOf(':') + 1));
        }

        // The client's settings asset: Resources/ beside this assembly, or src/Resources/ above the
        // working folder or this assembly.
        public static string FindClientConfig()
        {
            foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            {
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    foreach (var path in new[] { Path.Combine(dir.FullName, "Resources", ConfigFileName), Path.Combine(dir.FullName, "src", "Resources", ConfigFileName) })
                    {
                        if (File.Exists(path)) return path;
                    }
                }
            }
            throw new FileNotFoundException("client settings not found", ConfigFileName);
        }

        static JsonNode CurrentSettings(string configPath)
        {
            var config = JsonNode.Parse(File.ReadAllText(configPath));
            var type = (int)config["networkType"];
            return config["settingList"].AsArray().First(s => (int)s["networkType"] == type);
        }

        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        // port 0 takes a free port; Port tells which.
        public void Start(int port)
        {
            Port = (port == 0) ? FreePort() : port;
            if (stateFile != null && File.Exists(stateFile))
            {
                state = JsonSerializer.Deserialize<State>(File.ReadAllText(stateFile));
            }
            listener = new HttpListener();
            listener.Prefixes.Add(BaseUrl);
            listener.Start();
            thread = new Thread(Loop) { IsBackground = true, Name = "GameServer" };
            thread.Start();
        }

        public void Stop()
        {
            if (listener == null) return;
            listener.Stop();
            listener.Close();
            thread.Join(2000);
            listener = null;
        }

        // Stand-in only, for a test's own case: the data that an API answers with (as its file would hold it)
        // in place of its file; null goes back to the file.
        public void SetAnswer(string api, string data)
        {
            lock (gate)
            {
                if (data == null) answers.Remove(api);
                else answers[api] = data;
            }
        }

        // A known account that login accepts (entry adds one as well).
        public void AddAccount(string uid, string pwd)
        {
            lock (gate)
            {
                state.Accounts[uid] = pwd;
                SaveState();
            }
        }

        void Loop()
        {
            var current = listener;
            while (current.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = current.GetContext();
                }
                catch (Exception)
                {
                    break;
                }
                try
                {
                    Handle(context);
                }
                catch (Exception e)
                {
                    Log?.Invoke(e.ToString());
                    context.Response.Abort();
                }
            }
        }

        void Handle(HttpListenerContext context)
        {
            if (context.Request.HttpMethod != "POST")
            {
                // Only the API calls (POST) are served.
                context.Response.StatusCode = 404;
                context.Response.Close();
                return;
            }
            byte[] body;
            using (var input = new MemoryStream())
            {
                context.Request.InputStream.CopyTo(input);
                body = input.ToArray();
            }
            var segments = context.Request.Url.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries);
            var api = (segments.Length > 0) ? segments[segments.Length - 1].ToLowerInvariant() : string.Empty;

            var reply = Answer(api, body, context.Request.Headers["hash"], context.Request.Headers["sid"]);

            var bytes = Protocol.Encode(reply.Json, reply.Key);
            var response = context.Response;
            response.StatusCode = 200;
            response.ContentType = "application/octet-stream";
            response.Headers["LHFHASH"] = Protocol.Hash(bytes, reply.Key);
            response.Headers["LHF_RESULT"] = reply.Result.ToString();
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
            Log?.Invoke(string.Format("{0} -> {1}", api, reply.Result));
        }

        Reply Answer(string api, byte[] body, string hash, string sid)
        {
            lock (gate)
            {
                Session session = null;
                var key = initialSharedKey;
                if (!string.IsNullOrEmpty(sid))
                {
                    if (!sessions.TryGetValue(sid, out session))
                        return Error(ResultBreakSharedKey, initialSharedKey, "unknown session");
                    key = session.Key;
                }
                if (hash != Protocol.Hash(body, key))
                    return Error(ResultBreakSharedKey, initialSharedKey, "hash mismatch");

                JsonObject request;
                try
                {
                    request = JsonNode.Parse(Protocol.Decode(body, key)).AsObject();
                }
                catch (Exception)
                {
                    return Error(ResultCritical, key, "unreadable request");
                }
                Received?.Invoke(api, request.ToJsonString());

                var path = Path.Combine(apiDirectory, api + ".json");
                if (api.Length == 0 || !File.Exists(path))
                    return Error(ResultCritical, key, "unknown api: " + api);

                string own;
                var text = (answers.TryGetValue(api, out own) ? own : File.ReadAllText(path)).Replace("{base}", BaseUrl).Replace("{uid}", session?.Uid ?? string.Empty);
                // "{now+N}" (a string in the file): the unix time N seconds from now, as a number (e.g. when timed work ends)
                text = Regex.Replace(text, "\"\\{now([+-][0-9]+)?\\}\"", m => (DateTimeOffset.UtcNow.ToUnixTimeSeconds() + (m.Groups[1].Success ? long.Parse(m.Groups[1].Value) : 0)).ToString());
                var data = (JsonNode.Parse(text) as JsonObject) ?? new JsonObject();

                switch (api)
                {
                    case "user_entry":
                    {
                        var uid = (100000001 + state.Accounts.Count).ToString();
                        var pwd = NewKey(16);
                        state.Accounts[uid] = pwd;
                        if (NewPlayersInTutorial) state.InTutorial.Add(uid);
                        SaveState();
                        data["uid"] = uid;
                        data["pwd"] = pwd;
                        OpenSession(data, uid);
                        break;
                    }
                    case "user_login":
                    {
                        var uid = Text(request, "uid");
                        string pwd;
                        if (uid == null || !state.Accounts.TryGetValue(uid, out pwd) || pwd != Text(request, "pwd"))
                            return Error(ResultAccountNotFound, key, "account not found");
                        data["is_tutorial_end"] = !state.InTutorial.Contains(uid);
                        OpenSession(data, uid);
                        break;
                    }
                    case "tutorial_end":
                    case "debug_tutorial_end":
                        if (session != null && state.InTutorial.Remove(session.Uid)) SaveState();
                        break;
                    case "home":
                        // the day's login bonus and the news shown at login come with the first access only
                        if (!(request["is_first_access"] is JsonValue first && first.TryGetValue(out int isFirst) && isFirst == 1))
                        {
                            if (data["login_bonus"] is JsonObject bonus) bonus["is_get_bonus"] = false;
                            if (data["news_list"] is JsonArray) data["news_list"] = new JsonArray();
                        }
                        break;
                    case "gacha_rare_play":
                    case "gacha_event_play":
                    case "gacha_point_play":
                    case "gacha_ticket_play":
                        // a draw gives as many of the file's ships as the drawn package (in gacha.json) names
                        DrawnShips(data, request);
                        break;
                    case "present_get":
                        // every present asked for is received
                        if (request["present_ids"] is JsonArray ids) data["receive_count"] = ids.Count;
                        break;
                    case "user_transfer_info":
                        if (session == null) return Error(ResultCritical, key, "no session");
                        data["is_publish"] = state.Transfers.ContainsKey(session.Uid);
                        break;
                    case "user_transfer_register":
                        if (session == null) return Error(ResultCritical, key, "no session");
                        state.Transfers[session.Uid] = Text(request, "password");
                        SaveState();
                        break;
                    case "user_transfer_confirm":
                    case "user_transfer_play":
                    {
                        var id = Text(request, "user_id");
                        string password;
                        if (id == null || !state.Transfers.TryGetValue(id, out password) || password != Text(request, "password"))
                            return Error(ResultTransferInvalid, key, "The transfer ID or password is wrong.");
                        if (api == "user_transfer_play")
                        {
                            data["uid"] = id;
                            data["pwd"] = state.Accounts[id];
                        }
                        break;
                    }
                }
                return Wrap(ResultOk, key, data, string.Empty);
            }
        }

        void OpenSession(JsonObject data, string uid)
        {
            var sid = NewKey(32);
            var sessionKey = NewKey(40);
            sessions[sid] = new Session { Key = sessionKey, Uid = uid };
            data["sessionid"] = sid;
            data["shared_key"] = sessionKey;
        }

        Reply Error(int result, string key, string message)
        {
            return Wrap(result, key, new JsonObject(), message);
        }

        static Reply Wrap(int result, string key, JsonObject data, string message)
        {
            var body = new JsonObject
            {
                ["timestamp"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                ["message"] = message,
                ["data"] = data,
            };
            return new Reply { Result = result, Key = key, Json = body.ToJsonString() };
        }

        void DrawnShips(JsonObject data, JsonObject request)
        {
            var gachas = JsonNode.Parse(File.ReadAllText(Path.Combine(apiDirectory, "gacha.json")))?["gacha_list"] as JsonArray;
            var id = request["package_id"]?.GetValue<int>();
            var package = gachas?.SelectMany(g => (g["package_list"] as JsonArray) ?? new JsonArray()).FirstOrDefault(p => p?["id"]?.GetValue<int>() == id);
            if (package == null) return;
            var count = package["get_ship_quantity"].GetValue<int>();
            foreach (var list in new[] { "get_ship_master_list", "add_ship_list" })
            {
                if (data[list] is JsonArray ships)
                    while (ships.Count > count) ships.RemoveAt(ships.Count - 1);
            }
        }

        static string Text(JsonObject request, string name)
        {
            string value;
            return (request[name] is JsonValue v && v.TryGetValue(out value)) ? value : null;
        }

        static string NewKey(int length)
        {
            return new string(RandomNumberGenerator.GetItems<char>("ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789", length));
        }

        void SaveState()
        {
            if (stateFile != null)
                File.WriteAllText(stateFile, JsonSerializer.Serialize(state));
        }
    }
}
