// Plain stand-in of the game's server: farm, factory and crafting jobs on the player's state - speed-up (4002), union
// (4006: ranch/factory recipe or a worker's work spot), fast union (4008), collect all (4010), all-immediate (4012),
// heart box (4007), old drum / cloud / candy (4009, 4011, 4013), auto-made deco (3007), building refresh (3010),
// signboard (3011) and the smithy / lumber-mill combine (5005). Times, items and rewards come from RecipeData.xml;
// pearls are paid as TempUtil.GetPerlCount counts them (one per started hour left), black pearls first.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;

namespace StandInServer
{
    public partial class Commands
    {
        const int ErrUseCash = 421, ErrUnion = 461, ErrHeartBox = 471, ErrCombine = 541;

        void RegisterFarm()
        {
            Handlers[4002] = SpeedUp;
            Handlers[4006] = Union;
            Handlers[4007] = HeartBox;
            Handlers[4008] = FastUnion;
            Handlers[4009] = OpenBox;
            Handlers[4010] = CollectAll;
            Handlers[4011] = OpenBox;
            Handlers[4012] = AllImmediate;
            Handlers[4013] = OpenBox;
            Handlers[3007] = AutoMade;
            Handlers[3010] = EachBuilding;
            Handlers[3011] = SignBoard;
            Handlers[5005] = Combine;
        }

        string Key(Building b) { Dictionary<string, string> s = b == null ? null : Tables.Structure(b.Type); return s == null ? "" : s["KeyString"]; }

        Dictionary<string, string> Recipe(string sheet, string key) { return Tables.Sheet("RecipeData.xml", sheet).FirstOrDefault(r => r["KeyString"] == key); }

        bool Take(Player p, IEnumerable<int[]> needs)
        {
            List<int[]> list = needs.Where(n => n[0] > 0 && n[1] > 0).ToList();
            if (list.Any(n => Held(p, n[0]) < n[1])) return false;
            foreach (int[] n in list) AddItem(p, n[0], -n[1]);
            p.Inventory.RemoveAll(i => i[1] <= 0);
            return true;
        }

        // 4002 ReqUseCash: [uidx, farm index] -> [farm index]; the growing crop is finished now for its pearls.
        void SpeedUp(Request q)
        {
            Player p = q.Me;
            Crop crop = p == null ? null : p.Crops.FirstOrDefault(c => c.Building == q.Long(1));
            if (crop == null || !Pay(p, 0, Pearls(crop.Finish))) { q.Refuse(ErrUseCash); return; }
            if (crop.Finish > Now()) { crop.Decay -= crop.Finish - Now(); crop.Finish = Now(); }
            q.Reply["info"] = Arr(crop.Building);
            AddAsset(q.Reply, p);
        }

        // 4006 ReqUnion: [uidx, building index, recipe] -> [building index]. A ranch or factory (FactoryProductInfo of the
        // building's key) uses up its ingredients; a work spot (WorkerFarmInfo) needs a free worker's time only.
        void Union(Request q)
        {
            Player p = q.Me;
            Building b = p == null ? null : FindBuilding(p, q.Long(1));
            string key = Key(b);
            Dictionary<string, string> made = Recipe("FactoryProductInfo", key), work = Recipe("WorkerFarmInfo", key);
            Dictionary<string, string> row = made ?? work;
            if (row == null || Tables.Int(row, "Index") != q.Long(2) || p.Made.Any(m => m.Building == b.Idx)
                || (made != null && !Take(p, new[] { 1, 2, 3 }.Select(i => new[] { Tables.Int(made, "Item" + i), Tables.Int(made, "Item" + i + "Count") }))))
            { q.Refuse(ErrUnion); return; }
            long finish = Now() + Tables.Int(row, "ProductTime");
            p.Made.Add(new Made { Building = b.Idx, Type = Tables.Int(row, "Index"), Finish = finish, Count = made != null ? Tables.Int(made, "GainItemCount") : 1, Decay = finish + Tables.Int(row, "DecayTime") });
            q.Reply["info"] = Arr(b.Idx);
            AddAsset(q.Reply, p);
        }

        // 4008 ReqFastUnion: [uidx, building index] -> [building index]; the product in the making is finished now.
        void FastUnion(Request q)
        {
            Player p = q.Me;
            Made m = p == null ? null : p.Made.FirstOrDefault(x => x.Building == q.Long(1));
            if (m == null || !Pay(p, 0, Pearls(m.Finish))) { q.Refuse(ErrUseCash); return; }
            if (m.Finish > Now()) { m.Decay -= m.Finish - Now(); m.Finish = Now(); }
            q.Reply["info"] = Arr(m.Building);
            AddAsset(q.Reply, p);
        }

