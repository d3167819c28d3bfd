// Plain stand-in of the game's server: the boss battles (BattleProtocol 7001-7007) in its positional shapes. The
// fight itself runs on the client; the server keeps the battle count, skill points and the fight under way, takes
// the client's win or loss at 7002 and gives the rewards at 7007 (money back in "asset", items into the inventory).
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace StandInServer
{
    public class BattleState
    {
        public int SkillPoint;
        public int Count = 5, MaxCount = 5;     // battles left today / per day
        public long Day;                        // unix day the count belongs to
        public long Cur;                        // the fight under way (curIndex), 0 when none
        public int Monster;                     // its MonsterInfo row
        public long[] Heroes = new long[0];     // its hero slots (own hero first)
        public int Time, Win = -1;              // what 7002 reported
    }

    public partial class Commands
    {
        const int Potion = 107, Resurrection = 108, WinResult = 2, IronItem = 306;
        long nextFight = 1;

        void RegisterBattle()
        {
            Handlers[7001] = BattleStart;
            Handlers[7002] = BattleEnd;
            Handlers[7003] = BattleUseItem;
            Handlers[7004] = BattleSpecialSkill;
            Handlers[7005] = BattleInfo;
            Handlers[7006] = BattleSkillPoint;
            Handlers[7007] = BattleEndResult;
        }

        BattleState Fight(Player p)
        {
            long day = Now() / 86400;
            if (p.Fight.Day != day) { p.Fight.Day = day; p.Fight.Count = p.Fight.MaxCount; }
            return p.Fight;
        }

        // 7005 ReqGetBattleInfo: [uidx] -> [skill points, battles left, battles per day].
        void BattleInfo(Request q)
        {
            if (q.Me == null) return;
            BattleState f = Fight(q.Me);
            q.Reply["info"] = Arr(f.SkillPoint, f.Count, f.MaxCount);
        }

        // 7001 ReqBattleStart: [uidx, monster row, 5 hero slots] -> [monster row (scene), fight index, left, per day].
        void BattleStart(Request q)
        {
            if (q.Me == null) return;
            BattleState f = Fight(q.Me);
            int monster = (int)q.Long(1);
            if (f.Count <= 0 || Tables.Row("MonsterInfo.xml", "Monster", monster) == null) { q.Refuse(ErrMiddle); return; }
            f.Count--;
            f.Cur = nextFight++;
            f.Monster = monster;
            f.Heroes = Enumerable.Range(2, 5).Select(i => q.Long(i)).Where(h => h != 0).ToArray();
            f.Win = -1;
            q.Reply["info"] = Arr(monster, f.Cur, f.Count, f.MaxCount);
        }

        // 7002 ReqBattleEnd: [uidx, fight index, seconds, result] -> nothing the client reads (it then asks 7007).
        void BattleEnd(Request q)
        {
            if (q.Me == null || q.Me.Fight.Cur != q.Long(1)) { q.Refuse(ErrMiddle); return; }
            q.Me.Fight.Time = (int)q.Long(2);
            q.Me.Fight.Win = (int)q.Long(3);
        }

        // 7007 ReqEndResult: [uidx, fight index] -> info [[heroIdx, monster, result, gold, exp, heart, item, time, etc,
        // best time]] one row per hero (own hero first), item [[idx, count]], battle [usable battle index].
        // A win gives gold and exp by the monster's Level, a heart and one iron, and unlocks the next row.
        void BattleEndResult(Request q)
        {
            Player p = q.Me;
            if (p == null || p.Fight.Cur != q.Long(1) || p.Fight.Win < 0) { q.Refuse(ErrMiddle); return; }
            BattleState f = p.Fight;
            bool win = f.Win == WinResult;
            int level = Tables.Int(Tables.Row("MonsterInfo.xml", "Monster", f.Monster), "Level");
            int gold = win ? 50 * level : 0, exp = win ? 10 * level : 0, heart = win ? 1 : 0;
            int best;
            p.BattleRecords.TryGetValue(f.Monster.ToString(), out best);
            if (win && (best == 0 || f.Time < best)) p.BattleRecords[f.Monster.ToString()] = best = f.Time;
            JsonArray rows = new JsonArray();
            foreach (long hero in f.Heroes)
                rows.Add(Arr(hero, f.Monster, win ? WinResult : 1, gold, exp, heart, win ? IronItem : 0, f.Time, 0, best));
            q.Reply["info"] = rows;
            // The client reads the rows into its reward list (the result page walks it); item 0 is an empty slot.
            q.Reply["item"] = new JsonArray(win ? Arr(IronItem, 1) : Arr(0, 0));
            if (win)
            {
                p.Gold += gold;
                p.Exp += exp;
                p.Heart += heart;
                AddItem(p, IronItem, 1);
                p.Battle[0] = Math.Max(p.Battle[0], f.Monster + 1);
            }
            q.Reply["battle"] = Arr(p.Battle[0]);
            AddAsset(q.Reply, p);
            f.Cur = 0;
        }

        // 7003 ReqUsePotion / ReqUseResurrection: [uidx, fight index, item] -> [item, left, skill points].
        void BattleUseItem(Request q)
        {
            Player p = q.Me;
            int item = (int)q.Long(2);
            int[] held = p == null ? null : p.Inventory.FirstOrDefault(i => i[0] == item);
            if (p == null || (item != Potion && item != Resurrection) || held == null || held[1] <= 0) { q.Refuse(ErrMiddle); return; }
            held[1]--;
            q.Reply["info"] = Arr(item, held[1], p.Fight.SkillPoint);
        }

        // 7006 ReqSkillPoint: [uidx, points] -> [skill points] (as text).
        void BattleSkillPoint(Request q)
        {
            if (q.Me == null) return;
            q.Me.Fight.SkillPoint += (int)q.Long(1);
            q.Reply["info"] = Arr(q.Me.Fight.SkillPoint.ToString());
        }

        // 7004 ReqUseSpecialSkill: [uidx] -> [skill points left, skill level] (as text); each full third of 99 is a level.
        void BattleSpecialSkill(Request q)
        {
            if (q.Me == null) return;
            BattleState f = q.Me.Fight;
            int level = Math.Min(3, f.SkillPoint / 33);
            f.SkillPoint -= level * 33;
            q.Reply["info"] = Arr(f.SkillPoint.ToString(), level.ToString());
        }
    }
}
