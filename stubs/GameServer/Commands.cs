// Plain stand-in of the game's server: protocolz.php commands. Each command number maps to a handler that reads the
// request's positional "info" array, answers from the players' state (and changes it) and fills the reply, which
// always carries "cmd" and "errno". A command without a handler answers {"cmd":N,"errno":0}.
// Handlers live in partial files by area (CommandsUser.cs, CommandsMain.cs, CommandsLand.cs); add new ones in Register* the same way.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;

namespace StandInServer
{
    public class Request
    {
        public int Cmd;
        public JsonObject Body;     // the whole request {"cmd","info","rnd","nkey",("quest")}
        public JsonArray Info;      // positional values; most start with the account uidx
        public Player Me;           // the session's player (null before login)
        public JsonObject Reply;

        public long Long(int i) { return Commands.Num(Info != null && i < Info.Count ? Info[i] : null); }
        public string Str(int i) { return Info != null && i < Info.Count && Info[i] != null ? Commands.Text(Info[i]) : ""; }
        public void Refuse(int errno) { Reply["errno"] = errno; }
    }

    public partial class Commands
    {
        public readonly Dictionary<int, Action<Request>> Handlers = new Dictionary<int, Action<Request>>();
        public readonly PlayerFile Data;
        public readonly Tables Tables;
        readonly Dictionary<long, long> sessions = new Dictionary<long, long>();   // nkey -> uidx
        readonly Random random = new Random();

        public Commands(PlayerFile data, Tables tables)
        {
            Data = data;
            Tables = tables;
            RegisterUser();
            RegisterMain();
            RegisterLand();
            RegisterSocial();
            RegisterBuild();
            RegisterFarm();
            RegisterCrew();
            RegisterQuest();
            RegisterShop();
            RegisterBattle();
            RegisterAccount();
        }

        public static long Now() { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }

        // Pearls to finish now what ends at finish: one per started hour left (TempUtil.GetPerlCount).
        static int Pearls(long finish) { long left = finish - Now(); return left <= 0 ? 0 : (int)Math.Ceiling(left / 3600.0); }

        // Gold and pearls paid together, or nothing when either is short; black pearls pay first (UserInfo.selectCashType).
        static bool Pay(Player p, int gold, int pearls)
        {
            if (p.Gold < gold || p.Pearl + p.BlackPearl < pearls) return false;
            int black = Math.Min(pearls, p.BlackPearl);
            p.BlackPearl -= black;
            p.Pearl -= pearls - black;
            p.Gold -= gold;
            return true;
        }

        // The client's JSON writer may send numbers as numbers or as quoted strings.
        public static long Num(JsonNode n)
        {
            if (n == null) return 0;
            JsonValue v = n as JsonValue;
            if (v == null) return 0;
            long l; int i; double d; string s;
            if (v.TryGetValue(out l)) return l;
            if (v.TryGetValue(out i)) return i;   // a value this server made itself from an int
            if (v.TryGetValue(out d)) return (long)d;
            if (v.TryGetValue(out s) && double.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d)) return (long)d;
            bool b;
            if (v.TryGetValue(out b)) return b ? 1 : 0;
            return 0;
        }

        public static string Text(JsonNode n)
        {
            string s;
            JsonValue v = n as JsonValue;
            if (v != null && v.TryGetValue(out s)) return s;
            return n == null ? "" : n.ToJsonString();
        }

        // Text that the client passes through UserInfo.UTFDecode: base64 of UTF-8.
        public static string B64(string s) { return Convert.ToBase64String(Encoding.UTF8.GetBytes(s ?? "")); }

        public JsonObject Handle(JsonObject body)
        {
            Request q = new Request();
            q.Body = body;
            q.Cmd = (int)Num(body["cmd"]);
            q.Info = body["info"] as JsonArray;
            q.Reply = new JsonObject { ["cmd"] = q.Cmd, ["errno"] = 0 };
            long uidx;
            if (sessions.TryGetValue(Num(body["nkey"]), out uidx)) q.Me = Data.Find(uidx);
            if (q.Me == null && q.Info != null && q.Info.Count > 0) q.Me = Data.Find(q.Long(0));
            Action<Request> handler;
            if (Handlers.TryGetValue(q.Cmd, out handler)) handler(q);
            CountQuests(q);
            return q.Reply;
        }

        long NewSession(Player p)
        {
            long nkey = random.Next(1, int.MaxValue);
            sessions[nkey] = p.Uidx;
            p.LoginTime = Now();
            return nkey;
        }

        static JsonArray Arr(params object[] values)
        {
            JsonArray a = new JsonArray();
            foreach (object v in values) a.Add(Node(v));
            return a;
        }

        static JsonNode Node(object v)
        {
            if (v is JsonNode) return (JsonNode)v;
            if (v is string) return JsonValue.Create((string)v);
            if (v is int) return JsonValue.Create((int)v);
            return JsonValue.Create(Convert.ToInt64(v));
        }

        static JsonArray Rows<T>(IEnumerable<T> items, Func<T, JsonArray> row)
        {
            JsonArray a = new JsonArray();
            foreach (T t in items) a.Add(row(t));
            return a;
        }

        IEnumerable<Player> Players(IEnumerable<long> ids)
        {
            return ids.Select(id => Data.Find(id)).Where(p => p != null);
        }
    }
}
