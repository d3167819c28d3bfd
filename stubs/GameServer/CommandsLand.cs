// Plain stand-in of the game's server: island jobs on the player's state - build (3001), finish (3002), move (3005),
// plant (4001) and harvest (4005). Prices, times and rewards come from the tables; money changes go back in "asset".
// info[0] of each reply is what StandByMgr.Find matches (the client instance ID for 3001, else the building index).
using System.Collections.Generic;
using System.Linq;

namespace StandInServer
{
    public partial class Commands
    {
        // Protocol.Errno values these handlers answer.
        const int ErrMiddle = 1001, ErrBuildGold = 312, ErrBuildCash = 313, ErrMove = 351, ErrCollectStart = 411, ErrCollect = 451, ErrNonePlant = 1057, ErrInvenFull = 1007;

        void RegisterLand()
        {
            Handlers[3001] = BuildStart;
            Handlers[3002] = BuildEnd;
            Handlers[3005] = BuildMove;
            Handlers[4001] = Plant;
            Handlers[4005] = Harvest;
        }

        // The inventory of an item's category (Items.xml Category = slot row) holds base+ext places. An item whose Overlap
        // is "0" stacks (TableInfo.IsBool) 100 to a place, any other takes one place per unit (InventoryMgr.AddItem).
        int Places(int item, int count)
        {
            Dictionary<string, string> row = Tables.Item(item);
            string overlap;
            return row != null && row.TryGetValue("Overlap", out overlap) && overlap == "0" ? (count + 99) / 100 : count;
        }

        bool InventoryFull(Player p, int item, int count)
        {
            Dictionary<string, string> row = Tables.Item(item);
            int[] slot = row == null ? null : p.Slots.FirstOrDefault(s => s[0] == Tables.Int(row, "Category"));
            if (slot == null) return false;
            int held = p.Inventory.Where(i => i[0] == item).Sum(i => i[1]);
            int used = p.Inventory.Where(i => i[0] != item && Tables.Int(Tables.Item(i[0]), "Category") == slot[0]).Sum(i => Places(i[0], i[1]));
            return used + Places(item, held + count) > slot[1] + slot[2];
        }

        Building FindBuilding(Player p, long idx) { return p.Buildings.FirstOrDefault(b => b.Idx == idx); }

        // 3001 ReqBuildStart: [uidx, type, tech, x*10, z*10, instanceID] -> [instanceID, new building index].
        void BuildStart(Request q)
        {
            Player p = q.Me;
            long instance = q.Long(5);
            Dictionary<string, string> row = Tables.Structure((int)q.Long(1));
            int price = Tables.Int(row, "Price"), cash = Tables.Int(row, "Cash"), time = Tables.Int(row, "BuildTime");
            q.Reply["info"] = Arr(instance);
            if (p == null || row == null) { q.Refuse(ErrMiddle); return; }
            if (p.Gold < price) { q.Refuse(ErrBuildGold); return; }
            if (p.Pearl + p.BlackPearl < cash) { q.Refuse(ErrBuildCash); return; }
            Pay(p, price, cash);
            Building b = new Building { Idx = p.NextBuildingIdx++, Type = (int)q.Long(1), Tech = (int)q.Long(2), X = (int)q.Long(3), Z = (int)q.Long(4), Finish = time > 0 ? Now() + time : 0 };
            p.Buildings.Add(b);
            q.Reply["info"] = Arr(instance, b.Idx);
            AddAsset(q.Reply, p);
        }

        // 3002 ReqBuildEnd: [uidx, index] -> [index] once the build time is over.
        void BuildEnd(Request q)
        {
            Building b = q.Me == null ? null : FindBuilding(q.Me, q.Long(1));
            if (b == null || b.Finish > Now() + 2) { q.Refuse(ErrMiddle); return; }
            b.Finish = 0;
            q.Reply["info"] = Arr(b.Idx);
        }

        // 3005 ReqMove: [uidx, index, x*10, z*10] -> [index].
        void BuildMove(Request q)
        {
            Building b = q.Me == null ? null : FindBuilding(q.Me, q.Long(1));
            if (b == null) { q.Refuse(ErrMove); return; }
            b.X = (int)q.Long(2);
            b.Z = (int)q.Long(3);
            q.Reply["info"] = Arr(b.Idx);
        }

        // 4001 ReqStart: [uidx, farm index, plant index] -> [farm index]; the seed price (PlantUIInfo) is paid here.
        void Plant(Request q)
        {
            Player p = q.Me;
            Building b = p == null ? null : FindBuilding(p, q.Long(1));
            Dictionary<string, string> plant = Tables.Row("RecipeData.xml", "PlantUIInfo", (int)q.Long(2));
            if (b == null || plant == null || p.Crops.Any(c => c.Building == b.Idx) || p.Gold < Tables.Int(plant, "Price")) { q.Refuse(ErrCollectStart); return; }
            p.Gold -= Tables.Int(plant, "Price");
            long finish = Now() + Tables.Int(plant, "ProductTime");
            p.Crops.Add(new Crop { Building = b.Idx, Type = (int)q.Long(2), Finish = finish, Decay = finish + Tables.Int(plant, "DecayTime") });
            q.Reply["info"] = Arr(b.Idx);
            AddAsset(q.Reply, p);
        }

        // 4005 ReqCollect: [uidx, farm index, collect type] -> [farm index, item, count]; a ripe crop goes into the
        // inventory with its gold and exp, a rotten one is cleared for nothing.
        void Harvest(Request q)
        {
            Player p = q.Me;
            Crop crop = p == null ? null : p.Crops.FirstOrDefault(c => c.Building == q.Long(1));
            if (crop == null && HarvestMade(q)) return;   // a ranch, factory, work spot or auto deco (CommandsFarm.cs)
            if (crop == null) { q.Reply["info"] = Arr(q.Long(1)); q.Refuse(ErrNonePlant); return; }
            if (crop.Finish > Now()) { q.Refuse(ErrCollect); return; }
            Dictionary<string, string> plant = Tables.Row("RecipeData.xml", "PlantUIInfo", crop.Type);
            p.Crops.Remove(crop);
            int item = Tables.Int(plant, "Product"), count = crop.Decay > 0 && Now() > crop.Decay ? 0 : 1;
            if (count > 0 && InventoryFull(p, item, count)) { p.Crops.Add(crop); q.Refuse(ErrInvenFull); return; }
            if (count > 0)
            {
                AddItem(p, item, count);
                p.Gold += Tables.Int(plant, "TakeGold");
                p.Exp += Tables.Int(plant, "Exp");
            }
            q.Reply["info"] = Arr(crop.Building, item, count);
            AddAsset(q.Reply, p);
        }
    }
}
