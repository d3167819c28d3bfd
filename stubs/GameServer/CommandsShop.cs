// Plain stand-in of the game's server: the inventory and the shop. Sell (5003), use on the land (5006), an item's count
// (5007/5008), open a box (5009), more places (1021), shop purchases by product id (5011, rows of
// Shop_Pearls/Shop_EventPacks.xml) and their history (5012), the wandering merchant (1500), coupons (4014), invite codes
// (1062), and real money: the Google Play allow-check (1321) and receipt check (1320), the T store id (1310) and payment (1311).
// Prices come from the tables; money changes go back in "asset".
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;

namespace StandInServer
{
    public partial class Commands
    {
        // Protocol.Errno values these handlers answer.
        const int ErrItemUse = 521, ErrItemSale = 531, ErrGoogleDuplicate = 1100, ErrGoogleUnknown = 1101, ErrInvitedOver = 1059, ErrCoupon = 1140;
        const int InvenPlacePrice = 2;              // pearls per place (InventoryPage.BuyCompleteAction)
        const int BoostSeconds = 3600;              // how long a use of 401-404 lasts
        const int InviteItem = 1542;                // invite reward (PopupType_InviteCode checks room for it)

        void RegisterShop()
        {
            Handlers[5003] = ItemSale;
            Handlers[5006] = UseLandItem;
            Handlers[5009] = OpenItemBox;
            // 5007 ReqItemInfo / 5008 ReqItemRefreshInfo: [uidx, item] -> [item, count held] (LandMgr.SendItemCheck and
            // SendItemRefresh put the client's count right from it).
            Handlers[5007] = Handlers[5008] = q => { if (q.Me != null) q.Reply["info"] = Arr((int)q.Long(1), Held(q.Me, (int)q.Long(1))); };
            Handlers[1021] = AddInven;
            Handlers[5011] = Purchase;
            Handlers[5012] = q => { if (q.Me != null) q.Reply["history"] = Rows(q.Me.Purchases, h => Arr(h.Key, h.Value)); };
            Handlers[1500] = Merchant;
            Handlers[1062] = InviteCode;
            Handlers[4014] = Coupon;
            Handlers[1321] = GooglePaymentEnable;
            Handlers[1320] = GooglePayment;
            Handlers[1310] = TStoreTid;
            Handlers[1311] = TStorePayment;
        }

        static int Held(Player p, int item) { return p.Inventory.Where(i => i[0] == item).Sum(i => i[1]); }

        static void TakeItem(Player p, int item, int count)
        {
            int[] slot = p.Inventory.First(i => i[0] == item);
            slot[1] -= count;
            if (slot[1] <= 0) p.Inventory.Remove(slot);
        }

        // 5003 ReqSaleItem: [uidx, item, count]; the Items.xml Sell price per unit, in gold (Sell_Type 1) or hearts.
        void ItemSale(Request q)
        {
            Player p = q.Me;
            int item = (int)q.Long(1), count = (int)q.Long(2);
            Dictionary<string, string> row = Tables.Item(item);
            if (p == null || row == null || count <= 0 || Held(p, item) < count || row["IsSell"].ToUpperInvariant() != "TRUE") { q.Refuse(ErrItemSale); return; }
            TakeItem(p, item, count);
            if (Tables.Int(row, "Sell_Type") == 1) p.Gold += Tables.Int(row, "Sell") * count;
            else p.Heart += Tables.Int(row, "Sell") * count;
            q.Reply["info"] = Arr(item, Held(p, item));
            AddAsset(q.Reply, p);
        }

        // 5006 ReqUseLandItem: [uidx, item] -> [item, count left, end time of the boost]; 401/402 double/quadruple exp,
        // 403/404 gold (ItemProtocol.ProcessUseLandItem).
        void UseLandItem(Request q)
        {
            Player p = q.Me;
            int item = (int)q.Long(1);
            if (p == null || Held(p, item) < 1) { q.Refuse(ErrItemUse); return; }
            TakeItem(p, item, 1);
            long end = Now() + BoostSeconds;
            if (item == 401 || item == 402) p.ExpBoostEnd = end;
            if (item == 403 || item == 404) p.CoinBoostEnd = end;
            q.Reply["info"] = Arr(item, Held(p, item), end);
        }