        // What a ready product of a ranch, factory, work spot or auto deco gives: [item, count, gold, exp].
        int[] Yield(Player p, Made m)
        {
            string key = Key(FindBuilding(p, m.Building));
            Dictionary<string, string> made = Recipe("FactoryProductInfo", key), work = Recipe("WorkerFarmInfo", key), deco = Recipe("DecoProductInfo", key);
            if (made != null) return new[] { Tables.Int(made, "GainItem"), m.Count, 0, Tables.Int(made, "Exp") };
            if (work != null) return new[] { Tables.Int(work, "Product"), 1, Tables.Int(work, "TakeGold"), Tables.Int(work, "Exp") };
            if (deco != null) return new[] { m.Type, m.Type > 0 ? m.Count : 0, m.Type > 0 ? 0 : m.Count, Tables.Int(deco, "Exp") };
            return null;
        }

        // Gives a ready product and clears it (an auto deco starts its next one); null when it is not ready (or the
        // inventory has no room, errno set).
        int[] CollectMade(Request q, Player p, Made m)
        {
            int[] y = m == null || m.Finish > Now() ? null : Yield(p, m);
            if (y == null) { q.Refuse(ErrCollect); return null; }
            if (m.Decay > 0 && Now() > m.Decay) y = new[] { y[0], 0, 0, 0 };   // rotten: cleared for nothing
            if (y[0] > 0 && y[1] > 0 && InventoryFull(p, y[0], y[1])) { q.Refuse(ErrInvenFull); return null; }
            p.Made.Remove(m);
            if (y[0] > 0 && y[1] > 0) AddItem(p, y[0], y[1]);
            p.Gold += y[2];
            p.Exp += y[3];
            if (Recipe("DecoProductInfo", Key(FindBuilding(p, m.Building))) != null) NextDeco(p, FindBuilding(p, m.Building));
            return y;
        }

        // 4005 for a ranch / factory / work spot (collect type 2: [idx, item, count]) or an auto deco (type 3: the next
        // product rides along, [idx, item, count, gold, next item, next count]). False when the building has nothing.
        bool HarvestMade(Request q)
        {
            Player p = q.Me;
            Made m = p == null ? null : p.Made.FirstOrDefault(x => x.Building == q.Long(1));
            if (m == null) return false;
            int[] y = CollectMade(q, p, m);
            if (y == null) return true;
            Made next = p.Made.FirstOrDefault(x => x.Building == m.Building);
            q.Reply["info"] = next == null ? Arr(m.Building, y[0], y[1]) : Arr(m.Building, y[0], y[1], y[2], next.Type, next.Count);
            AddAsset(q.Reply, p);
            return true;
        }

        // DecoProductInfo: every ProductTime seconds Item1Count of Item1Index (0 = gold). The table has no decay time:
        // what is made waits a day (a made row with decay 0 loads as dead on the client, LandUpdater.MakeRanchProduct).
        Made NextDeco(Player p, Building b)
        {
            Dictionary<string, string> deco = Recipe("DecoProductInfo", Key(b));
            if (deco == null) return null;
            Made m = new Made { Building = b.Idx, Type = Tables.Int(deco, "Item1Index"), Count = Tables.Int(deco, "Item1Count"), Finish = Now() + Tables.Int(deco, "ProductTime") };
            m.Decay = m.Finish + 86400;
            p.Made.Add(m);
            return m;
        }

        // 3007 ReqAutoMade: [uidx, deco index] -> [index, item, finish, count] of what the deco is making (started if none).
        void AutoMade(Request q)
        {
            Player p = q.Me;
            Building b = p == null ? null : FindBuilding(p, q.Long(1));
            Made m = b == null ? null : p.Made.FirstOrDefault(x => x.Building == b.Idx) ?? NextDeco(p, b);
            if (m == null) { q.Refuse(ErrMiddle); return; }
            q.Reply["info"] = Arr(b.Idx, m.Type, m.Finish, m.Count);
        }

