using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using VK;
using Xunit;

// The login reply goes through ProtocolMgr.RecieveProcess as NetworkBase hands it over after
// decrypting; UserInfo then holds the player as UserProtocol and FriendProtocol fill it.
public class UserInfoTests
{
	static string B64(string text) { return Convert.ToBase64String(Encoding.UTF8.GetBytes(text)); }

	// The table rows the account and inventory setup look up (TableInfo.Init fills them from the data files).
	static void PrepareTables()
	{
		TableInfo table = Singleton<TableInfo>.instance;
		table.structureInfoTable = new Dictionary<int, TableInfo.StructureInfo>();
		table.structureInfoTable.Add(101, new TableInfo.StructureInfo { keyString = "farm01", buildingType = 3 });
		table.structureInfoTable.Add(201, new TableInfo.StructureInfo { keyString = "house01", buildingType = 1 });
		table.farmTable = new Hashtable();
		table.farmTable.Add(5, new TableInfo.FarmsInfo { idx = 5, level = 5, count = 6, workerLevel = 3 });
		table.userExpDataTable = new Dictionary<int, TableInfo.UserExpDataInfo>();
		table.userExpDataTable.Add(5, new TableInfo.UserExpDataInfo(5, 900, 10));
		table.itemDataTable = new Hashtable[5];
		for (int i = 0; i < table.itemDataTable.Length; i++) table.itemDataTable[i] = new Hashtable();
		table.itemDataTable[(int)InventoryMgr.ItemGroup.Consumable].Add(107, new TableInfo.ItemInfo { type = 107, keyString = "potion", name = "potion", isOverlap = true });
		table.itemDataTable[(int)InventoryMgr.ItemGroup.Consumable].Add(108, new TableInfo.ItemInfo { type = 108, keyString = "resurrection", name = "resurrection", isOverlap = true });
		Singleton<InventoryMgr>.instance.mMaxInven = 100;
	}

	static void Start()
	{
		EngineHost.Reset();
		PrepareTables();
		UserInfo.instance.Initialize();
		Singleton<InventoryMgr>.instance.ItemListClear();
		// Login replies arrive in the Login scene.
		GlobalSceneController.instance.SetCurrentScene(SceneType.Login);
	}

	static string LoginReply()
	{
		return "{\"cmd\":1401,\"errno\":0,\"time\":1700000000,\"nkey\":4321," +
			"\"user\":[1001,\"viking@example.org\",\"" + B64("바이킹") + "\",2,5,120,3000,40,25,\"" + B64("hello island") + "\",3,1,0,1,0,0,2]," +
			"\"user_ext\":{\"pl_ext\":7}," +
			"\"info\":[1,555,77,0]," +
			"\"alba_able\":[3,1,2]," +
			"\"building\":[[9001,101,1,120,-40,0,0,\"\"],[9002,201,2,60,60,1700000500,0,\"\"]]," +
			"\"crop\":[[9001,11,1700000300,1700090000]]," +
			"\"made\":[[9002,21,1700000600,2,1700099999]]," +
			"\"hero\":[[7001,1,12,8,301,302,303]]," +
			"\"slot\":[[1,10,0],[2,10,0],[3,10,0],[4,10,0],[5,10,0]]," +
			"\"inventory\":[[107,3],[108,1]]," +
			"\"worker\":[[1,2],[4,1]]," +
			"\"wish\":[1699990000,107]," +
			"\"gift\":1,\"new_board\":2}";
	}

	static string FollowingRow(long fidx, string name, int both)
	{
		return "[" + fidx + ",\"" + B64(name) + "\",7," + both + ",40,1699999000,\"" + B64("memo of " + name) + "\"," +
			"8001,2,20,15,401,402,403,1,0,\"\",0,5,1,2,0,1699999500]";
	}

