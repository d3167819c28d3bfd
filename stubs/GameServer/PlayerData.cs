// Plain stand-in of the game's server: the players it keeps in memory, seeded from players.json.
// Positions are stored as the client sends them (ten times world units); times are unix seconds.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace StandInServer
{
    public class Building { public long Idx; public int Type; public int Tech = 1; public int X; public int Z; public long Finish; public long Fidx; public string FriendName = ""; public string Board = ""; public int Reward; }   // Reward: an old drum's next drum rewards row (CommandsFarm.cs)
    public class Crop { public long Building; public int Type; public long Finish; public long Decay; }
    public class Made { public long Building; public int Type; public long Finish; public int Count; public long Decay; }
    public class Hero { public long Idx; public int Type; public int Atk; public int Def; public int Helmet; public int Armor; public int Weapon; }
    public class FriendGift { public long From; public int Item; }
    public class PearlGift { public int Index; public long From; public string Ment = ""; public long Time; public string Msg = ""; public int Type; }
    public class BoardEntry { public long Idx; public long From; public string Text = ""; public long Time; }   // guest board (CommandsSocial.cs)
    public class BlogPost { public long Idx; public string Text = ""; public long Time; public int Image; public int ReadType; public string Allow = ""; public List<long> Likes = new List<long>(); public List<BoardEntry> Replies = new List<BoardEntry>(); }
    public class QuestState { public List<long> Done = new List<long>(); public List<long[]> Doing = new List<long[]>(); }

    public class Player
    {
        public long Uidx;
        public string LoginId;
        public string Password;
        public List<string> Uuids = new List<string>();     // devices that may log in as guest (cert code 1)
        public List<string> SnsIds = new List<string>();    // platform member ids for the Cyronex login (1401)
        public long Guid;
        public int AuthToken;
        public string Email = "";
        public string Nickname = "";
        public string Memo = "";
        public int Tech = 1;
        public int Level = 1;
        public int Exp;
        public int Gold;
        public int Pearl;
        public int Heart;
        public int BlackPearl;
        public List<Building> Buildings = new List<Building>();
        public List<Crop> Crops = new List<Crop>();
        public List<Made> Made = new List<Made>();
        public List<Hero> Heroes = new List<Hero>();
        public List<int[]> Slots = new List<int[]>();       // [category 1-5, base, ext]
        public List<int[]> Inventory = new List<int[]>();   // [itemIdx, count]
        public List<int[]> Workers = new List<int[]>();     // [type, count]
        public List<long> Following = new List<long>();
        public List<long> Blocked = new List<long>();
        public Dictionary<string, int> Points = new Dictionary<string, int>();   // friend uidx -> closeness
        public List<FriendGift> FriendGifts = new List<FriendGift>();
        public List<PearlGift> PearlGifts = new List<PearlGift>();
        public int VisitTotal;
        public int VisitToday;
        public QuestState Quests = new QuestState();
        public long AttendDay;      // unix day of the last attendance (1066)
        public int AttendDays;
        public int[] Battle = new int[] { 0, 0, 0 };   // usable battle index, item stamp time, mmode index
        public Dictionary<string, int> BattleRecords = new Dictionary<string, int>();
        public BattleState Fight = new BattleState();    // battle count, skill points, the fight under way (CommandsBattle)
        public Dictionary<string, int> Purchases = new Dictionary<string, int>();   // shop product id -> times bought (5012)
        public long ExpBoostEnd, CoinBoostEnd;      // end of the exp / gold boost an item started (5006)
        public List<string> UsedCoupons = new List<string>();
        public long InvitedBy;                      // uidx whose invite code this player entered (1062)
        public string PaymentAllowed = "";          // product the last real-money allow-check (1321) let through
        public List<string> Orders = new List<string>();                        // paid store order ids / T store tids
        public Dictionary<string, string> Tids = new Dictionary<string, string>(); // issued T store tid -> product id
        public List<int> LandMobs = new List<int>();   // the island's monsters alive: the reward type of each (CommandsMain.cs)
        public long LandMobTime;
        public int[] Push = new int[] { 1, 1, 1, 1, 1, 1, 1, 1 };
        public string PushToken = "";
        public int PlatformCode;                    // 1997: 5 = member, 6 = guest (CommandsAccount.cs)
        public long LoginTime;
        public long NextBuildingIdx;
        // Social (CommandsSocial.cs): guest board, favourite marks, islands visited (latest last), wished item and its time.
        public List<BoardEntry> Board = new List<BoardEntry>();
        public Dictionary<string, int> Favorites = new Dictionary<string, int>();
        public List<long> Visited = new List<long>();
        public int Wish;
        public long WishTime;
        public List<FriendGift> Received = new List<FriendGift>();   // gifts friends sent, not yet taken
        public string Notice = "";
        public List<BlogPost> Blog = new List<BlogPost>();
        public List<BoardEntry> Letters = new List<BoardEntry>();   // messages left to this player (From = writer)
        public bool Npc;   // the island landlady every account has (the "npc" row of the account section)
        public int[] Profile = new int[] { -1, -1, -1, -1, -1, -1, -1, 0 };   // gender, birth y/m/d, location, hobby, age, shown (1057)
        public List<int> MiniProfiles = new List<int> { 1 };   // bought mini-profile backgrounds (1059/1060)
        public int MiniProfile = 1;
        public List<string[]> SnsFriends = new List<string[]>();   // friends on the SNS: [sns id, name] (the graph stand-in's /me/friends)
        public Dictionary<string, long> SnsSent = new Dictionary<string, long>();   // sns id -> time an invite or wake message went
        // Crew (CommandsCrew.cs): part-time help. Helpers on this island's buildings [building, helper uidx, status 0 asked /
        // 2 taken on], help this player gives [island owner, status, building, time], uses left [normal, coupon, newbie].
        public List<long[]> AlbaSlaves = new List<long[]>();
        public List<long[]> AlbaMasters = new List<long[]>();
        public int[] AlbaAble = new int[] { 3, 0, 0 };
        public List<long[]> AlbaReports = new List<long[]>();   // replies to show: [status, no, helper uidx, exp, gold, heart]
        public List<long[]> Stamps = new List<long[]>();   // friends' stamps on this island's signs (old drum, cloud): [building, friend uidx]
    }

    public class PlayerFile
    {
        public List<Player> Players = new List<Player>();
        public Dictionary<string, int> Conf = new Dictionary<string, int>();   // conf.php answer
        public Dictionary<string, int[]> Coupons = new Dictionary<string, int[]>();   // coupon code -> [type, item, count] (4014)
        // The server's own tables (no shipped table names these rewards): attendance [day, item, count] (1066), old drum
        // [row, item (0: black pearls), count, rate] (4009), island monsters [reward type, gold, black pearls, rate] (9003).
        public List<int[]> Attendance = new List<int[]>();
        public List<int[]> DrumRewards = new List<int[]>();
        public List<int[]> LandMobRewards = new List<int[]>();
        public string Marketing = "";   // Marketing.txt: the platforms shown the marketing page (URLMgr.GetPlatformName), comma-separated

        public static PlayerFile Load(string path)
        {
            JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true, ReadCommentHandling = JsonCommentHandling.Skip };
            PlayerFile file = JsonSerializer.Deserialize<PlayerFile>(File.ReadAllText(path), options);
            foreach (Player p in file.Players)
            {
                p.NextBuildingIdx = p.Buildings.Count == 0 ? 1 : p.Buildings.Max(b => b.Idx) + 1;
                foreach (Made m in p.Made) { m.Finish += Commands.Now(); m.Decay += Commands.Now(); }   // seed made times: seconds from the load
            }
            return file;
        }

        public Player Find(long uidx)
        {
            return Players.FirstOrDefault(p => p.Uidx == uidx);
        }
    }
}
