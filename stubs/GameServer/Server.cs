// Stand-in for the game's HTTP server: SaveDataUser.php (cloud save), PVPMode.php (PvP), Flags/XX.png and the
// country lookup (/check), answering in the forms the game's callers parse, from users kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Xml.Linq;

namespace GameServer
{
    public class Server
    {
        // One PvP player; index 0 is mode 1 (1 vs 1), index 1 is mode 2 (2 vs 2). Rank 0 = not in that mode.
        class PvPUser
        {
            public int id, energy = 5;
            public string userID, userName, country, timeZone, itemData, runeData, skillData, pvpData, flag;
            public int[] rank = new int[2], rankReward = new int[2], isReward = new int[2];
            public string[] competitors = { "", "" };
            public List<XElement>[] history = { new List<XElement>(), new List<XElement>() };
        }

        static readonly byte[] BlankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=");
        static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        // UserGetData field -> form field sent by RegisterNewUser / SetUserData.
        static readonly string[] SaveStrings = { "userID", "userName", "platform", "version", "HeroInfo", "ItemBags", "SaveMission",
            "RuneData", "StarGamePlay", "SaveSignReward", "SaveGiftMap", "UnlockHero", "CounterPart", "SaveSweep", "SaveFreeGift",
            "TurnOffPackage", "itemSlots:ItemSlots", "CounterPartDay", "SaveSign", "SaveSelectHero" };
        static readonly string[] SaveInts = { "Diamond:diamond", "Gold:gold", "tutIndex", "LevelGamePlay", "Vip", "NextLevel", "isBlock" };
        static readonly string[] SaveCommands = { "GetUserData", "RegisterNewUser", "SetUserData" };
        static readonly string[] PvPCommands = { "GetUser", "InsertNewUserMode1", "InsertNewUserMode2", "UpdatePlayerEquipment",
            "UpdatePlayerFormation", "GetCompetitor", "DecreaseEnergy", "ResetEnergy", "UserGetReward", "ChangeRank", "GetTop", "GetPVPHistory" };

        HttpListener listener;
        readonly Dictionary<string, Dictionary<string, string>> saves = new Dictionary<string, Dictionary<string, string>>();
        readonly Dictionary<string, PvPUser> players = new Dictionary<string, PvPUser>();
        int battleCount;

        public string BaseUrl { get; private set; }

        public static Server Start(int port)
        {
            Server server = new Server();
            for (int attempt = 0; ; attempt++)
            {
                int p = port != 0 ? port : FreePort();
                server.listener = new HttpListener();
                server.listener.Prefixes.Add("http://127.0.0.1:" + p + "/");
                try
                {
                    server.listener.Start();
                    server.BaseUrl = "http://127.0.0.1:" + p;
                    break;
                }
                catch (HttpListenerException) when (port == 0 && attempt < 5)
                {
                }
            }
            new Thread(server.Loop) { IsBackground = true }.Start();
            return server;
        }

