// The game-server stand-in: a plain HTTP listener on 127.0.0.1 (a free port) that answers the
// requests HttpRequestHandler and AnalyticsRequest make, with the fields HttpRequest.responce reads.
// Player profiles, saved storage, friends, gifts, likes, leaderboards, sales, notifications and
// analytics events are kept in memory for the life of the server. The welcome configuration and
// the seeded users come from Server/config.json beside the assembly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace GameServerStandIn
{
    public class GameServer
    {
        /// <summary>Field names as the game names them (MiveRiaConstants).</summary>
        public const string UserIdKey = "userId", GiftsKey = "gifts", ApprovedKey = "approved", UnapprovedKey = "unapproved";

        private class User
        {
            public string Id, Device, Fb, NotificationId;
            public JsonObject Profile = new JsonObject();
            public JsonObject Storage;
            public long Version;
            public double Xp, Coins;
            public HashSet<string> Friends = new HashSet<string>(), Requests = new HashSet<string>(), LikedBy = new HashSet<string>();
            public List<JsonObject> Gifts = new List<JsonObject>();
        }

        private readonly object gate = new object();
        private readonly Dictionary<string, User> users = new Dictionary<string, User>();
        private readonly JsonObject config;
        private readonly string country;
        private HttpListener listener;
        private int nextUserId = 1000, nextGiftId = 1, nextAnalyticsId = 1;

        /// <summary>Every notification the game asked the server to push (title, receiver and payload).</summary>
        public readonly List<JsonObject> Notifications = new List<JsonObject>();
        /// <summary>Every analytics call received, with its service name under "service".</summary>
        public readonly List<JsonObject> AnalyticsEvents = new List<JsonObject>();

        public string BaseUrl { get; private set; }
        public int RequestCount { get; private set; }

        public GameServer(string configPath = null)
        {
            configPath = configPath ?? Path.Combine(AppContext.BaseDirectory, "Server", "config.json");
            JsonObject file = JsonNode.Parse(File.ReadAllText(configPath)).AsObject();
            config = file["Config"].AsObject();
            country = Str(file["Country"]) ?? "None";
            if (file["Users"] is JsonArray seeded)
            {
                foreach (JsonNode n in seeded)
                {
                    User u = new User { Id = Str(n["profile"][UserIdKey]), Profile = n["profile"].DeepClone().AsObject() };
                    u.Xp = Num(n["xp"], 0);
                    u.Coins = Num(n["coins"], 0);
                    users[u.Id] = u;
                }
            }
        }

        public void Start()
        {
            for (int attempt = 0; ; attempt++)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                try
                {
                    listener.Start();
                    BaseUrl = "http://127.0.0.1:" + port;
                    break;
                }
                catch (HttpListenerException) when (attempt < 5)
                {
                    listener.Close();
                }
            }
            HttpListener current = listener;
            Task.Run(async () =>
            {
                while (current.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await current.GetContextAsync(); }
                    catch (Exception) { return; }
                    _ = Task.Run(() => Serve(context));
                }
            });
        }

        public void Stop()
        {
            if (listener != null)
            {
                listener.Close();
                listener = null;
            }
        }

        /// <summary>Milliseconds since the epoch the game counts from (1970-01-01 00:00:01 UTC).</summary>
        public static long Now()
        {
            return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 1, DateTimeKind.Utc)).TotalMilliseconds;
        }

        private void Serve(HttpListenerContext context)
        {
            string text;
            using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                text = reader.ReadToEnd();
            }
            JsonObject body = null;
            try { body = text.Length > 0 ? JsonNode.Parse(text) as JsonObject : null; }
            catch (Exception) { }
            body = body ?? new JsonObject();
            string path = context.Request.Url.AbsolutePath.Trim('/');
            JsonObject answer;
            lock (gate)
            {
                RequestCount++;
                try { answer = path.Contains("analytics/") ? Analytics(path.Substring(path.LastIndexOf('/') + 1), body) : Answer(path, body); }
                catch (Exception) { answer = null; }
            }
            HttpListenerResponse response = context.Response;
            if (context.Request.Headers["Cookie"] == null)
            {
                response.AddHeader("Set-Cookie", "PHPSESSID=" + Guid.NewGuid().ToString("N") + "; path=/");
            }
            response.StatusCode = answer == null ? 404 : 200;
            byte[] bytes = Encoding.UTF8.GetBytes((answer ?? Error()).ToJsonString());
            response.ContentType = "application/json";
            response.ContentLength64 = bytes.Length;
            try
            {
                response.OutputStream.Write(bytes, 0, bytes.Length);
                response.Close();
            }
            catch (Exception) { }
        }

        private static string Str(JsonNode n)
        {
            return n == null ? null : n is JsonValue v && v.TryGetValue(out string s) ? s : n.ToJsonString();
        }

        private static double Num(JsonNode n, double otherwise)
        {
            double d;
            return n != null && double.TryParse(Str(n), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d) ? d : otherwise;
        }

        private static JsonObject Ok(JsonObject extra = null)
        {
            JsonObject o = extra ?? new JsonObject();
            o["Result"] = "OK";
            return o;
        }

        private static JsonObject Error()
        {
            return new JsonObject { ["Result"] = "Error" };
        }

        private User Find(string id)
        {
            User u;
            return id != null && users.TryGetValue(id, out u) ? u : null;
        }

        private static void Merge(JsonObject into, JsonNode from)
        {
            if (from is JsonObject o)
            {
                foreach (KeyValuePair<string, JsonNode> kv in o)
                {
                    into[kv.Key] = kv.Value?.DeepClone();
                }
            }
        }

        private void TakeProfile(User u, JsonObject body)
        {
            Merge(u.Profile, body["profile"]);
            u.Profile[UserIdKey] = u.Id;
            u.Xp = Num(body["xp"], u.Xp);
            u.Coins = Num(body["coins"], u.Coins);
            string fb = Str(body["fb"]);
            if (!string.IsNullOrEmpty(fb) && fb != "None") u.Fb = fb;
        }

        private JsonArray Profiles(IEnumerable<string> ids)
        {
            JsonArray list = new JsonArray();
            foreach (string id in ids)
            {
                User f = Find(id);
                if (f != null) list.Add(f.Profile.DeepClone());
            }
            return list;
        }

        private JsonObject Answer(string state, JsonObject b)
        {
            User me = Find(Str(b["uid"]));
            User other = Find(Str(b["target"]));
            switch (state)
            {
                case "WELCOME_API":
                {
                    string device = Str(b["device"]);
                    me = me ?? users.Values.FirstOrDefault(u => device != null && u.Device == device);
                    if (me == null)
                    {
                        me = new User { Id = (nextUserId++).ToString(), Device = device };
                        me.Profile["picUrl"] = "None";
                        users[me.Id] = me;
                    }
                    me.Device = device ?? me.Device;
                    me.Profile[UserIdKey] = me.Id;
                    JsonObject data = new JsonObject
                    {
                        ["Config"] = new JsonObject { ["Data"] = config.DeepClone() },
                        ["Profile"] = new JsonObject { ["Data"] = me.Profile.DeepClone() }
                    };
                    return Ok(new JsonObject { ["time"] = Now(), ["GlobalVersion"] = me.Version, ["Data"] = data });
                }
                case "GET_APPON_CURRENT_TIME":
                    return new JsonObject { ["Time"] = Now(), ["Country"] = country };
            }
            if (me == null)
            {
                return Error();
            }
            switch (state)
            {
                case "UPDATE_PROFILE":
                {
                    string fb = Str(b["fb"]);
                    User owner = users.Values.FirstOrDefault(u => u != me && fb != null && u.Fb == fb);
                    if (owner != null)
                    {
                        return new JsonObject { ["Result"] = "Error", ["Code"] = 208, ["User Id Found"] = owner.Id };
                    }
                    TakeProfile(me, b);
                    return Ok();
                }
                case "UPDATE_GAME_AVATAR":
                case "UPDATE_XP_IN_PROFILE":
                case "UPDATE_SALE_SLOTS":
                case "SET_ACCESS_TOKEN":
                    TakeProfile(me, b);
                    return Ok();
                case "SAVE_STORAGE_DATA":
                    TakeProfile(me, b);
                    me.Storage = b["storage"]?.DeepClone().AsObject();
                    me.Version = (long)Num(b["version"], me.Version);
                    return Ok();
                case "GET_STORAGE_DATA":
                    return me.Storage == null ? Error() : Ok(new JsonObject { ["Data"] = me.Storage.DeepClone() });
                case "GET_STORAGE_DATA_DEBUG":
                {
                    User owner = Find(Str(b["slot"])) ?? me;
                    if (owner.Storage == null) return Error();
                    JsonObject data = new JsonObject();
                    foreach (KeyValuePair<string, JsonNode> kv in owner.Storage)
                    {
                        data[kv.Key == "compressed" ? kv.Key : kv.Key + Str(b["slot"])] = kv.Value?.DeepClone();
                    }
                    return Ok(new JsonObject { ["Data"] = data });
                }
                case "GET_FRIENDS_DATA":
                    return other?.Storage == null ? Error() : Ok(new JsonObject { ["Data"] = other.Storage.DeepClone() });
                case "GET_VISIT_FIRENDS_PROFILE":
                case "GET_DEFAULT_FIRENDS_PROFILE":
                    return other == null ? Error() : Ok(new JsonObject { ["Data"] = other.Profile.DeepClone() });
                case "PURCHASE_SALE":
                {
                    // The buyer takes the seller's slot "slot": it is marked sold and its price moves between their coins.
                    JsonArray slots = other?.Profile["Wallet"]?["slots"] as JsonArray;
                    int index = (int)Num(b["slot"], -1);
                    JsonNode slot = slots != null && index >= 0 && index < slots.Count ? slots[index] : null;
                    double price = Num(slot?["prc"], 0);
                    if (slot == null || Num(slot["pid"], -1) < 0 || Num(slot["sld"], 0) == 1 || me.Coins < price) return Error();
                    slot["sld"] = 1;
                    me.Coins -= price;
                    other.Coins += price;
                    return Ok(new JsonObject { ["Data"] = other.Profile.DeepClone() });
                }
                case "DELETE_PROFILE":
                    if (other != null && other != me)
                    {
                        users.Remove(other.Id);
                        foreach (User u in users.Values)
                        {
                            u.Friends.Remove(other.Id);
                            u.Requests.Remove(other.Id);
                        }
                    }
                    return Ok();
                case "FETCH_ADVERTISEMENTS":
                    return Ok(new JsonObject { ["Data"] = Profiles(users.Values.Where(u => u != me && u.Profile["Wallet"] != null).Select(u => u.Id)) });
                case "ADD_CUSTOM_FRIEND":
                    if (other == null) return Error();
                    other.Requests.Add(me.Id);
                    return Ok();
                case "APPROVE_FRIEND":
                    if (other == null || !me.Requests.Remove(other.Id)) return Error();
                    me.Friends.Add(other.Id);
                    other.Friends.Add(me.Id);
                    return Ok();
                case "UN_FRIEND":
                    if (other == null) return Error();
                    me.Friends.Remove(other.Id);
                    other.Friends.Remove(me.Id);
                    me.Requests.Remove(other.Id);
                    other.Requests.Remove(me.Id);
                    return Ok();
                case "GET_CUSTOM_FRIENDS":
                    return Ok(new JsonObject { [ApprovedKey] = Profiles(me.Friends), [UnapprovedKey] = Profiles(me.Requests) });
                case "GET_CUSTOM_FRIENDS_FOR_USER":
                    if (other == null) return Error();
                    return Ok(new JsonObject { [UnapprovedKey] = Profiles(other.Requests) });
                case "SEND_GIFT_API":
                {
                    if (other == null) return Error();
                    JsonObject gift = me.Profile.DeepClone().AsObject();
                    Merge(gift, b["gift"]);
                    gift["giftAutoId"] = (nextGiftId++).ToString();
                    gift["time"] = Now();
                    other.Gifts.Add(gift);
                    return Ok();
                }
                case "RECEIVE_GIFT_API":
                    return Ok(new JsonObject { [GiftsKey] = new JsonArray(me.Gifts.Select(g => (JsonNode)g.DeepClone()).ToArray()) });
                case "CONSUME_GIFT_API":
                    me.Gifts.RemoveAll(g => Str(g["giftAutoId"]) == Str(b["giftId"]));
                    return Ok();
                case "GET_LIKES":
                    return Ok(new JsonObject { ["Stats"] = new JsonObject { ["count"] = (other ?? me).LikedBy.Count } });
                case "LIKE_USER_STATUS":
                    if (other == null) return Error();
                    other.LikedBy.Add(me.Id);
                    other.Profile["likes"] = other.LikedBy.Count;
                    return Ok(new JsonObject { ["Data"] = new JsonObject { [UserIdKey] = other.Id } });
                case "GET_LEADER_BOARD_GLOBAL":
                    return Board(me, u => u.Xp);
                case "GET_LEADER_BOARD_RICHEST":
                    return Board(me, u => u.Coins);
                case "GET_LEADER_BOARD_MOST_LIKED":
                    return Board(me, u => u.LikedBy.Count);
                case "UPDATE_NOTIFICATION_ID":
                    me.NotificationId = Str(b["notificationId"]);
                    return Ok();
                case "REGISTER_NOTIFICATION_FOR_USER":
                case "SEND_NOTIFICATION_FOR_FRIEND_GIFT":
                case "SEND_NOTIFICATION_FOR_FRIEND_REQUEST":
                case "SEND_NOTIFICATION_FOR_FRIEND_REQUEST_APPROVE":
                case "SEND_NOTIFICATION_FOR_UPDATE_SALE":
                {
                    JsonObject note = b.DeepClone().AsObject();
                    note["state"] = state;
                    Notifications.Add(note);
                    return Ok();
                }
            }
            return null;
        }

        /// <summary>The top ten, the five above and below the player, and the player, ranked by one measure.</summary>
        private JsonObject Board(User me, Func<User, double> measure)
        {
            List<User> ranked = users.Values.OrderByDescending(measure).ThenBy(u => u.Id).ToList();
            int mine = ranked.IndexOf(me);
            Func<int, JsonNode> entry = i =>
            {
                JsonObject e = ranked[i].Profile.DeepClone().AsObject();
                e["rank"] = i + 1;
                e["xp"] = ranked[i].Xp;
                e["coins"] = ranked[i].Coins;
                e["likes"] = ranked[i].LikedBy.Count;
                return e;
            };
            Func<int, int, JsonArray> range = (from, to) =>
                new JsonArray(Enumerable.Range(Math.Max(from, 0), Math.Max(Math.Min(to, ranked.Count) - Math.Max(from, 0), 0)).Select(entry).ToArray());
            return Ok(new JsonObject
            {
                ["top"] = range(0, 10),
                ["higher"] = range(mine - 5, mine),
                ["mine"] = entry(mine),
                ["lower"] = range(mine + 1, mine + 6)
            });
        }

        private JsonObject Analytics(string service, JsonObject b)
        {
            JsonObject record = b.DeepClone().AsObject();
            record["service"] = service;
            AnalyticsEvents.Add(record);
            switch (service)
            {
                case "CreateProfileAnalytics.php":
                    return Ok(new JsonObject { ["userId"] = nextAnalyticsId++ });
                case "UpdateOrGetAnalytics.php":
                {
                    int known = (int)Num(b["userId"], -1);
                    return Ok(new JsonObject { ["userId"] = known > 0 && known < nextAnalyticsId ? known : nextAnalyticsId++ });
                }
                case "ReadSession.php":
                    return Ok(new JsonObject { ["Data"] = new JsonArray(AnalyticsEvents.Where(e => Str(e["service"]) == "FireEvent.php").Select(e => (JsonNode)e.DeepClone()).ToArray()) });
                case "FireEvent.php":
                case "CloseSession.php":
                case "UpdateGeneralParamaters.php":
                    return Ok();
            }
            return null;
        }
    }
}
