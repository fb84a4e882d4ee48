// Stand-in for the game's online server, not the real one: answers each page the game posts to from what was posted
// and stored, keeping players, dungeons, friends and matches as JSON files in GAME_SERVER_DATA (default server-data/).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

class ServerError : Exception {
    public int status;
    public ServerError(int status, string code) : base(code) { this.status = status; }
}

static class GameServer {
    const string HASH_ORIGIN = "HASH_ORIGIN_PLACEHOLDER";
    static readonly string[] tables = { "players", "friends", "friendMatches", "matches", "feedback" };
    static readonly JsonSerializerOptions relaxed = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    static readonly Dictionary<string, JsonArray> db = new Dictionary<string, JsonArray>();
    static string dataDir;

    static JsonArray players { get { return db["players"]; } }
    static JsonArray friends { get { return db["friends"]; } }
    static JsonArray friendMatches { get { return db["friendMatches"]; } }
    static JsonArray matches { get { return db["matches"]; } }

    static void Main() {
        string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:8080";
        dataDir = Environment.GetEnvironmentVariable("GAME_SERVER_DATA") ?? "server-data";
        Directory.CreateDirectory(dataDir);
        foreach (string table in tables) {
            string file = Path.Combine(dataDir, table + ".json");
            db[table] = File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)).AsArray() : new JsonArray();
        }
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(url.TrimEnd('/') + "/");
        listener.Start();
        Console.WriteLine("game server stand-in on " + url + ", data in " + Path.GetFullPath(dataDir));
        while (true) {
            // a game that quits while its call is open has gone: the answer has no one to reach
            try { Handle(listener.GetContext()); } catch (HttpListenerException) { }
        }
    }

    static void Handle(HttpListenerContext context) {
        string page = context.Request.Url.AbsolutePath, answer;
        int status = 200;
        try {
            string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            JsonNode result = Answer(page, JsonNode.Parse(body).AsObject(), context.Request.Headers["hash"]);
            answer = result == null ? "{}" : result.ToJsonString(relaxed);
            foreach (string table in tables) {
                File.WriteAllText(Path.Combine(dataDir, table + ".json"), db[table].ToJsonString(relaxed));
            }
        } catch (Exception e) {
            status = e is ServerError ? ((ServerError)e).status : 500;
            answer = new JsonObject { ["errorMessage"] = e is ServerError ? e.Message : "ERROR_SERVER: " + e.Message }.ToJsonString(relaxed);
        }
        Console.WriteLine(page + " -> " + status);
        byte[] bytes = Encoding.UTF8.GetBytes(answer);
        context.Response.StatusCode = status;
        context.Response.ContentType = "application/json; charset=utf-8";
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }

    // a player is (deviceId, platform): "platform:deviceId"
    static string Key(JsonNode o, string id = "deviceId", string platform = "platform") {
        return (int?)o[platform] + ":" + (string)o[id];
    }

    static JsonObject Find(string key) {
        return players.Select(p => p.AsObject()).FirstOrDefault(p => Key(p) == key);
    }

    static JsonObject Me(JsonObject request) {
        JsonObject me = Find(Key(request)) ?? throw new ServerError(404, "ERROR_PLAYER_NOT_FOUND");
        if ((string)me["secretKey"] != (string)request["secretKey"]) {
            throw new ServerError(403, "ERROR_WRONG_SECRET_KEY");
        }
        // last month's points are the points held when the month turned
        string month = DateTime.UtcNow.ToString("yyyy-MM");
        if ((string)me["month"] != month) {
            me["lastMonthPoints"] = (int)me["points"];
            me["month"] = month;
        }
        return me;
    }

    static JsonObject Profile(string key, bool withDungeon = false) {
        JsonObject profile = (JsonObject)Find(key)?.DeepClone() ?? new JsonObject();
        foreach (string hidden in new[] { "secretKey", "month", "mail", withDungeon ? "" : "dungeon" }) {
            profile.Remove(hidden);
        }
        return profile;
    }

    static int NextId(JsonArray table) {
        return table.Select(m => (int)m["matchId"]).DefaultIfEmpty(0).Max() + 1;
    }

    static JsonObject Other(JsonNode link, string me, string a, string b) {
        return Profile((string)link[a] == me ? (string)link[b] : (string)link[a]);
    }

    static JsonArray Invitations(string me) {
        return new JsonArray(friends.Where(f => (string)f["to"] == me && !(bool)f["accepted"]).Select(f => (JsonNode)Profile((string)f["from"])).ToArray());
    }

    static JsonArray Requests(string me, bool onlyMyTurn) {
        return new JsonArray(friendMatches.Where(m => ((string)m["a"] == me || (string)m["b"] == me) && m["toPlay"] != null && (!onlyMyTurn || (string)m["toPlay"] == me))
            .Select(m => (JsonNode)new JsonObject { ["matchId"] = (int)m["matchId"], ["gameMode"] = (int)m["gameMode"], ["friend"] = Other(m, me, "a", "b"),
                ["deviceIdToPlay"] = ((string)m["toPlay"]).Split(':', 2)[1], ["platformToPlay"] = int.Parse(((string)m["toPlay"]).Split(':', 2)[0]) }).ToArray());
    }

    static JsonObject FriendMatch(string me, JsonObject request, Func<JsonNode, bool> which) {
        string friend = Key(request, "friendId", "friendPlatform");
        return (JsonObject)friendMatches.FirstOrDefault(m => ((string)m["a"] == friend && (string)m["b"] == me || (string)m["a"] == me && (string)m["b"] == friend) && which(m))
            ?? throw new ServerError(404, "ERROR_MATCH_NOT_FOUND");
    }

    static JsonObject Dungeon(JsonObject match, string friend) {
        return new JsonObject { ["matchId"] = (int)match["matchId"], ["dungeon"] = Find(friend)?["dungeon"]?.DeepClone() ?? throw new ServerError(404, "ERROR_DUNGEON_NOT_FOUND") };
    }

    static JsonNode Answer(string page, JsonObject request, string hash) {
        if (page == "/consumeSpecialKey") {
            throw new ServerError(403, "ERROR_SPECIAL_KEY_INVALID");
        }
        if (page == "/feedback") {
            db["feedback"].Add(request.DeepClone());
            return null;
        }
        if (page == "/save") {
            JsonObject player = Find(Key(request)) == null ? null : Me(request);
            if (player == null) {
                player = new JsonObject { ["deviceId"] = (string)request["deviceId"], ["platform"] = (int?)request["platform"], ["secretKey"] = (string)request["secretKey"],
                    ["points"] = (int?)request["points"] ?? 0, ["lastMonthPoints"] = 0, ["month"] = DateTime.UtcNow.ToString("yyyy-MM") };
                players.Add(player);
            }
            foreach (string field in new[] { "playerName", "iconName", "created", "savedOnline", "dungeon" }) {
                player[field] = request[field]?.DeepClone();
            }
            return null;
        }
        JsonObject me = Me(request);
        string key = Key(me);
        switch (page) {
            case "/get":
                return Profile(key, true);
            case "/delete":
                players.Remove(me);
                foreach (JsonNode link in friends.Where(f => (string)f["from"] == key || (string)f["to"] == key).Concat(friendMatches.Where(m => (string)m["a"] == key || (string)m["b"] == key)).ToList()) {
                    (link.Parent as JsonArray).Remove(link);
                }
                return null;
            case "/save_mail":
                me["mail"] = (string)request["mail"];
                return null;
            case "/match": {
                if (me["dungeon"] == null) {
                    throw new ServerError(400, "ERROR_PLAYER_DUNGEON_NOT_CREATED");
                }
                int matchId = NextId(matches);
                // the nearest in points among those with a dungeon; the game strips every backslash before parsing
                JsonObject match = players.Where(p => Key(p) != key && p["dungeon"] != null).OrderBy(p => Math.Abs((int)p["points"] - (int)me["points"])).ThenBy(p => Random.Shared.Next())
                    .Select(p => new JsonObject { ["matchId"] = matchId, ["gameMode"] = 0, ["player"] = Profile(Key(p), true), ["alreadySaved"] = false })
                    .FirstOrDefault(m => !m.ToJsonString(relaxed).Contains('\\')) ?? throw new ServerError(404, "ERROR_NO_OPPONENT_FOUND");
                matches.Add(new JsonObject { ["matchId"] = matchId, ["attacker"] = key, ["defender"] = Key(match["player"]) });
                return match;
            }
            case "/match_result": {
                JsonNode match = matches.FirstOrDefault(m => (int)m["matchId"] == (int)request["matchId"] && (string)m["attacker"] == key && m["result"] == null)
                    ?? throw new ServerError(404, "ERROR_MATCH_NOT_FOUND");
                // the outcome travels in header hash: HASH_ORIGIN with char[points] set to '2' (won) or '1' (lost)
                int index = (int)request["points"];
                if (hash == null || hash.Length != HASH_ORIGIN.Length || index < 0 || index >= hash.Length || hash.Remove(index, 1) != HASH_ORIGIN.Remove(index, 1) || (hash[index] != '1' && hash[index] != '2')) {
                    throw new ServerError(400, "ERROR_INVALID_HASH");
                }
                bool won = hash[index] == '2';
                JsonObject defender = Find((string)match["defender"]);
                int points = (int)me["points"], defenderPoints = defender == null ? points : (int)defender["points"];
                double expected = 1 / (1 + Math.Pow(10, (defenderPoints - points) / 400.0));
                int change = (int)Math.Round(32 * (won ? 1 - expected : expected));
                me["points"] = Math.Max(0, points + (won ? change : -change));
                if (defender != null) {
                    defender["points"] = Math.Max(0, defenderPoints - (won ? change : -change));
                }
                match["result"] = won ? 2 : 1;
                match["points"] = change;
                foreach (string field in new[] { "score", "gold", "star", "team" }) {
                    match[field] = request[field]?.DeepClone();
                }
                return null;
            }
            case "/history": {
                bool attacker = (bool)request["attacker"];
                return new JsonArray(matches.Where(m => m["result"] != null && (string)m[attacker ? "attacker" : "defender"] == key).Reverse().Select(m => {
                    JsonObject other = Profile((string)m[attacker ? "defender" : "attacker"]);
                    return (JsonNode)new JsonObject { ["playerName"] = other["playerName"]?.DeepClone(), ["iconName"] = other["iconName"]?.DeepClone(), ["result"] = (int)m["result"],
                        ["score"] = m["score"]?.DeepClone(), ["gold"] = m["gold"]?.DeepClone(), ["star"] = m["star"]?.DeepClone(), ["points"] = (int)m["points"], ["team"] = m["team"]?.DeepClone() };
                }).ToArray());
            }
            case "/ladder":
                return new JsonArray(players.OrderByDescending(p => (int)p["points"]).ThenBy(p => (string)p["playerName"]).Skip((int)request["start"]).Take((int)request["limit"])
                    .Select(p => (JsonNode)Profile(Key(p))).ToArray());
            case "/ladder/position":
                return new JsonObject { ["position"] = players.OrderByDescending(p => (int)p["points"]).ThenBy(p => (string)p["playerName"]).ToList().IndexOf(me) + 1 };
            case "/notifications":
                return new JsonObject { ["invitations"] = Invitations(key), ["matchRequests"] = Requests(key, true) };
            case "/friends/list": {
                // friends are accepted invitations and the players who are the player's friends on the platform
                List<string> steamIds = request["steamIds"]?.AsArray().Select(id => (string)id).ToList() ?? new List<string>();
                IEnumerable<string> linked = friends.Where(f => (bool)f["accepted"] && ((string)f["from"] == key || (string)f["to"] == key))
                    .Select(f => (string)f["from"] == key ? (string)f["to"] : (string)f["from"]);
                IEnumerable<string> onPlatform = players.Where(p => (int)p["platform"] == 0 && steamIds.Contains((string)p["deviceId"])).Select(p => Key(p));
                return new JsonObject { ["invitations"] = Invitations(key),
                    ["friends"] = new JsonArray(linked.Concat(onPlatform).Where(k => k != key).Distinct().Select(k => (JsonNode)Profile(k)).ToArray()) };
            }
            case "/friends/invite": {
                JsonObject friend = players.Select(p => p.AsObject()).FirstOrDefault(p => (string)p["playerName"] == (string)request["friendName"] && Key(p) != key)
                    ?? throw new ServerError(404, "ERROR_PLAYER_NOT_FOUND");
                if (friends.Any(f => (string)f["from"] == key && (string)f["to"] == Key(friend) || (string)f["to"] == key && (string)f["from"] == Key(friend))) {
                    throw new ServerError(409, "ERROR_ALREADY_INVITED");
                }
                friends.Add(new JsonObject { ["from"] = key, ["to"] = Key(friend), ["accepted"] = false });
                return null;
            }
            case "/friends/accept":
            case "/friends/refuse": {
                JsonNode invitation = friends.FirstOrDefault(f => (string)f["from"] == Key(request, "deviceIdFriend", "platformFriend") && (string)f["to"] == key && !(bool)f["accepted"])
                    ?? throw new ServerError(404, "ERROR_INVITATION_NOT_FOUND");
                if (page == "/friends/accept") {
                    invitation["accepted"] = true;
                } else {
                    friends.Remove(invitation);
                }
                return null;
            }
            case "/friends/match_history":
                return new JsonObject { ["requests"] = Requests(key, false), ["results"] = new JsonArray(friendMatches.Where(m => ((string)m["a"] == key || (string)m["b"] == key) && m["toPlay"] == null)
                    .Select(m => (JsonNode)new JsonObject { ["friend"] = Other(m, key, "a", "b"), ["result"] = (int)m[(string)m["a"] == key ? "resultA" : "resultB"] }).ToArray()) };
            case "/friends/match_invite": {
                string friend = Key(request, "friendId", "friendPlatform");
                if (Find(friend) == null) {
                    throw new ServerError(404, "ERROR_PLAYER_NOT_FOUND");
                }
                if (me["dungeon"] == null) {
                    throw new ServerError(400, "ERROR_PLAYER_DUNGEON_NOT_CREATED");
                }
                if (friendMatches.Any(m => m["toPlay"] != null && ((string)m["a"] == key && (string)m["b"] == friend || (string)m["a"] == friend && (string)m["b"] == key))) {
                    throw new ServerError(409, "ERROR_MATCH_ALREADY_IN_PROGRESS");
                }
                // the friend plays the proposer's dungeon first, then the proposer the friend's
                friendMatches.Add(new JsonObject { ["matchId"] = 0, ["gameMode"] = (int?)request["gameMode"] ?? 0, ["a"] = key, ["b"] = friend, ["toPlay"] = friend });
                return null;
            }
            case "/friends/match_accept": {
                JsonObject match = FriendMatch(key, request, m => (int)m["matchId"] == 0 && (string)m["b"] == key);
                match["matchId"] = NextId(friendMatches);
                return Dungeon(match, (string)match["a"]);
            }
            case "/friends/match_continue": {
                JsonObject match = FriendMatch(key, request, m => (int)m["matchId"] == (int)request["matchId"] && (string)m["toPlay"] == key);
                return Dungeon(match, (string)match[(string)match["a"] == key ? "b" : "a"]);
            }
            case "/friends/match_refuse":
                friendMatches.Remove(FriendMatch(key, request, m => (int)m["matchId"] == 0 && (string)m["b"] == key));
                return null;
            case "/friends/match_result": {
                JsonNode match = friendMatches.FirstOrDefault(m => (int)m["matchId"] == (int)request["matchId"] && (int)m["matchId"] != 0 && (string)m["toPlay"] == key)
                    ?? throw new ServerError(404, "ERROR_MATCH_NOT_FOUND");
                // the result is the player's own run through the friend's dungeon: 2 cleared, 1 lost or left
                match[(string)match["a"] == key ? "resultA" : "resultB"] = (int)request["result"];
                match["toPlay"] = match["resultA"] == null ? (string)match["a"] : null;
                return null;
            }
        }
        throw new ServerError(404, "ERROR_PAGE_NOT_FOUND");
    }
}
