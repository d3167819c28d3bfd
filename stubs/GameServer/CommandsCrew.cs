// Plain stand-in of the game's server: the island's crew. Workers (9004 list, 9005 hire +1 / fire -1, paid from
// UserData.xml Worker Price/Cash) and heroes (6001 hire with HeroData's base equipment, 6003 upgrade paid from
// HeroData.xml UpgradeData, 6004 equip: the worn piece goes back to the inventory) and part-time help (2036 ask to
// help at a friend's building, 2037 the owner takes the helper on or turns it away, 2044 a note to the owner; the
// account section carries alba_able/alba_master/alba_slave and the replies to show, alba_response_list, which 1031 and
// 1056 mark read; a visit, 2010, carries the visitor's alba_able/my_alba_master and the friend's alba_slave). The client
// checks the limits and the money before it asks, so the server keeps the state and charges.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace StandInServer
{
    public partial class Commands
    {
        void RegisterCrew()
        {
            Handlers[9004] = q => { if (q.Me != null) q.Reply["info"] = Rows(q.Me.Workers, w => Arr(w[0], w[1])); };
            Handlers[9005] = WorkerAdd;
            Handlers[6001] = HeroEmploy;
            Handlers[6003] = HeroUpgrade;
            Handlers[6004] = HeroEquip;
            Handlers[2036] = AlbaRequest;
            Handlers[2037] = AlbaAnswer;
            Handlers[2044] = q => q.Reply["info"] = Arr(q.Long(2));
            Handlers[1031] = q => { if (q.Me != null) q.Me.AlbaReports.RemoveAll(r => r[1] == q.Long(1)); };
            Handlers[1056] = q => { if (q.Me != null) q.Me.AlbaReports.RemoveAll(r => r[0] != 2 && r[0] != 4); };   // read all; asks still open stay
            foreach (int cmd in new[] { 1000, 1400, 1401, 1001 })
            {
                Action<Request> h = Handlers[cmd];
                Handlers[cmd] = q =>
                {
                    h(q);
                    JsonArray user = q.Reply["user"] as JsonArray;   // the account section; at login q.Me is not known yet
                    Player p = user == null ? null : Data.Find(Num(user[0]));
                    if (p != null) AddAlba(q.Reply, p);
                };
            }
            // A visit (2010) also carries the visitor's uses left and jobs taken, and the helpers on the friend's buildings.
            Action<Request> visit = Handlers[2010];
            Handlers[2010] = q =>
            {
                visit(q);
                Player f = Data.Find(q.Long(1));
                if (q.Me == null || f == null || q.Reply["info"] == null) return;
                q.Reply["alba_able"] = Arr(q.Me.AlbaAble[0], q.Me.AlbaAble[1], q.Me.AlbaAble[2]);
                q.Reply["my_alba_master"] = Rows(q.Me.AlbaMasters, m => Arr(m[0], m[1], m[2], m[3]));
                q.Reply["alba_slave"] = Rows(f.AlbaSlaves, a => Arr(a[0], a[2]));
            };
        }

        void AddAlba(JsonObject r, Player p)
        {
            r["alba_able"] = Arr(p.AlbaAble[0], p.AlbaAble[1], p.AlbaAble[2]);
            r["alba_master"] = Rows(p.AlbaMasters, m => Arr(m[0], m[1], m[2], m[3]));
            r["alba_slave"] = Rows(p.AlbaSlaves, a => Arr(a[0], a[2]));
            r["alba_response_list"] = Rows(p.AlbaReports.Where(a => Data.Find(a[2]) != null),
                a => Arr(a[0], a[1], B64(Data.Find(a[2]).Nickname), a[2], a[3], a[4], a[5]));
        }

        // 2036 ReqAlba: [uidx, island owner, building, 2 normal | 3 coupon] -> [building] and the uses left; the helper's
        // name shows on the owner's building.
        void AlbaRequest(Request q)
        {
            Player p = q.Me, owner = Data.Find(q.Long(1));
            Building b = owner == null ? null : owner.Buildings.FirstOrDefault(x => x.Idx == q.Long(2));
            if (p == null || b == null) return;
            p.AlbaAble[q.Long(3) == 3 ? 1 : 0]--;
            p.AlbaMasters.Add(new long[] { owner.Uidx, 0, b.Idx, Now() });
            owner.AlbaSlaves.Add(new long[] { b.Idx, p.Uidx, 0 });
            b.Fidx = p.Uidx;
            b.FriendName = p.Nickname;
            q.Reply["info"] = Arr(b.Idx);
            q.Reply["alba_able"] = Arr(p.AlbaAble[0], p.AlbaAble[1], p.AlbaAble[2]);
        }

        // 2037 ResponseAlba: [uidx, building, 2 take on | 1 turn away] -> [building].
        void AlbaAnswer(Request q)
        {
            Player p = q.Me;
            long[] a = p == null ? null : p.AlbaSlaves.FirstOrDefault(x => x[0] == q.Long(1));
            if (a == null) return;
            Player helper = Data.Find(a[1]);
            long[] job = helper == null ? null : helper.AlbaMasters.FirstOrDefault(m => m[0] == p.Uidx && m[2] == a[0]);
            if (q.Long(2) == 2)
            {
                a[2] = 2;
                if (job != null) job[1] = 2;
            }
            else
            {
                p.AlbaSlaves.Remove(a);
                if (job != null) helper.AlbaMasters.Remove(job);
                Building b = p.Buildings.FirstOrDefault(x => x.Idx == a[0]);
                if (b != null) { b.Fidx = 0; b.FriendName = ""; }
            }
            q.Reply["info"] = Arr(a[0]);
        }

        // 9005 ReqWorkerAdd: [uidx, type, +1 | -1] -> [type, count now].
        void WorkerAdd(Request q)
        {
            Player p = q.Me;
            if (p == null) return;
            int type = (int)q.Long(1), added = (int)q.Long(2);
            int[] row = p.Workers.FirstOrDefault(w => w[0] == type);
            if (row == null) p.Workers.Add(row = new int[] { type, 0 });
            row[1] = Math.Max(0, row[1] + added);
            if (added > 0)
            {
                var info = Tables.Row("UserData.xml", "Worker", type);
                p.Gold -= Tables.Int(info, "Price") * added;
                p.Pearl -= Tables.Int(info, "Cash") * added;
            }
            q.Reply["info"] = Arr(type, row[1]);
            AddAsset(q.Reply, p);
        }

        // 6001 ReqEmployHero: [uidx, heroType] -> [heroType, hero idx]; the hero wears HeroData's base pieces.
        void HeroEmploy(Request q)
        {
            Player p = q.Me;
            if (p == null) return;
            int type = (int)q.Long(1);
            var data = Tables.Row("HeroData.xml", "HeroData", type, "TypeIndex");
            Hero h = new Hero { Idx = Data.Players.SelectMany(x => x.Heroes).Select(x => x.Idx).DefaultIfEmpty(0).Max() + 1, Type = type,
                Helmet = Tables.Int(data, "BaseHelm"), Armor = Tables.Int(data, "BaseArmor"), Weapon = Tables.Int(data, "BaseWeapon") };
            p.Heroes.Add(h);
            q.Reply["info"] = Arr(h.Type, h.Idx);
        }

        // 6003 ReqUpgrade: [uidx, hero idx, 1 attack | 2 defence]; the price of the next level's row.
        void HeroUpgrade(Request q)
        {
            Player p = q.Me;
            Hero h = p == null ? null : p.Heroes.FirstOrDefault(x => x.Idx == q.Long(1));
            if (h == null) return;
            bool atk = q.Long(2) == 1;
            var row = Tables.Row("HeroData.xml", "UpgradeData", (atk ? h.Atk : h.Def) + 1, "UpgradeLevel");
            if (row == null) return;
            p.Gold -= Tables.Int(row, atk ? "AttackUpgradePrice" : "DefenceUpgradePrice");
            if (atk) h.Atk++; else h.Def++;
            q.Reply["info"] = Arr(h.Idx, h.Atk, h.Def);
            AddAsset(q.Reply, p);
        }

        // 6004 ReqSetItem: [uidx, hero idx, item index]; the piece leaves the inventory, the one it replaces comes back.
        void HeroEquip(Request q)
        {
            Player p = q.Me;
            Hero h = p == null ? null : p.Heroes.FirstOrDefault(x => x.Idx == q.Long(1));
            int item = (int)q.Long(2);
            int[] have = p == null ? null : p.Inventory.FirstOrDefault(i => i[0] == item && i[1] > 0);
            if (h == null || have == null) return;
            int part = Tables.Int(Tables.Equipment(item), "Part");
            int old = part == 1 ? h.Helmet : part == 2 ? h.Armor : h.Weapon;
            if (part == 1) h.Helmet = item; else if (part == 2) h.Armor = item; else h.Weapon = item;
            if (--have[1] == 0) p.Inventory.Remove(have);
            if (old > 0) AddItem(p, old, 1);
            q.Reply["info"] = Arr(h.Idx, item);
        }
    }
}