        // 4010 ReqCollectAll: [uidx, [plant farms], [ranches / work spots], [auto decos], building] ([-1] when empty) ->
        // info [building], infos [[idx, kind, item, count, gold, next item, next count]], errors [[idx]] (not ready).
        void CollectAll(Request q)
        {
            Player p = q.Me;
            if (p == null) { q.Refuse(ErrMiddle); return; }
            JsonArray infos = new JsonArray(), errors = new JsonArray();
            for (int kind = 1; kind <= 3; kind++)
            {
                JsonArray idxs = q.Info != null && q.Info.Count > kind ? q.Info[kind] as JsonArray : null;
                if (idxs == null) continue;
                foreach (long idx in idxs.Select(Num).Where(i => i > 0))
                {
                    Request one = new Request { Cmd = 4005, Me = p, Info = Arr(p.Uidx, idx, kind), Reply = new JsonObject { ["errno"] = 0 } };
                    Crop crop = p.Crops.FirstOrDefault(c => c.Building == idx);
                    if (crop != null) Harvest(one);
                    else HarvestMade(one);
                    JsonArray got = one.Reply["info"] as JsonArray;
                    if (Num(one.Reply["errno"]) != 0 || got == null) { errors.Add(Arr(idx)); continue; }
                    infos.Add(Arr(idx, kind, Num(got[1]), Num(got[2]), got.Count > 3 ? Num(got[3]) : 0, got.Count > 4 ? Num(got[4]) : 0, got.Count > 5 ? Num(got[5]) : 0));
                }
            }
            q.Reply["info"] = Arr(q.Long(4));
            q.Reply["infos"] = infos;
            q.Reply["errors"] = errors;
            AddAsset(q.Reply, p);
        }

        // 4012 ReqAllimmediate: [uidx, [farm indexes], [ranch indexes]] ([-1] when empty) -> infos [finished indexes];
        // all are paid together.
        void AllImmediate(Request q)
        {
            Player p = q.Me;
            List<long> idxs = new List<long>();
            for (int i = 1; i <= 2; i++)
            {
                JsonArray a = q.Info != null && q.Info.Count > i ? q.Info[i] as JsonArray : null;
                if (a != null) idxs.AddRange(a.Select(Num).Where(x => x > 0));
            }
            List<Crop> crops = p == null ? new List<Crop>() : p.Crops.Where(c => idxs.Contains(c.Building) && c.Finish > Now()).ToList();
            List<Made> made = p == null ? new List<Made>() : p.Made.Where(m => idxs.Contains(m.Building) && m.Finish > Now()).ToList();
            if (p == null || !Pay(p, 0, crops.Sum(c => Pearls(c.Finish)) + made.Sum(m => Pearls(m.Finish)))) { q.Refuse(ErrUseCash); return; }
            foreach (Crop c in crops) { c.Decay += Now() - c.Finish; c.Finish = Now(); }
            foreach (Made m in made) { m.Decay += Now() - m.Finish; m.Finish = Now(); }
            q.Reply["infos"] = Arr(crops.Select(c => (object)c.Building).Concat(made.Select(m => (object)m.Building)).ToArray());
            AddAsset(q.Reply, p);
        }

        // 4007 ReqHeartBox: [uidx, buy type] -> [uidx, reward kind (1: an item), item category, item, count]; buy type 1
        // pays 100 hearts, 2 one key (item 400) (HeartBoxControllPage). The box gives one of the products (Items.xml
        // Category 3), as the server rolls it.
        void HeartBox(Request q)
        {
            Player p = q.Me;
            int type = (int)q.Long(1);
            if (p == null || (type == 1 ? p.Heart < 100 : !Take(p, new[] { new[] { 400, 1 } }))) { q.Refuse(ErrHeartBox); return; }
            if (type == 1) p.Heart -= 100;
            int[] products = { 301, 302, 303, 305, 306 };
            int item = products[random.Next(products.Length)];
            AddItem(p, item, 1);
            q.Reply["info"] = Arr(p.Uidx, 1, 3, item, 1);
            AddAsset(q.Reply, p);
        }