        static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        void Loop()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                HttpListenerResponse response = context.Response;
                byte[] body;
                try
                {
                    body = Answer(context.Request, response);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                    response.StatusCode = 500;
                    body = Array.Empty<byte>();
                }
                response.ContentLength64 = body.Length;
                response.OutputStream.Write(body, 0, body.Length);
                response.Close();
            }
        }

        byte[] Answer(HttpListenerRequest request, HttpListenerResponse response)
        {
            string path = request.Url.AbsolutePath;
            if (path.StartsWith("/Flags/") && path.EndsWith(".png"))
            {
                response.ContentType = "image/png";
                return BlankPng;
            }
            Dictionary<string, string> p = Parse(request.Url.Query.TrimStart('?'));
            if (request.HasEntityBody)
            {
                using (System.IO.StreamReader reader = new System.IO.StreamReader(request.InputStream, Encoding.UTF8))
                {
                    foreach (KeyValuePair<string, string> field in Parse(reader.ReadToEnd()))
                        p[field.Key] = field.Value;
                }
            }
            string text;
            if (path == "/SaveDataUser.php")
                text = SaveData(SaveCommands.FirstOrDefault(p.ContainsKey), p);
            else if (path == "/PVPMode.php")
                text = PvP(PvPCommands.FirstOrDefault(p.ContainsKey), p);
            else if (path == "/check")
                text = Country();
            else
            {
                response.StatusCode = 404;
                return Array.Empty<byte>();
            }
            response.ContentType = "text/plain; charset=utf-8";
            return Encoding.UTF8.GetBytes(text);
        }

        // Query string or form body: "GetUserData&userID=7" gives { GetUserData: "", userID: "7" }.
        static Dictionary<string, string> Parse(string text)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int equals = pair.IndexOf('=');
                string key = WebUtility.UrlDecode(equals < 0 ? pair : pair.Substring(0, equals));
                fields[key] = equals < 0 ? "" : WebUtility.UrlDecode(pair.Substring(equals + 1));
            }
            return fields;
        }

        static string Json(object value)
        {
            return JsonSerializer.Serialize(value, JsonOptions);
        }

        static int Int(Dictionary<string, string> p, string key)
        {
            return p.TryGetValue(key, out string text) && int.TryParse(text, out int value) ? value : 0;
        }

        static string Str(Dictionary<string, string> p, string key)
        {
            return p.TryGetValue(key, out string text) ? text : "";
        }

        #region SaveDataUser.php

        string SaveData(string command, Dictionary<string, string> p)
        {
            string userID = Str(p, "userID");
            if (command == "GetUserData")
            {
                if (!saves.TryGetValue(userID, out Dictionary<string, string> save))
                    return "0";
                Dictionary<string, object> data = new Dictionary<string, object> { ["id"] = save["id"] };
                foreach (string field in SaveStrings)
                    data[field.Split(':')[0]] = Str(save, field.Split(':').Last());
                foreach (string field in SaveInts)
                    data[field.Split(':')[0]] = Int(save, field.Split(':').Last());
                return Json(data);
            }
            if (command == null || userID == "")
                return "0";
            // RegisterNewUser and SetUserData both store every field sent.
            if (!saves.ContainsKey(userID))
                saves[userID] = new Dictionary<string, string> { ["id"] = (saves.Count + 1).ToString() };
            foreach (KeyValuePair<string, string> field in p)
            {
                if (field.Key != command && field.Key != "id")
                    saves[userID][field.Key] = field.Value;
            }
            return "1";
        }

        #endregion

        #region PVPMode.php

        string PvP(string command, Dictionary<string, string> p)
        {
            players.TryGetValue(Str(p, "userID"), out PvPUser user);
            int mode = Int(p, command ?? "");
            switch (command)
            {
                case "GetUser":
                    if (Str(p, "userID") == "")
                        return "0";
                    return user == null ? "-1" : Json(UserJson(user));
                case "InsertNewUserMode1":
                case "InsertNewUserMode2":
                    return Insert(command == "InsertNewUserMode1" ? 0 : 1, p);
                case "UpdatePlayerEquipment":
                    if (user == null)
                        return "0";
                    user.itemData = Str(p, "itemData");
                    user.runeData = Str(p, "runeData");
                    user.skillData = Str(p, "skillData");
                    return "1";
                case "UpdatePlayerFormation":
                    if (user == null)
                        return "0";
                    user.pvpData = Str(p, "pvpData");
                    return "1";
                case "GetCompetitor":
                    return Competitors(user, mode, Int(p, "isRefresh") == 1);
                case "DecreaseEnergy":
                    if (user == null || user.energy <= 0)
                        return "0";
                    user.energy--;
                    return "1";
                case "ResetEnergy":
                    if (user == null)
                        return "0";
                    user.energy = 5;
                    return "1";
                case "UserGetReward":
                    if (user == null || user.isReward[mode] != 1)
                        return "0";
                    user.isReward[mode] = 0;
                    return "1";
                case "ChangeRank":
                    return ChangeRank(user, mode, Int(p, "comperitRank"), Int(p, "victory"));
                case "GetTop":
                    return Json(new
                    {
                        topRank = players.Values.Where(o => o.rank[mode] > 0).OrderBy(o => o.rank[mode]).Take(100)
                            .Select(o => new { o.userName, o.country, o.pvpData })
                    });
                case "GetPVPHistory":
                    if (user == null || user.history[mode].Count == 0)
                        return "";
                    return new XElement("history", user.history[mode]).ToString(SaveOptions.DisableFormatting);
            }
            return "0";
        }

        // A new player starts with 5 energy; joining a mode gives rank (players in that mode + 1) and a reward for that rank.
        string Insert(int mode, Dictionary<string, string> p)
        {
            string userID = Str(p, "userID");
            if (userID == "")
                return "0";
            if (!players.TryGetValue(userID, out PvPUser user))
                players[userID] = user = new PvPUser { id = players.Count + 1, userID = userID };
            user.userName = Str(p, "userName");
            user.country = Str(p, "country");
            user.timeZone = Str(p, "timeZone");
            user.itemData = Str(p, "itemData");
            user.runeData = Str(p, "runeData");
            user.skillData = Str(p, "skillData");
            user.pvpData = Str(p, "pvpData");
            user.flag = Str(p, "flag");
            if (user.rank[mode] == 0)
            {
                user.rank[mode] = players.Values.Count(o => o.rank[mode] > 0) + 1;
                user.rankReward[mode] = user.rank[mode];
                user.isReward[mode] = 1;
            }
            return "1";
        }

        // "2" = asker not in this mode, "0" = nobody to fight; else the kept list, or (on refresh or when empty) the
        // other players of the mode nearest in rank: at most 5 in mode 1, 3 in mode 2.
        string Competitors(PvPUser user, int mode, bool refresh)
        {
            if (user == null || user.rank[mode] == 0)
                return "2";
            List<PvPUser> list = user.competitors[mode].Split(',', StringSplitOptions.RemoveEmptyEntries)
                .Where(id => players.ContainsKey(id) && players[id].rank[mode] > 0).Select(id => players[id]).ToList();
            if (refresh || list.Count == 0)
            {
                list = players.Values.Where(o => o != user && o.rank[mode] > 0)
                    .OrderBy(o => Math.Abs(o.rank[mode] - user.rank[mode])).Take(mode == 0 ? 5 : 3)
                    .OrderBy(o => o.rank[mode]).ToList();
                user.competitors[mode] = string.Join(",", list.Select(o => o.userID));
            }
            if (list.Count == 0)
                return "0";
            return Json(new { listCompetitor = list.Select(o => HeroJson(o, mode)) });
        }

        // The competitor is the other player holding rank comperitRank in this mode; a win over a better-ranked
        // player swaps the two ranks. Both players get a history entry.
        string ChangeRank(PvPUser user, int mode, int comperitRank, int victory)
        {
            PvPUser rival = players.Values.FirstOrDefault(o => o != user && o.rank[mode] > 0 && o.rank[mode] == comperitRank);
            if (user == null || user.rank[mode] == 0 || rival == null)
                return "0";
            if (victory == 1 && rival.rank[mode] < user.rank[mode])
                (user.rank[mode], rival.rank[mode]) = (rival.rank[mode], user.rank[mode]);
            battleCount++;
            AddHistory(user, rival, mode, victory, 1);
            AddHistory(rival, user, mode, 1 - victory, 0);
            return "1";
        }

        void AddHistory(PvPUser owner, PvPUser rival, int mode, int victory, int isAttack)
        {
            owner.history[mode].Insert(0, new XElement("battle",
                new XElement("idBattle", battleCount),
                new XElement("idComperit", rival.userID),
                new XElement("nameComperit", rival.userName),
                new XElement("rankComperit", rival.rank[mode]),
                new XElement("userRank", owner.rank[mode]),
                new XElement("skillData", owner.skillData),
                new XElement("pvpData", owner.pvpData),
                new XElement("comSkillData", rival.skillData),
                new XElement("comPvpData", rival.pvpData),
                new XElement("countryComperit", rival.country),
                new XElement("victory", victory),
                new XElement("isAttack", isAttack)));
        }

        // GetUserPvP's field names.
        static Dictionary<string, object> UserJson(PvPUser u)
        {
            Dictionary<string, object> data = CommonJson(u);
            data["isRewardMode1"] = u.isReward[0];
            data["isRewardMode2"] = u.isReward[1];
            data["flag"] = u.flag;
            data["pvpHistoryMode1"] = string.Join(",", u.history[0].Select(b => b.Element("idBattle").Value));
            data["pvpHistoryMode2"] = string.Join(",", u.history[1].Select(b => b.Element("idBattle").Value));
            return data;
        }

        // PvPHero's field names (idReward, and pvpHistory = battles in the mode asked).
        static Dictionary<string, object> HeroJson(PvPUser u, int mode)
        {
            Dictionary<string, object> data = CommonJson(u);
            data["idRewardMode1"] = u.isReward[0];
            data["idRewardMode2"] = u.isReward[1];
            data["pvpHistory"] = u.history[mode].Count;
            return data;
        }

        static Dictionary<string, object> CommonJson(PvPUser u)
        {
            return new Dictionary<string, object>
            {
                ["id"] = u.id, ["userID"] = u.userID, ["userName"] = u.userName, ["rankMode1"] = u.rank[0], ["rankMode2"] = u.rank[1],
                ["country"] = u.country, ["rankRewardMode1"] = u.rankReward[0], ["rankRewardMode2"] = u.rankReward[1],
                ["timeZone"] = u.timeZone, ["competitorMode1"] = u.competitors[0], ["competitorMode2"] = u.competitors[1],
                ["energy"] = u.energy, ["itemData"] = u.itemData, ["runeData"] = u.runeData, ["skillData"] = u.skillData,
                ["pvpData"] = u.pvpData, ["isBoss"] = 0, ["isBlock"] = 0
            };
        }

        #endregion

        // The country lookup (ipstack's /check) as TimeServer reads it; the country comes from GAME_COUNTRY.
        static string Country()
        {
            string country = Environment.GetEnvironmentVariable("GAME_COUNTRY");
            if (string.IsNullOrEmpty(country))
                country = "US";
            // Only country_code, location.country_flag and time_zone.id are sent. ipstack works
            // these out from the caller's IP address. Here the country falls back to US when
            // GAME_COUNTRY is unset or empty, and the zone is always the host machine's own,
            // whatever the country.
            return Json(new
            {
                country_code = country,
                location = new { country_flag = "http://flags.example/Flags/" + country.ToUpper() + ".png" },
                time_zone = new { id = TimeZoneInfo.Local.Id }
            });
        }
    }
}
