// Jobs of the inventory and the shop: sell, use on the land, open a box, more places, shop purchases with
// pearls, real-money purchases (Google Play and T store; the store stand-ins pay only when a test lets them), the
// merchant, coupons and invite codes, the Japanese shop pages. Each runs from the in-process start (server and player
// to the Main scene), taps the page's controls, runs frames until the reply is handled, and checks the client's state
// and the server's.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using StandInPlayer;
using UnityEngine;
using Xunit;

public class ShopStart : IDisposable
{
	public ShopStart()
	{
		PlayerHost.Start(new PlayerOptions { WithServer = true, GameServer = "http://127.0.0.1:0", Fresh = true, DataRoot = Path.Combine(Path.GetTempPath(), "shop-jobs-" + Guid.NewGuid().ToString("N")) });
		Assert.True(PlayerHost.RunUntil(PlayerHost.MainBuilt, 3000), "the start reaches the island");
	}

	public void Dispose() { StandInSettings.BillingPays = false; PlayerHost.Stop(); }
}

public class ShopJobTests : IClassFixture<ShopStart>
{
	// Each job starts on the island with no message or page of an earlier one left open.
	public ShopJobTests()
	{
		ClosePopups();
		foreach (Type t in new[] { typeof(ShopPage), typeof(InventoryPage), typeof(ShopWarning_JP), typeof(ShopQuestion_JP) })
			foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(t)) UnityEngine.Object.Destroy(((Component)o).gameObject);
		Frames(2);
	}

	static StandInServer.Player Me { get { return PlayerHost.Server.Data.Find(Singleton<UserInfo>.instance.account.uidx); } }
	static UserInfo.UserAccountInfo Account { get { return Singleton<UserInfo>.instance.account; } }
	static int Held(StandInServer.Player p, int item) { return p.Inventory.Where(i => i[0] == item).Sum(i => i[1]); }
	static int Count(int item) { return Singleton<InventoryMgr>.instance.GetItemCount(item); }
	static T Find<T>() where T : UnityEngine.Object { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }
	static void Frames(int n) { for (int i = 0; i < n; i++) PlayerHost.Step(); }
	static bool Until(Func<bool> cond) { return PlayerHost.RunUntil(cond, 300); }

	// A slot of the inventory reads its state as it was before the tap (InventoryPage.EquipBoxClickEvent), so the
	// slot's registered input handler gets the tap.
	internal static void Press(AutoSpriteControlBase control)
	{
		EZInputDelegate handler = (EZInputDelegate)typeof(AutoSpriteControlBase).GetField("inputDelegate", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);
		POINTER_INFO ptr = new POINTER_INFO();
		ptr.evt = POINTER_INFO.INPUT_EVENT.TAP;
		ptr.targetObj = control;
		handler(ref ptr);
	}

	// Opens the inventory on a category tab and returns the page and the slot holding the item.
	internal static InventoryPage OpenInventory(int category, int item, out UIStateToggleBtn slot)
	{
		Assert.True(PlayerHost.MainBuilt());
		ManagerBase<UIFullController>.instance.CreateInvenPage();
		Frames(2);
		InventoryPage page = Find<InventoryPage>();
		page.mStateBtn[category].Tap();
		Page(page, 1);
		slot = page.mBoxParent.GetComponentsInChildren<UIStateToggleBtn>().FirstOrDefault(b => b.data is ItemBase && ((ItemBase)b.data).type == item);
		return page;
	}

	static void Page(InventoryPage page, int n)
	{
		page.mBoxParent.GetComponentsInChildren<UIRadioBtn>().First(b => b.name == n.ToString()).Tap();
	}

	static PopupTypeWarning Popup()
	{
		Frames(2);
		return Find<PopupTypeWarning>();
	}

	// Reads the messages left open: each one's OK, then the next one queued behind it.
	static void ClosePopups()
	{
		for (int i = 0; i < 5 && GUIControlMgr.instance.mPopUpObj != null; i++)
		{
			Frames(2);
			if (GUIControlMgr.instance.mPopUpObj == null) break;
			PopupTypeWarning w = GUIControlMgr.instance.mPopUpObj.GetComponent<PopupTypeWarning>();
			if (w != null) w.button1.Tap();
			else UnityEngine.Object.Destroy(GUIControlMgr.instance.mPopUpObj);
		}
		Frames(2);
	}

	[Fact]
	public void SellFromInventory()
	{
		int gold = Account.gold, client = Count(301), server = Held(Me, 301);
		UIStateToggleBtn slot;
		InventoryPage page = OpenInventory((int)InventoryMgr.ItemGroup.Product, 301, out slot);
		Press(slot);
		page.mSellBtn.Tap();
		Frames(2);
		PopupTypeSellSlider popup = Find<PopupTypeSellSlider>();
		popup.mPlusButton.Tap();
		Assert.Equal("2", popup.mSellCount.Text);
		popup.mSellBtn.Tap();
		Assert.True(Until(() => Count(301) == client - 2));
		Assert.Equal(server - 2, Held(Me, 301));
		Assert.Equal(gold + 16, Account.gold);      // wheat sells for 8
		Assert.Equal(Account.gold, Me.Gold);
		UnityEngine.Object.Destroy(page.gameObject);
		Frames(2);
	}

	[Fact]
	public void SellingMoreThanHeldIsRefused()
	{
		int gold = Account.gold, held = Held(Me, 302);
		UIStateToggleBtn slot;
		InventoryPage page = OpenInventory((int)InventoryMgr.ItemGroup.Product, 302, out slot);
		Press(slot);
		page.mSellBtn.Tap();
		Frames(2);
		PopupTypeSellSlider popup = Find<PopupTypeSellSlider>();
		for (int i = 0; i < held + 3; i++) popup.mPlusButton.Tap();
		Assert.Equal(held.ToString(), popup.mSellCount.Text);   // the slider stops at what is held
		popup.mSellBtn.Tap();
		Assert.True(Until(() => Count(302) == 0));
		Assert.Equal(0, Held(Me, 302));
		Assert.Equal(gold + 20 * held, Me.Gold);
		UnityEngine.Object.Destroy(page.gameObject);
		Frames(2);
	}

	[Fact]
	public void UseItemOnTheLand()
	{
		int client = Count(401), server = Held(Me, 401);
		UIStateToggleBtn slot;
		InventoryPage page = OpenInventory((int)InventoryMgr.ItemGroup.Consumable, 401, out slot);
		Press(slot);
		Assert.True(page.mUseBtn.controlIsEnabled);
		page.mUseBtn.Tap();                         // the page closes and the exp boost is asked for
		Assert.True(Until(() => Account.expMultiple == 2));
		Popup().button1.Tap();                      // the item goes once its message is read
		Assert.Equal(client - 1, Count(401));
		Assert.Equal(server - 1, Held(Me, 401));
		Assert.Equal(Account.expMltipleTime, Me.ExpBoostEnd);
		Assert.True(Me.ExpBoostEnd > StandInServer.Commands.Now());
	}

	// A statue of the inventory that the server no longer holds (the client still shows two): its Use builds it, the placed statue
	// is refused (3008) and goes, and once its stand-by gives up the item's count is asked for again (5008): the client
	// holds none, as the server.
	[Fact]
	public void PlacingAnItemTheServerNoLongerHoldsIsRefused()
	{
		Singleton<InventoryMgr>.instance.AddItem(208, 2);
		UIStateToggleBtn slot;
		InventoryPage page = OpenInventory((int)InventoryMgr.ItemGroup.Deco, 208, out slot);
		Press(slot);
		page.mUseBtn.Tap();                         // the page closes and the statue is placed on a free cell
		LandMgr.instance.makingObj.transform.position = new Vector3(-9, 0.04f, -9);
		Frames(2);
		UIButton ok = LandMgr.instance.bcPage.transform.FindChild("OkButton").GetComponent<UIButton>();
		typeof(PickController).GetProperty("firstUI").GetSetMethod(true).Invoke(ManagerBase<PickController>.instance, new object[] { ok.gameObject });   // the finger on it
		ok.Tap();
		Assert.True(PlayerHost.RunUntil(() => Count(208) == 0, 1500));
		Assert.DoesNotContain(Me.Inventory, i => i[0] == 208);
	}

	[Fact]
	public void OpenABox()
	{
		int before = Enumerable.Range(301, 6).Sum(i => Count(i));
		UIStateToggleBtn slot;
		InventoryPage page = OpenInventory((int)InventoryMgr.ItemGroup.Present, 502, out slot);
		Press(slot);
		page.mUseBtn.Tap();
		Assert.True(Until(() => Count(502) == 0));
		Assert.Equal(before + 1, Enumerable.Range(301, 6).Sum(i => Count(i)));
		Assert.Equal(0, Held(Me, 502));
		Assert.Equal(Enumerable.Range(301, 6).Sum(i => Count(i)), Enumerable.Range(301, 6).Sum(i => Held(Me, i)));
		UnityEngine.Object.Destroy(page.gameObject);
		Frames(2);
	}

	[Fact]
	public void ExpandTheInventory()
	{
		int category = (int)InventoryMgr.ItemGroup.Product, places = Singleton<InventoryMgr>.instance.inventoryCount[category];
		int pearls = Account.cash + Account.blackcash;
		UIStateToggleBtn slot;
		InventoryPage page = OpenInventory(category, 0, out slot);
		Page(page, places / 6 + 1);                 // the page with the first locked place
		Press(page.mBoxParent.GetComponentsInChildren<UIStateToggleBtn>().First(b => b.name == (places % 6).ToString()));
		Popup().button1.Tap();                      // "more places?" yes
		Assert.True(Until(() => Singleton<InventoryMgr>.instance.inventoryCount[category] == places + 1));
		Assert.Equal(pearls - 2, Account.cash + Account.blackcash);
		Assert.Equal(places + 1, Me.Slots.First(x => x[0] == category + 1).Sum() - (category + 1));
		Assert.Equal(pearls - 2, Me.Pearl + Me.BlackPearl);
		Page(page, 1);
		UnityEngine.Object.Destroy(page.gameObject);
		Frames(2);
	}

	// Opens the coin shop (CoinInfomation's store button) and waits for its list; returns the list item's button of a product.
	static ShopPage OpenCoinShop()
	{
		ManagerBase<UIFullController>.instance.CreateBuildPage(ShopPage.BtnsState.coinshop);
		ShopPage page = Find<ShopPage>();
		Assert.True(Until(() => Product(page, "shop_iron") != null));
		return page;
	}

	static BTButton Product(ShopPage page, string id)
	{
		return page.mScrolllist.items.Select(i => i.transform.FindChild("Base").GetComponent<BTButton>())
			.FirstOrDefault(b => b.Data is TableInfo.StoreInfo && ((TableInfo.StoreInfo)b.Data).productID == id);
	}

	// A tap on a product; in Japan the purchase question page (ShopQuestion_JP) comes first and its OK goes on.
	static void Choose(ShopPage page, string id)
	{
		Product(page, id).Tap();
		Frames(2);
		ShopQuestion_JP question = Find<ShopQuestion_JP>();
		if (question != null) question.transform.Find("Base/OKBtn").GetComponent<BTButton>().Tap();
	}

	static void CloseShop(ShopPage page)
	{
		ClosePopups();
		UnityEngine.Object.Destroy(page.gameObject);
		Frames(2);
	}

	[Fact]
	public void BuyWithPearls()
	{
		int pearls = Account.cash + Account.blackcash, client = Count(401), server = Held(Me, 401);
		ShopPage page = OpenCoinShop();
		Choose(page, "shop_speedup01");
		Popup().button1.Tap();                      // "buy it?" yes
		Assert.True(Until(() => Count(401) == client + 3));
		Assert.Equal(pearls - 5, Account.cash + Account.blackcash);
		Assert.Equal(server + 3, Held(Me, 401));
		Assert.Equal(pearls - 5, Me.Pearl + Me.BlackPearl);
		Assert.Equal(1, Me.Purchases["shop_speedup01"]);
		CloseShop(page);
	}

	// The speed-up looked at in the inventory, then a speed-up purchase the server refuses (its pearls were spent
	// elsewhere): once the purchase's stand-by gives up, the item's count is asked for again (5008) and the client
	// still holds the speed-ups the server holds.
	[Fact]
	public void RefusedPurchaseKeepsTheItemsHeld()
	{
		int pearls = Me.Pearl, black = Me.BlackPearl, refreshed = 0;
		UIStateToggleBtn slot;
		InventoryPage inven = OpenInventory((int)InventoryMgr.ItemGroup.Consumable, 401, out slot);
		Press(slot);
		UnityEngine.Object.Destroy(inven.gameObject);
		Frames(2);
		Me.Pearl = Me.BlackPearl = 0;
		PlayerHost.Server.Log = l => { if (l.Contains("\"cmd\":5008")) refreshed++; };
		try
		{
			ShopPage page = OpenCoinShop();
			Choose(page, "shop_speedup01");
			Popup().button1.Tap();                  // "buy it?" yes: refused
			Assert.True(PlayerHost.RunUntil(() => refreshed > 0, 1500));
			Frames(5);
			Assert.True(Held(Me, 401) > 0);
			Assert.Equal(Held(Me, 401), Count(401));
			CloseShop(page);
		}
		finally { Me.Pearl = pearls; Me.BlackPearl = black; PlayerHost.Server.Log = delegate { }; }
	}

	[Fact]
	public void BuyingWithoutEnoughPearlsIsRefused()
	{
		int pearls = Me.Pearl + Me.BlackPearl;
		ShopPage page = OpenCoinShop();
		Choose(page, "shop_statue");         // 500 pearls
		Frames(2);
		Assert.NotNull(Find<Popup_LackOfMoney>());
		Assert.Null(Find<PopupTypeWarning>());
		Frames(20);
		Assert.Equal(0, Count(208));
		Assert.Equal(0, Held(Me, 208));
		Assert.Equal(pearls, Me.Pearl + Me.BlackPearl);
		UnityEngine.Object.Destroy(Find<Popup_LackOfMoney>().gameObject);
		CloseShop(page);
	}

	[Fact]
	public void InAppPurchaseUnpaidIsRefused()
	{
		int cash = Account.cash, pearls = Me.Pearl, orders = Me.Orders.Count;
		ShopPage page = OpenCoinShop();
		Choose(page, "local_pearl_1");       // 10 pearls for real money
		Assert.True(Until(() => Find<PopupTypeWarning>() != null));   // the purchase-failed message
		Assert.StartsWith("10 pearls", Find<PopupTypeWarning>().titleName.Text);
		Assert.Equal("local_pearl_1", Me.PaymentAllowed);   // the server let the purchase start; the store did not pay
		Frames(20);
		Assert.Equal(cash, Account.cash);
		Assert.Equal(pearls, Me.Pearl);
		Assert.Equal(orders, Me.Orders.Count);
		CloseShop(page);
	}

	[Fact]
	public void InAppPurchasePaid()
	{
		int cash = Account.cash, orders = Me.Orders.Count;
		ShopPage page = OpenCoinShop();
		StandInSettings.BillingPays = true;
		try
		{
			Choose(page, "local_pearl_1");
			Assert.True(Until(() => Account.cash == cash + 10));
		}
		finally { StandInSettings.BillingPays = false; }
		Assert.Equal(cash + 10, Me.Pearl);
		Assert.Equal(orders + 1, Me.Orders.Count);
		Assert.Equal("", Me.PaymentAllowed);
		Assert.True(Until(() => Find<PopupTypeWarning>() != null));   // the success message after the asset refresh
		CloseShop(page);
	}

	[Fact]
	public void AskTheWanderingMerchant()
	{
		NavigationMenuBar bar = Find<NavigationMenuBar>();
		bar.merchant.Tap();
		Assert.NotNull(ProtocolMgr.instance.userProtocol.ProcessMerchantinfo);   // waiting for the merchant's list
		Assert.True(Until(() => ProtocolMgr.instance.userProtocol.ProcessMerchantinfo == null));
	}

	// Typed into a code popup (the settings page's coupon or invite button opens it), then its OK.
	static void EnterCode(UITextField field, BTButton ok, string code)
	{
		Frames(2);
		field.Type(code);
		Assert.True(ok.controlIsEnabled);
		ok.Tap();
	}

	[Fact]
	public void UseACoupon()
	{
		int client = Count(401), server = Held(Me, 401);
		GUIPopupController.instance.CreateCoupon();
		PopupTypeCoupon popup = Find<PopupTypeCoupon>();
		EnterCode(popup.mField, popup.mOkayButton, "WELCOME000000001");
		Assert.True(Until(() => Find<PopupTypeCouponItem>() != null));
		Assert.Equal(client + 2, Count(401));
		Assert.Equal(server + 2, Held(Me, 401));
		Assert.Contains("WELCOME000000001", Me.UsedCoupons);
		Find<PopupTypeCouponItem>().mOkBtn.Tap();
		Frames(2);
	}

	// A coupon that pays pearls: the server adds them, the reward popup shows them as the pearl item
	// (InventoryMgr.ItemGold.pearl) and its OK closes it.
	[Fact]
	public void UseAPearlCoupon()
	{
		int pearls = Me.Pearl;
		GUIPopupController.instance.CreateCoupon();
		PopupTypeCoupon popup = Find<PopupTypeCoupon>();
		EnterCode(popup.mField, popup.mOkayButton, "PEARLS0000000010");
		Assert.True(Until(() => Find<PopupTypeCouponItem>() != null));
		Assert.Equal(pearls + 10, Me.Pearl);
		Assert.Contains(Singleton<TableInfo>.instance.GetItemName(30001), Find<PopupTypeCouponItem>().mExplain.Text);
		Find<PopupTypeCouponItem>().mOkBtn.Tap();
		Frames(2);
		Assert.Null(Find<PopupTypeCouponItem>());
	}

	static void Shows(int etc, Transform page, string path)
	{
		Assert.NotEmpty(global::Account.Etc(etc));
		Assert.Equal(global::Account.Etc(etc), page.Find(path).GetComponent<SpriteText>().Text);
	}

	// In Japan the coin shop opens its purchase warning; a product asks first for the age, its cancel then for the
	// parents' consent; the list's last entry opens the commercial-law page.
	[Fact]
	public void JapaneseShopPagesShowTheirTexts()
	{
		ShopPage page = OpenCoinShop();
		Frames(2);
		Transform warning = Find<ShopWarning_JP>().transform;
		Shows(50343, warning, "Background_memo/Title");
		Shows(40001, warning, "mTextField/mEmptyText");
		Shows(50954, warning, "dontShowme_text");
		warning.Find("Background_memo/Button").GetComponent<BTButton>().Tap();

		Product(page, "local_pearl_1").Tap();
		Frames(2);
		Transform question = Find<ShopQuestion_JP>().transform;
		Shows(50969, question, "Base/Title");
		Shows(40003, question, "Base/explanation");
		question.Find("Base/CancelBtn").GetComponent<BTButton>().Tap();
		Shows(50970, question, "Base/Title");
		Shows(40004, question, "Base/explanation");
		question.Find("Base/CancelBtn").GetComponent<BTButton>().Tap();
		Frames(2);
		Assert.Null(Find<ShopQuestion_JP>());

		page.mScrolllist.GetItem(page.mScrolllist.Count - 1).transform.Find("Base").GetComponent<BTButton>().Tap();
		Frames(2);
		CommecialLaw law = Find<CommecialLaw>();
		Assert.Equal(global::Account.Etc(50933), law.mTitle.Text);
		Assert.StartsWith("販売事業者", law.mExplanation.transform.Find("Description").GetComponent<SpriteText>().Text);
		law.exitButton.Tap();
		CloseShop(page);
	}

	[Fact]
	public void EnterAnInviteCode()
	{
		GUIPopupController.instance.CreateInvite();
		PopupType_InviteCode popup = Find<PopupType_InviteCode>();
		EnterCode(popup.mField, popup.mOkayButton, "10002");
		Assert.True(Until(() => Find<PopupTypeInviteItem>() != null));
		Assert.Equal(1, Count(1542));
		Assert.Equal(1, Held(Me, 1542));
		Assert.Equal(10002, Me.InvitedBy);
		Find<PopupTypeInviteItem>().mOkBtn.Tap();
		Frames(2);
	}

	// The same purchase in the game's T store build (the build's purchase setting): the server hands out a transaction
	// id (1310), the store bridge pays it only when the test lets it, and the server pays the id out once (1311).
	[Fact]
	public void TStorePurchase()
	{
		int cash = Account.cash, orders = Me.Orders.Count;
		ShopPage page = OpenCoinShop();
		GlobalSceneController.instance.purchaseType = PurchaseType.TStore;
		try
		{
			Choose(page, "local_pearl_1");
			Popup().button1.Tap();                  // "10 pearls for 1000?" yes; the store does not pay
			Assert.True(Until(() => Me.Tids.Count == 1));
			Frames(20);
			Assert.Equal(cash, Account.cash);
			Assert.Equal(cash, Me.Pearl);
			ClosePopups();
			StandInSettings.BillingPays = true;
			Choose(page, "local_pearl_1");
			Popup().button1.Tap();
			Assert.True(Until(() => Account.cash == cash + 10));
		}
		finally
		{
			StandInSettings.BillingPays = false;
			GlobalSceneController.instance.purchaseType = PurchaseType.GooglePlay;
		}
		Assert.Equal(cash + 10, Me.Pearl);
		Assert.Equal(orders + 1, Me.Orders.Count);
		CloseShop(page);
	}
}