        // 4009 old drum: [uidx, building index] -> [index, reward item]; the full drum gives the drum rewards row it holds
        // (players.json drumRewards): count of the item, or with item 0 black pearls (LandMgr.SendOpenOldDrum drops what
        // asset_ext gained, else item x2); it waits a day (LoadMgr: finish time) and holds its next row, drawn by rate.
        // 4011 cloud / 4013 candy: [uidx, building index] -> [index, 0] with the asset (the client reads asset[1]). The
        // sign's stamps are used up.
        void OpenBox(Request q)
        {
            Player p = q.Me;
            Building b = p == null ? null : FindBuilding(p, q.Long(1));
            if (b == null) { q.Refuse(ErrMiddle); return; }
            int[] row = q.Cmd == 4009 ? Data.DrumRewards.FirstOrDefault(r => r[0] == b.Reward) ?? Draw(Data.DrumRewards) : null;
            int item = row == null ? 0 : row[1];
            if (row != null)
            {
                if (item > 0) AddItem(p, item, row[2]);
                else p.BlackPearl += row[2];
                b.Finish = Now() + 86400;
                b.Reward = Draw(Data.DrumRewards)[0];
            }
            p.Stamps.RemoveAll(t => t[0] == b.Idx);
            // The cloud's rain (CloudController.ApplyEffect): a growing crop is 30% of its grow time nearer, or 3 s from ripe.
            foreach (Crop c in q.Cmd == 4011 ? p.Crops.Where(c => c.Finish > Now()) : new Crop[0])
            {
                long left = c.Finish - Now(), cut = (long)(Tables.Int(Tables.Row("RecipeData.xml", "PlantUIInfo", c.Type), "ProductTime") * 0.3);
                if (left < cut) cut = left - 3;
                c.Finish -= cut;
                c.Decay -= cut;
            }
            q.Reply["info"] = Arr(b.Idx, item);
            AddAsset(q.Reply, p);
        }

        // Stamp rows of the login's "stamp" and the cloud list's "cloudstamp": [sign, friend, name, photo status].
        JsonArray StampRows(IEnumerable<long[]> stamps)
        {
            return Rows(stamps, t => { Player f = Data.Find(t[1]); return Arr(t[0], t[1], B64(f != null ? f.Nickname : ""), 0); });
        }

        // 3010 ReqEachBuildingInfo: [uidx, index] -> [index, build finish, fidx, crop type, crop finish, crop decay,
        // made type, made finish, made decay, friend name, server time, random product] (LoadMgr.ReloadStructure).
        void EachBuilding(Request q)
        {
            Player p = q.Me;
            Building b = p == null ? null : FindBuilding(p, q.Long(1));
            if (b == null) { q.Refuse(ErrMiddle); return; }
            Crop c = p.Crops.FirstOrDefault(x => x.Building == b.Idx) ?? new Crop();
            Made m = p.Made.FirstOrDefault(x => x.Building == b.Idx) ?? new Made();
            q.Reply["info"] = Arr(b.Idx, b.Finish, b.Fidx, c.Type, c.Finish, c.Decay, m.Type, m.Finish, m.Decay, B64(b.FriendName), Now(), 0);
        }

        // 3011 ReqBoardTextInfo: [uidx, index, base64 text] -> [index]; the sign keeps the text.
        void SignBoard(Request q)
        {
            Building b = q.Me == null ? null : FindBuilding(q.Me, q.Long(1));
            if (b == null) { q.Refuse(ErrMiddle); return; }
            b.Board = Encoding.UTF8.GetString(Convert.FromBase64String(q.Str(2)));
            q.Reply["info"] = Arr(b.Idx);
        }

        // 5005 ReqCombineItem: [uidx, smithy / mill index, recipe (+1000 when paid in pearls)] -> [success steps, fail
        // steps, remain sec, product (0 when failed), count]; ten steps on the winning side. The recipe's ingredients (or
        // its pearls, when paid so) are used up either way; SuccessRate (percent) decides.
        void Combine(Request q)
        {
            Player p = q.Me;
            Building b = p == null ? null : FindBuilding(p, q.Long(1));
            string sheet = Key(b).StartsWith("smith") ? "BlackSmith_Product" : Key(b).StartsWith("mill") ? "LumberMill_Product" : null;
            bool cash = q.Long(2) >= 1000;
            Dictionary<string, string> r = sheet == null ? null : Tables.Row("RecipeData.xml", sheet, (int)q.Long(2) - (cash ? 1000 : 0));
            if (r == null || (cash ? !Pay(p, 0, Tables.Int(r, "cash")) : !Take(p, new[] { 1, 2, 3 }.Select(i => new[] { Tables.Int(r, "ItemID" + i), Tables.Int(r, "Count" + i) }))))
            { q.Refuse(ErrCombine); return; }
            bool won = random.Next(100) < Tables.Int(r, "SuccessRate");
            int item = Tables.Int(r, "ProductID");
            if (won) AddItem(p, item, 1);
            int other = random.Next(10);
            q.Reply["info"] = won ? Arr(10, other, 0, item, 1) : Arr(other, 10, 0, 0, 0);
            AddAsset(q.Reply, p);
        }
    }
}
