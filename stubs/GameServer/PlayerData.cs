// Plain stand-in of the game's server: the players it keeps in memory, seeded from players.json.
// Positions are stored as the client sends them (ten times world units); times are unix seconds.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace StandInServer
{
    public class Building { public long Idx; public int Type; public int Tech = 1; public int X; public int Z; public long Finish; public long Fidx; public string FriendName = ""; }
    public class Crop { public long Building; public int Type; public long Finish; public long Decay; }
    public class Made { public long Building; public int Type; public long Finish; public int Count; public long Decay; }
    public class Hero { public long Idx; public int Type; public int Atk; public int Def; public int Helmet; public int Armor; public int Weapon; }
    public class FriendGift { public long From; public int Item; }
    public class PearlGift { public int Index; public long From; public string Ment = ""; public long Time; public string Msg = ""; public int Type; }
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
        public int[] Battle = new int[] { 0, 0, 0 };   // usable battle index, item stamp time, mmode index
        public Dictionary<string, int> BattleRecords = new Dictionary<string, int>();
        public int LandMobCount;
        public long LandMobTime;
        public int[] Push = new int[] { 1, 1, 1, 1, 1, 1, 1, 1 };
        public string PushToken = "";
        public long LoginTime;
        public long NextBuildingIdx;
    }

    public class PlayerFile
    {
        public List<Player> Players = new List<Player>();
        public Dictionary<string, int> Conf = new Dictionary<string, int>();   // conf.php answer

        public static PlayerFile Load(string path)
        {
            JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true, ReadCommentHandling = JsonCommentHandling.Skip };
            PlayerFile file = JsonSerializer.Deserialize<PlayerFile>(File.ReadAllText(path), options);
            foreach (Player p in file.Players)
            {
                p.NextBuildingIdx = p.Buildings.Count == 0 ? 1 : p.Buildings.Max(b => b.Idx) + 1;
            }
            return file;
        }

        public Player Find(long uidx)
        {
            return Players.FirstOrDefault(p => p.Uidx == uidx);
        }
    }
}
