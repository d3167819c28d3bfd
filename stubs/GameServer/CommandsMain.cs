// Plain stand-in of the game's server: the Main-scene requests (friend lists, gift ships, battle record, quest list,
// land monsters), in the positional shapes of FriendProtocol, BattleProtocol, EventSystem and LandProtocol.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace StandInServer
{
    public partial class Commands
    {
        // Protocol.Command.friend_gift (FriendProtocol.ReqFriendGiftList): the gift list of NetMessageNO's
        // Friend.list_wish; rows [fIdx, name, level, itemIdx].
        public const int FriendGiftList = 2004;
        const int LandMobMax = 5;   // LandMonManager.landMonMaxCount

        void RegisterMain()
        {
            Handlers[2030] = FollowingList;
            Handlers[2062] = BlockList;
            Handlers[2038] = BestFriendList;
            Handlers[FriendGiftList] = GiftList;
            Handlers[7008] = BattleRecord;
            Handlers[8000] = QuestList;
            Handlers[8001] = QuestStart;
            Handlers[8002] = QuestComplete;
            Handlers[9001] = LandMobInfo;
            Handlers[9002] = LandMobAdd;
            Handlers[9003] = LandMobKill;
        }

        // 0: not followed, 1: followed by me only, 2: both ways (ProfilePage/FriendListPage read 2 as mutual, and a delete takes 2 off).
        int Both(Player me, Player f) { return !me.Following.Contains(f.Uidx) ? 0 : f.Following.Contains(me.Uidx) ? 2 : 1; }
        int Point(Player me, Player f) { int v; return me.Points.TryGetValue(f.Uidx.ToString(), out v) ? v : 0; }
        static Hero FirstHero(Player f) { return f.Heroes.FirstOrDefault() ?? new Hero(); }

        // SetFollowingData / UserInfo "friend": fIdx, name, level, both, point, connectTime, memo, hIdx, type, atk, def,
        // helmet, armor, weapon, heartbox, didBattleTime, kakaoId, kakaoStatus, u_sp, i_grade, u_grade, favorite, loginTime.
        JsonArray FriendRow(Player me, Player f)
        {
            Hero h = FirstHero(f);
            return Arr(f.Uidx, B64(f.Nickname), f.Level, Both(me, f), Point(me, f), f.LoginTime, B64(f.Memo), h.Idx, h.Type, h.Atk, h.Def,
                h.Helmet, h.Armor, h.Weapon, 0, 0, "", 0, 0, 0, 0, Favorite(me, f), f.LoginTime);
        }

        // ProcessFriendList / ProcessBestFriendList: fIdx, name, level, both, memo, hIdx, type, atk, def, helmet, armor,
        // weapon, didBattleTime, kakaoId, loginTime.
        JsonArray ShortRow(Player me, Player f)
        {
            Hero h = FirstHero(f);
            return Arr(f.Uidx, B64(f.Nickname), f.Level, Both(me, f), B64(f.Memo), h.Idx, h.Type, h.Atk, h.Def, h.Helmet, h.Armor, h.Weapon, 0, "", f.LoginTime);
        }

        // [uidx, lastFidx, count]: the page after lastFidx in uidx order.
        static IEnumerable<Player> Page(Request q, IEnumerable<Player> list)
        {
            long last = q.Long(1);
            int count = q.Info != null && q.Info.Count > 2 ? (int)q.Long(2) : int.MaxValue;
            return list.Where(f => f.Uidx > last).OrderBy(f => f.Uidx).Take(count);
        }

        void FollowingList(Request q)
        {
            if (q.Me == null) return;
            q.Reply["info"] = Rows(Page(q, Players(q.Me.Following)), f => FriendRow(q.Me, f));
        }

        void BlockList(Request q)
        {
            if (q.Me == null) return;
            q.Reply["info"] = Rows(Page(q, Players(q.Me.Blocked)), f => ShortRow(q.Me, f));
        }

        // The friends visited most (closeness points), highest first.
        void BestFriendList(Request q)
        {
            if (q.Me == null) return;
            int count = q.Info != null && q.Info.Count > 2 ? (int)q.Long(2) : int.MaxValue;
            q.Reply["info"] = Rows(Players(q.Me.Following).OrderByDescending(f => Point(q.Me, f)).Take(count), f => ShortRow(q.Me, f));
        }

        void GiftList(Request q)
        {
            if (q.Me == null) return;
            q.Reply["info"] = Rows(q.Me.FriendGifts.Where(g => Data.Find(g.From) != null), g =>
            {
                Player f = Data.Find(g.From);
                return Arr(f.Uidx, B64(f.Nickname), f.Level, g.Item);
            });
        }

        // 7008 ReqBattleRecord: [uidx, monsterIndex] -> [best time against that monster].
        void BattleRecord(Request q)
        {
            if (q.Me == null) return;
            int t;
            q.Me.BattleRecords.TryGetValue(q.Long(1).ToString(), out t);
            q.Reply["info"] = Arr(t);
        }

        // 8000: quest {cmpl_list: [ids], doing_list: [[refID, count1-3, pearl1-3]]} (the order QuestInfo.UpdateCondition reads).
        void QuestList(Request q)
        {
            if (q.Me == null) return;
            q.Reply["quest"] = new JsonObject
            {
                ["cmpl_list"] = Arr(q.Me.Quests.Done.Select(id => (object)id).ToArray()),
                ["doing_list"] = Rows(q.Me.Quests.Doing, d => Arr(d.Select(v => (object)v).ToArray()))
            };
        }

        // 8001 ReqStartQuest: {"info":[uidx],"quest":[refID]} -> quest {doing_list: [the started quest's row]}.
        void QuestStart(Request q)
        {
            JsonArray ids = q.Body["quest"] as JsonArray;
            long id = ids != null && ids.Count > 0 ? Num(ids[0]) : 0;
            if (q.Me == null || Tables.Quest((int)id) == null || q.Me.Quests.Done.Contains(id) || q.Me.Quests.Doing.Any(d => d[0] == id)) { q.Refuse(ErrMiddle); return; }
            long[] row = new long[] { id, 0, 0, 0, 0, 0, 0 };   // [refID, count1-3, pearl1-3] (CommandsQuest.cs)
            q.Me.Quests.Doing.Add(row);
            q.Reply["quest"] = new JsonObject { ["doing_list"] = Arr(Arr(row.Select(v => (object)v).ToArray())) };
        }

        // 8002 ReqQuestComplte: {"info":[uidx],"quest":[refID]} -> quest: refID; the QuestTable reward (Exp, Gold, Heart,
        // Pearl, ItemID x ItemValue) is given here and the money goes back in "asset".
        void QuestComplete(Request q)
        {
            JsonArray ids = q.Body["quest"] as JsonArray;
            long id = ids != null && ids.Count > 0 ? Num(ids[0]) : 0;
            Player p = q.Me;
            long[] doing = p == null ? null : p.Quests.Doing.FirstOrDefault(d => d[0] == id);
            if (doing == null) { q.Refuse(ErrMiddle); return; }
            Dictionary<string, string> quest = Tables.Quest((int)id);
            p.Quests.Doing.Remove(doing);
            p.Quests.Done.Add(id);
            p.Exp += Tables.Int(quest, "Exp");
            p.Gold += Tables.Int(quest, "Gold");
            p.Heart += Tables.Int(quest, "Heart");
            p.Pearl += Tables.Int(quest, "Pearl");
            if (Tables.Int(quest, "ItemID") > 0) AddItem(p, Tables.Int(quest, "ItemID"), Tables.Int(quest, "ItemValue"));
            q.Reply["quest"] = id;
            AddAsset(q.Reply, p);
        }

        static void AddItem(Player p, int item, int count)
        {
            int[] slot = p.Inventory.FirstOrDefault(i => i[0] == item);
            if (slot == null) p.Inventory.Add(new[] { item, count });
            else slot[1] += count;
        }

        // 9001 ReqLandMobInfo: [uidx, landOwner] -> [monsters alive, time of the last spawn].
        void LandMobInfo(Request q)
        {
            Player p = Data.Find(q.Long(1)) ?? q.Me;
            if (p == null) return;
            q.Reply["info"] = Arr(p.LandMobs.Count, p.LandMobTime);
        }

        // 9002 ReqLandMobAdd: [uidx, added] -> [monsters alive]; each new monster's reward type is a row of the monster
        // rewards (players.json landMobRewards), drawn by its rate.
        void LandMobAdd(Request q)
        {
            if (q.Me == null) return;
            for (long i = q.Long(1); i > 0 && q.Me.LandMobs.Count < LandMobMax; i--) q.Me.LandMobs.Add(Draw(Data.LandMobRewards)[0]);
            q.Me.LandMobTime = Now();
            q.Reply["info"] = Arr(q.Me.LandMobs.Count);
        }

        // 9003 ReqLandMobKill: [uidx] -> [reward type]; the first monster alive pays its row's gold and black pearls (what
        // LandMonActor.DoDestroyMe adds on its side for that type). One the server does not hold draws a row.
        void LandMobKill(Request q)
        {
            Player p = q.Me;
            if (p == null) return;
            int type = p.LandMobs.Count > 0 ? p.LandMobs[0] : Draw(Data.LandMobRewards)[0];
            if (p.LandMobs.Count > 0) p.LandMobs.RemoveAt(0);
            int[] row = Data.LandMobRewards.First(r => r[0] == type);
            p.Gold += row[1];
            p.BlackPearl += row[2];
            q.Reply["info"] = Arr(type);
        }

        // A row of a reward table drawn by its rate (the last column).
        int[] Draw(List<int[]> rows)
        {
            int roll = random.Next(rows.Sum(r => r[r.Length - 1]));
            return rows.First(r => (roll -= r[r.Length - 1]) < 0);
        }
    }
}