	[Fact]
	public void LoginReplyFillsThePlayer()
	{
		Start();

		ProtocolMgr.instance.RecieveProcess(new JSONObject(LoginReply()));

		UserInfo user = Singleton<UserInfo>.instance;
		Assert.Equal(1700000000d, user.timestamp);
		Assert.Equal(4321, user.nkey);

		// account (user, user_ext) and its config from the tables
		Assert.Equal(1001, user.account.uidx);
		Assert.Equal("바이킹", user.account.nickname);
		Assert.Equal("hello island", user.account.memo);
		Assert.Equal(5, user.account.level);
		Assert.Equal(3000, user.account.gold);
		Assert.Equal(40, user.account.cash);
		Assert.Equal(7, user.account.blackcash);
		Assert.Equal(3, user.GetExAlbaCount());
		Assert.Equal(6, user.config.maxFarmCount);
		Assert.Equal(3, user.config.maxWorkerCount);
		Assert.Equal(900, user.config.nextExp);
		Assert.Equal(1, user.certificationCode);
		Assert.Equal(555, user.guid);
		Assert.Equal(3, user.mAlbaCounter.normal);
		Assert.True(user.canBuyItemByCash(47));
		Assert.False(user.canBuyItemByCash(48));

		// buildings with their crops and products
		Assert.Equal(2, user.building.Count);
		Assert.Equal(9001, user.building[0].srvbldgIdx);
		Assert.Equal(101, user.building[0].type);
		Assert.Equal(new Vector3(120, 0, -40), user.building[0].position);
		Assert.Equal(1700000500, user.building[1].finishTime);
		Assert.Equal(11, user.products[9001].type);
		Assert.Equal(2, user.products[9002].count);

		// heroes and workers
		Assert.Single(user.heros);
		Assert.Equal(7001, user.heros[0].hIdx);
		Assert.Equal(303, user.heros[0].weaponType);
		Assert.Equal(3, user.WorkerCount);
		Assert.Equal(2, user.totalWorkerCount);

		// inventory, wish and flags
		Assert.Equal(3, Singleton<InventoryMgr>.instance.GetItemCount(107));
		Assert.Equal(1, Singleton<InventoryMgr>.instance.GetItemCount(108));
		Assert.Equal(107, user.wish.Value);
		Assert.True(user.hasGift);
		Assert.Equal(2, user.newBoardCount);

		// The login clears the friends; the following list that the login asks for fills them.
		Assert.Empty(user.followingList);
		ProtocolMgr.instance.RecieveProcess(new JSONObject("{\"cmd\":" + (int)Protocol.Command.following_list + ",\"errno\":0,\"info\":[" +
			FollowingRow(2002, "Astrid", 2) + "," + FollowingRow(2003, "Bjorn", 1) + "]}"));

		Assert.Equal(2, user.followingList.Count);
		Assert.Equal("Astrid", user.GetFollowingByIdx(2002).name);
		Assert.Equal("memo of Bjorn", user.GetFollowingByIdx(2003).memo);
		Assert.True(user.IsBothFriend(2002));
		Assert.False(user.IsBothFriend(2003));
		Assert.False(user.IsBlockUser(2002));
		Assert.Equal(0, user.GetFollowingByIdx(9999).fIdx);
	}

	[Fact]
	public void BlockedLoginLeavesThePlayerEmpty()
	{
		Start();

		ProtocolMgr.instance.RecieveProcess(new JSONObject("{\"cmd\":1401,\"errno\":" + (int)Protocol.Errno.login_block +
			",\"errday\":[3],\"errend\":[\"2026-12-20 15:30:00\"]}"));

		// The error goes to UserProtocol.Error, which records the suspension; no player is loaded.
		Assert.Equal(3, Singleton<GameInfo>.instance.suspension);
		Assert.Equal("(2026-12-20 PM 15:30:00)", Singleton<GameInfo>.instance.suspensionMent);
		Assert.Equal(0, Singleton<UserInfo>.instance.account.uidx);
		Assert.Empty(Singleton<UserInfo>.instance.building);
		Assert.Empty(Singleton<UserInfo>.instance.heros);
	}

	[Fact]
	public void OneSceneControllerStaysAndTheSceneCopyGoes()
	{
		EngineHost.Reset();
		// Scene 0 reads the controller before any scene carries one: it is made on first use.
		SceneController first = GlobalSceneController.instance;
		Assert.NotNull(first);
		Assert.Same(first, GlobalSceneController.instance);
		EngineHost.Step();

		// A later scene brings its own controller; it is not the instance, so it removes itself.
		SceneController copy = new GameObject("SceneController").AddComponent<SceneController>();
		EngineHost.Step();
		Assert.True(copy == null);
		Assert.Same(first, GlobalSceneController.instance);
	}
}