        // 5009 ReqItemOpentBox: [uidx, box] -> [item found, 0]; a box (Items.xml Use 5) holds one of the products
        // that sell (Category 3), drawn at random.
        void OpenItemBox(Request q)
        {
            Player p = q.Me;
            int box = (int)q.Long(1);
            List<Dictionary<string, string>> products = Tables.List("Items.xml").Where(r => r["Category"] == "3" && Tables.Int(r, "Sell") > 0).ToList();
            if (p == null || Held(p, box) < 1 || Tables.Int(Tables.Item(box), "Use") != 5 || products.Count == 0) { q.Refuse(ErrItemUse); return; }
            int found = Tables.Int(products[random.Next(products.Count)], "Index");
            TakeItem(p, box, 1);
            AddItem(p, found, 1);
            q.Reply["info"] = Arr(found, 0);
        }

        // 1021 ReqAddInven: [uidx, category 1-5]: one more place for 2 pearls (the client takes them off on its side).
        void AddInven(Request q)
        {
            Player p = q.Me;
            int[] slot = p == null ? null : p.Slots.FirstOrDefault(s => s[0] == q.Long(1));
            if (slot == null || !Pay(p, 0, InvenPlacePrice)) { q.Refuse(ErrMiddle); return; }
            slot[2]++;
            q.Reply["info"] = Arr(slot[0], slot[1], slot[2]);
        }

        // The shop row whose store id (googleplayID / tstoreID / appstoreID) is the product id.
        Dictionary<string, string> Product(string id)
        {
            return Tables.List("Shop_Pearls.xml").Concat(Tables.List("Shop_EventPacks.xml"))
                .FirstOrDefault(r => r["googleplayID"] == id || r["tstoreID"] == id || r["appstoreID"] == id);
        }

        // 5011 ReqPurchase_Item: [uidx, product id]. Buytype 2 costs Price pearls, 1 Price gold; Buytype 0 is real money
        // (1320/1311 only). The item of the row comes Info times (once for a Type 1 row, ShopPage.SelectedStoreitem).
        void Purchase(Request q)
        {
            Player p = q.Me;
            Dictionary<string, string> row = Product(q.Str(1));
            int buy = Tables.Int(row, "Buytype"), price = Tables.Int(row, "Price");
            if (p == null || row == null || buy == 0) { q.Refuse(ErrItemSale); return; }
            int item = Tables.Int(row, "ItemIndex"), count = Tables.Int(row, "Type") == 1 ? 1 : Tables.Int(row, "Info");
            if (item > 0 && InventoryFull(p, item, count)) { q.Refuse(ErrInvenFull); return; }
            if (!Pay(p, buy == 1 ? price : 0, buy == 2 ? price : 0)) { q.Refuse(ErrItemSale); return; }
            if (item > 0) AddItem(p, item, count);
            int n;
            p.Purchases[q.Str(1)] = (p.Purchases.TryGetValue(q.Str(1), out n) ? n : 0) + 1;
            AddAsset(q.Reply, p);
        }

        // 1500 ReqMerchantinfo: the merchant buys the sellable products at a price that moves with the hour:
        // [[item, price now, Sell price]] and time.
        void Merchant(Request q)
        {
            q.Reply["time"] = Now();
            q.Reply["info"] = Rows(Tables.List("Items.xml").Where(r => r["Category"] == "3" && Tables.Int(r, "Sell") > 0), r =>
            {
                int sell = Tables.Int(r, "Sell");
                return Arr(Tables.Int(r, "Index"), sell + sell * (int)(Now() / 3600 % 5) / 10, sell);
            });
        }

        // 1062 ReqInviteCode: [uidx, inviter uidx] -> [[[type, item, count]]] (UserProtocol.InviteCodeRewardList); once
        // per player, never the player's own code.
        void InviteCode(Request q)
        {
            Player p = q.Me, from = Data.Find(q.Long(1));
            if (p == null || from == null || from == p || p.InvitedBy != 0) { q.Refuse(ErrInvitedOver); return; }
            p.InvitedBy = from.Uidx;
            AddItem(p, InviteItem, 1);
            q.Reply["info"] = Arr(Arr(Arr(3, InviteItem, 1)));   // type 3: an item (1, 2, 4 are money)
        }

