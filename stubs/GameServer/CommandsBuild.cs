// Plain stand-in of the game's server: building jobs besides start, finish and move (CommandsLand.cs) - upgrade (3003),
// sell (3004), finish now with pearls (3006), build from an inventory item (3008) and store in the inventory (3012).
// Prices come from StructureInfos.xml (paid with Pay, CommandsShop.cs), the item of a building is the Items.xml row with the same KeyString.
// info[0] of each reply is what StandByMgr.Find matches (the client instance ID for 3008, else the building index).
using System.Collections.Generic;

namespace StandInServer
{
    public partial class Commands
    {
        const int ErrTechUp = 331, ErrSale = 341, ErrBuildUseCash = 361;

        void RegisterBuild()
        {
            Handlers[3003] = BuildUpgrade;
            Handlers[3004] = BuildSell;
            Handlers[3006] = BuildFast;
            Handlers[3008] = BuildFromItem;
            Handlers[3012] = BuildToInventory;
        }

        // The structure a building shows: the town hall (base01) stands for "base0" + the player's tech (LoadMgr.MakeStructure).
        Dictionary<string, string> Shown(Player p, Building b)
        {
            Dictionary<string, string> row = Tables.Structure(b.Type);
            return row != null && row["KeyString"] == "base01" ? Tables.ByKey("StructureInfos.xml", "base0" + p.Tech) : row;
        }

        // 3003 ReqUpgrade: [uidx, index] -> [index]; the town hall goes to its NextLevelKey at that level's price.
        void BuildUpgrade(Request q)
        {
            Player p = q.Me;
            Building b = p == null ? null : FindBuilding(p, q.Long(1));
            Dictionary<string, string> now = b == null ? null : Shown(p, b);
            Dictionary<string, string> next = now == null ? null : Tables.ByKey("StructureInfos.xml", now["NextLevelKey"]);
            if (next == null || !Pay(p, Tables.Int(next, "Price"), Tables.Int(next, "Cash"))) { q.Refuse(ErrTechUp); return; }
            p.Tech = b.Tech = Tables.Int(next, "Tech");
            q.Reply["info"] = Arr(b.Idx);
            AddAsset(q.Reply, p);
        }

        // 3004 ReqSale: [uidx, index] -> [index]; a sellable building goes for its SellCost in gold.
        void BuildSell(Request q)
        {
            Player p = q.Me;
            Building b = p == null ? null : FindBuilding(p, q.Long(1));
            Dictionary<string, string> row = b == null ? null : Shown(p, b);
            if (row == null || row["IsSell"] != "TRUE") { q.Refuse(ErrSale); return; }
            p.Buildings.Remove(b);
            p.Crops.RemoveAll(c => c.Building == b.Idx);
            p.Made.RemoveAll(m => m.Building == b.Idx);
            p.Gold += Tables.Int(row, "SellCost");
            q.Reply["info"] = Arr(b.Idx);
            AddAsset(q.Reply, p);
        }

        // 3006 ReqFastBuild: [uidx, index, flag] -> [index]; the rest of the build time costs one pearl a started hour
        // (TempUtil.GetPerlCount, what the finish-now popup shows).
        void BuildFast(Request q)
        {
            Player p = q.Me;
            Building b = p == null ? null : FindBuilding(p, q.Long(1));
            if (b == null || !Pay(p, 0, Pearls(b.Finish))) { q.Refuse(ErrBuildUseCash); return; }
            b.Finish = 0;
            q.Reply["info"] = Arr(b.Idx);
            AddAsset(q.Reply, p);
        }

        // 3008 ReqItemBuild: [uidx, item, x*10, z*10, instanceID] -> [instanceID, new building index]; one item of the
        // building's kind leaves the inventory and the building stands at once.
        void BuildFromItem(Request q)
        {
            Player p = q.Me;
            long instance = q.Long(4);
            int[] held = p == null ? null : p.Inventory.Find(i => i[0] == q.Long(1) && i[1] > 0);
            Dictionary<string, string> item = Tables.Item((int)q.Long(1));
            Dictionary<string, string> row = item == null ? null : Tables.ByKey("StructureInfos.xml", item["KeyString"]);
            q.Reply["info"] = Arr(instance);
            if (held == null || row == null) { q.Refuse(ErrMiddle); return; }
            if (--held[1] == 0) p.Inventory.Remove(held);
            Building b = new Building { Idx = p.NextBuildingIdx++, Type = Tables.Int(row, "Index"), X = (int)q.Long(2), Z = (int)q.Long(3) };
            p.Buildings.Add(b);
            q.Reply["info"] = Arr(instance, b.Idx);
        }

        // 3012 ReqSaveInven: [uidx, index] -> [index]; the building leaves the island as one item of its kind.
        void BuildToInventory(Request q)
        {
            Player p = q.Me;
            Building b = p == null ? null : FindBuilding(p, q.Long(1));
            Dictionary<string, string> item = b == null ? null : Tables.ByKey("Items.xml", Shown(p, b)["KeyString"]);
            if (item == null) { q.Refuse(ErrMiddle); return; }
            int idx = Tables.Int(item, "Index");
            if (InventoryFull(p, idx, 1)) { q.Refuse(ErrInvenFull); return; }
            p.Buildings.Remove(b);
            p.Crops.RemoveAll(c => c.Building == b.Idx);
            p.Made.RemoveAll(m => m.Building == b.Idx);
            AddItem(p, idx, 1);
            q.Reply["info"] = Arr(b.Idx);
        }
    }
}