        // 4014 ReqCoupon: [uidx, code] -> [code, type, item, count]; a code of the server's list, once per player.
        // Type 1 is gold, 2 hearts, 4 pearls (PopupTypeCouponItem), any other the item.
        void Coupon(Request q)
        {
            Player p = q.Me;
            int[] c;
            if (p == null || !Data.Coupons.TryGetValue(q.Str(1), out c) || p.UsedCoupons.Contains(q.Str(1))) { q.Refuse(ErrCoupon); return; }
            p.UsedCoupons.Add(q.Str(1));
            if (c[0] == 1) p.Gold += c[2];
            else if (c[0] == 2) p.Heart += c[2];
            else if (c[0] == 4) p.Pearl += c[2];
            else AddItem(p, c[1], c[2]);
            q.Reply["info"] = Arr(q.Str(1), c[0], c[1], c[2]);
            AddAsset(q.Reply, p);
        }

        // 1321 ReqGooglePaymentEnable: "uidx","device","product id","account": allowed for a real-money row.
        void GooglePaymentEnable(Request q)
        {
            Dictionary<string, string> row = Product(q.Str(2));
            if (q.Me == null || row == null || Tables.Int(row, "Buytype") != 0) { q.Refuse(ErrGoogleUnknown); return; }
            q.Me.PaymentAllowed = q.Str(2);
        }

        // 1320 ReqGooglePayment: "uidx","base64 signed data","signature","device". The signed data must name a real-money
        // row's googleplayID that the allow-check let through, with a signature and an order id never seen before (a
        // repeat answers GooglePayment_Duplicate); then the row's Info pearls are added and the new total goes back as
        // the string u_pl_i.
        void GooglePayment(Request q)
        {
            Player p = q.Me;
            JsonObject signedData = null;
            try { signedData = JsonNode.Parse(Encoding.UTF8.GetString(System.Convert.FromBase64String(q.Str(1)))) as JsonObject; } catch (System.FormatException) { } catch (System.Text.Json.JsonException) { }
            string order = signedData == null ? "" : Text(signedData["orderId"]), product = signedData == null ? "" : Text(signedData["productId"]);
            Dictionary<string, string> row = Product(product);
            if (p == null || row == null || row["googleplayID"] != product || Tables.Int(row, "Buytype") != 0 || order == "" || q.Str(2) == "") { q.Refuse(ErrGoogleUnknown); return; }
            if (Data.Players.Any(x => x.Orders.Contains(order))) { q.Refuse(ErrGoogleDuplicate); return; }
            if (p.PaymentAllowed != product) { q.Refuse(ErrGoogleUnknown); return; }
            p.Orders.Add(order);
            p.PaymentAllowed = "";
            p.Pearl += Tables.Int(row, "Info");
            q.Reply["u_pl_i"] = p.Pearl.ToString();
            AddAsset(q.Reply, p);
        }

        // 1310 ReqItemTID: "uidx","product id" -> tid, the T store transaction the payment (1311) must name.
        void TStoreTid(Request q)
        {
            Dictionary<string, string> row = Product(q.Str(1));
            if (q.Me == null || row == null || Tables.Int(row, "Buytype") != 0) { q.Reply["tid"] = ""; return; }
            string tid = "T" + q.Me.Uidx + "-" + (q.Me.Orders.Count + q.Me.Tids.Count + 1);
            q.Me.Tids[tid] = q.Str(1);
            q.Reply["tid"] = tid;
        }

        // 1311 ReqItemPayment: "uidx","tid": an issued, unpaid tid adds its row's pearls once.
        void TStorePayment(Request q)
        {
            Player p = q.Me;
            string product;
            if (p == null || !p.Tids.TryGetValue(q.Str(1), out product)) { q.Refuse(ErrGoogleUnknown); return; }
            p.Tids.Remove(q.Str(1));
            p.Orders.Add(q.Str(1));
            p.Pearl += Tables.Int(Product(product), "Info");
            q.Reply["u_pl_i"] = p.Pearl.ToString();
            AddAsset(q.Reply, p);
        }
    }
}
