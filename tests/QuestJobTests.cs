// Jobs of quests, their tutorials and attendance. Each runs from the in-process start (server and player to the Main
// scene, where the quest list arrives and the first quest starts), drives the taps the quest pages and the
// attendance page offer, runs frames until the replies are handled, and checks the client's state and the server's.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StandInPlayer;
using UnityEngine;
using Xunit;

public class QuestStart : IDisposable
{
	// The attendance lists (1066) the server answered: request and reply, as its log has them.
	public List<string> Attendance = new List<string>();

	public QuestStart() : this(false) { }

	// poor: the player has no pearls (set on the server before the login).
	protected QuestStart(bool poor)
	{
		PlayerHost.Start(new PlayerOptions { WithServer = true, GameServer = "http://127.0.0.1:0", Fresh = true, DataRoot = Path.Combine(Path.GetTempPath(), "quest-jobs-" + Guid.NewGuid().ToString("N")) });
		if (poor)
			foreach (StandInServer.Player p in PlayerHost.Server.Data.Players) { p.Pearl = 0; p.BlackPearl = 0; }
		PlayerHost.Server.Log = l => { if (l.Contains("\"cmd\":1066")) lock (Attendance) Attendance.Add(l); };
		Assert.True(PlayerHost.RunUntil(() => PlayerHost.MainBuilt() && EventSystem.instance.IsDoingQuest(1), 3000), "the start reaches the island and quest 1 starts");
	}

	public void Dispose() { PlayerHost.Stop(); }
}

public class PoorQuestStart : QuestStart
{
	public PoorQuestStart() : base(true) { }
}

static class QuestPages
{
	public static StandInServer.Player Me { get { return PlayerHost.Server.Data.Find(Singleton<UserInfo>.instance.account.uidx); } }

	public static void Frames(int n) { for (int i = 0; i < n; i++) PlayerHost.Step(); }

	public static T Find<T>() where T : UnityEngine.Object { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }

	// The day's attendance page opens on entering the island (and hides the HUD): its OK closes it.
	public static void CloseAttendance()
	{
		Assert.True(PlayerHost.RunUntil(() => Find<CheckAttendance>() != null && Find<CheckAttendance>().info != null, 300));
		Find<CheckAttendance>().okButton.Tap();
		Assert.True(PlayerHost.RunUntil(() => Find<CheckAttendance>() == null, 100));
	}

	// The HUD menu's island button: the island is built again (and the quest list read again).
	public static void BackToIsland()
	{
		MainHud.instance.navi.MenuBtn.Tap();
		MainHud.instance.navi.land.Tap();
		PlayerHost.RunUntil(() => !PlayerHost.MainBuilt(), 100);
		Assert.True(PlayerHost.RunUntil(() => PlayerHost.MainBuilt() && EventSystem.instance.mQuestAlarm != null, 600));
		Frames(30);   // a second: the alarm's Start and the steps after entering the island (0.7 s)
	}

	// The quest alarm of the HUD -> the quest list -> the quest's row -> its info popup.
	public static PopupTypeQuestInfo OpenQuestInfo(uint refId)
	{
		EventSystem.instance.mQuestAlarm.questButton.Tap();
		Frames(2);
		PopupTypeQuestList list = Find<PopupTypeQuestList>();
		string title = Singleton<TableInfo>.instance.QuestList[refId].Title;
		QuestListItem row = list.mScrollList.items.Cast<QuestListItem>().Last(i => i.GetTextElement("Summary").Text == title);
		((BTButton)row.GetElement("Background")).Tap();
		Frames(2);
		return Find<PopupTypeQuestInfo>();
	}
}

public class QuestJobTests : IClassFixture<QuestStart>
{
	// Quest 1 (plant a crop, MakeBegin counted by the server on 4001) started by itself after the island was built,
	// with its planting tutorial (IndiName MakeWheat: Tutorials6, which marks a field and watches the items the planting brings);
	// planting counts it on both sides, and the info popup's reward button completes it (8002) with the table's reward.
	[Fact]
	public void FirstQuestCountsPlantingCompletesAndPays()
	{
		StandInServer.Player me = QuestPages.Me;
		long[] row = me.Quests.Doing.Single(d => d[0] == 1);
		Assert.Equal(0, row[1]);
		Assert.False(EventSystem.instance.CompleteQuest(1));
		EventWatcher tutorial = EventSystem.instance.curWatcher;
		Assert.True(tutorial is Tutorials6 && tutorial.RefID == 1 && tutorial.state == 0 && tutorial.IsWatching(GameEventID.AddItem));
		Assert.Contains(GUIControlMgr.instance.mUIAttachList, m => m is UITargetChaser && m.mAttachMono == TutorialBase.GetStructureOne(400));   // its mark on a field

		QuestPages.CloseAttendance();
		StructureController farm = LandMgr.instance.structureList.First(s => s.farmInfo != null && !me.Crops.Any(c => c.Building == s.mBldgIdx));
		LandMgr.instance.SendCollectStart(farm, 1);   // the handler the crops page reaches for wheat (crop 1)
		Assert.True(PlayerHost.RunUntil(() => EventSystem.instance.CompleteQuest(1), 300));
		Assert.Equal(1, row[1]);
		Assert.Contains(me.Crops, c => c.Building == farm.mBldgIdx);

		// The quest alarm shows once the quest list is read again: back on the island, 8000 brings the server's count.
		QuestPages.BackToIsland();
		Assert.NotNull(EventSystem.instance.mQuestAlarm);
		Assert.True(EventSystem.instance.CompleteQuest(1));

		PopupTypeQuestInfo info = QuestPages.OpenQuestInfo(1);
		Assert.Equal("50", info.mGoldText.Text);
		Assert.Equal("10", info.mExpText.Text);
		Assert.Equal("1", info.Condition1.Count1.Text);
		Assert.True(info.mRewardText.gameObject.activeSelf);

		UserInfo.UserAccountInfo account = Singleton<UserInfo>.instance.account;
		int gold = account.gold, exp = account.exp, serverGold = me.Gold;
		info.mFuncButton.Tap();
		Assert.True(PlayerHost.RunUntil(() => EventSystem.instance.IsCompleteQuest(1), 300));
		Assert.False(EventSystem.instance.IsDoingQuest(1));
		Assert.Contains(1L, me.Quests.Done);
		Assert.DoesNotContain(me.Quests.Doing, d => d[0] == 1);
		Assert.Equal(serverGold + 50, me.Gold);
		Assert.Equal(gold + 50, account.gold);
		Assert.Equal(exp + 10, account.exp);
		Assert.Equal(me.Exp, account.exp);
	}
}

public class BattleTutorialJobTests : IClassFixture<QuestStart>
{
	// A player who never fought: the HUD's battle button asks whether to learn fighting first, and its OK loads the
	// first-battle quest (Quest.xml 3) with its tutorial (Tutorials3), which takes the player to the combat lobby and
	// shows its first help page there; closing it puts the tutorial's mark on the boss to pick.
	[Fact]
	public void FirstBattleStartsItsTutorial()
	{
		QuestPages.CloseAttendance();
		Battle.TapHudBattle();
		QuestPages.Frames(2);
		QuestPages.Find<PopupTypeWarning>().button1.Tap();
		EventWatcher tutorial = EventSystem.instance.curWatcher;
		Assert.True(tutorial is Tutorials3 && tutorial.relatedQuest.questId == 3 && tutorial.state == 0);
		PopupTypeQuestBattleStory story = null;
		Assert.True(Battle.Until(() => Battle.Scene == SceneType.CombatLobby && (story = Battle.Find<PopupTypeQuestBattleStory>()) != null));
		Assert.Equal("Pick the boss to fight.", story.descText.Text);
		story.NextButton.Tap();
		story.NextButton.Tap();   // its last page: the tutorial marks the first boss
		Assert.True(Battle.Until(() => GUIControlMgr.instance.mUIEffectList.Any(m => m.transform.parent == Battle.Find<MonsterSelectPanel>().monsterBtns[0].transform)));
	}
}

public class AttendanceJobTests : IClassFixture<QuestStart>
{
	readonly QuestStart start;

	public AttendanceJobTests(QuestStart s) { start = s; }

	// The login said today's attendance is open: on entering the island the server's 1066 gave today's reward
	// (into both inventories) and the attendance page opened with that reply: the day count and the reward; its OK
	// (1067) closes it, and the attendance is not offered (nor 1066 sent) again that day.
	[Fact]
	public void AttendanceRewardOfTheDayIsShownOnce()
	{
		StandInServer.Player me = QuestPages.Me;
		Assert.True(PlayerHost.RunUntil(() => QuestPages.Find<CheckAttendance>() != null && QuestPages.Find<CheckAttendance>().info != null, 300));
		CheckAttendance page = QuestPages.Find<CheckAttendance>();
		Assert.Equal(1, me.AttendDays);
		Assert.Equal("1", page.dayCountText.Text);
		string reply = Assert.Single(start.Attendance);
		System.Text.Json.Nodes.JsonNode reward = System.Text.Json.Nodes.JsonNode.Parse(reply.Substring(reply.IndexOf("=> ") + 3))["reward"][0];
		Assert.StartsWith(Singleton<TableInfo>.instance.GetItemName((int)reward[0]) + " ", page.rewardText.Text);
		// The page names whichever item the day gives: every reward of the server's table has its name.
		Assert.All(PlayerHost.Server.Data.Attendance, day => Assert.NotEmpty(Singleton<TableInfo>.instance.GetItemName(day[1])));
		Assert.EndsWith(reward[1].ToString(), page.rewardText.Text);
		int item = PlayerHost.Server.Data.Attendance[0][1];   // day 1's row: one speed-up
		int held = me.Inventory.Where(i => i[0] == item).Sum(i => i[1]);
		Assert.Equal(3, held);   // the seed's 2 and today's 1
		Assert.Equal(held, Singleton<InventoryMgr>.instance.GetItemCount(item));
		Assert.Equal(0, Singleton<UserInfo>.instance.account.checkAttendance);

		page.okButton.Tap();
		Assert.True(PlayerHost.RunUntil(() => QuestPages.Find<CheckAttendance>() == null, 100));

		QuestPages.BackToIsland();
		QuestPages.Frames(60);
		Assert.Null(QuestPages.Find<CheckAttendance>());
		Assert.Equal(1, me.AttendDays);
		Assert.Equal(0, StandInServer.Commands.AttendanceOpen(me));
		Assert.Equal(held, Singleton<InventoryMgr>.instance.GetItemCount(item));
		Assert.Single(start.Attendance);
	}
}

public class AttendanceDaysJobTests
{
	// Two days' attendance: two starts on one server, the second a day later for its attendance. Each day's first 1066
	// gives that day's row of the server's attendance table, into the server's inventory and the client's.
	[Fact]
	public void EachDayGivesItsRow()
	{
		StandInServer.GameServer server = new StandInServer.GameServer();
		server.Start(0);
		StandInServer.Player me = server.Data.Players[0];
		try
		{
			for (int day = 1; day <= 2; day++)
			{
				int[] row = server.Data.Attendance[day - 1];   // [day, item, count]
				int held = me.Inventory.Where(i => i[0] == row[1]).Sum(i => i[1]);
				PlayerHost.Start(new PlayerOptions { GameServer = server.BaseUrl, Fresh = true, DataRoot = Path.Combine(Path.GetTempPath(), "attend-" + Guid.NewGuid().ToString("N")) });
				Assert.True(PlayerHost.RunUntil(() => PlayerHost.MainBuilt() && QuestPages.Find<CheckAttendance>() != null && QuestPages.Find<CheckAttendance>().info != null, 3000));
				Assert.Equal(day, me.AttendDays);
				Assert.Equal(held + row[2], me.Inventory.Where(i => i[0] == row[1]).Sum(i => i[1]));
				Assert.Equal(held + row[2], Singleton<InventoryMgr>.instance.GetItemCount(row[1]));
				PlayerHost.Stop();
				me.AttendDay--;
			}
			Assert.NotEqual(server.Data.Attendance[0][1], server.Data.Attendance[1][1]);
		}
		finally { PlayerHost.Stop(); server.Stop(); }
	}
}

public class QuestPearlJobTests : IClassFixture<PoorQuestStart>
{
	// Completing a quest's condition with pearls needs its GoalPearl: without pearls the info popup closes and the
	// lack-of-money popup opens (PopupTypeQuestInfo.PearlBtnClick); no 8003 goes out and nothing changes.
	[Fact]
	public void PearlCompletionWithoutPearlsIsRefused()
	{
		StandInServer.Player me = QuestPages.Me;
		Assert.Equal(0, Singleton<UserInfo>.instance.account.cash + Singleton<UserInfo>.instance.account.blackcash);
		List<string> sent = new List<string>();
		PlayerHost.Server.Log = s => { lock (sent) sent.Add(s); };

		QuestPages.CloseAttendance();
		QuestPages.BackToIsland();
		PopupTypeQuestInfo info = QuestPages.OpenQuestInfo(1);
		info.Condition1.pearlBtn.Tap();
		QuestPages.Frames(20);

		Assert.Null(QuestPages.Find<PopupTypeQuestInfo>());
		Assert.Null(QuestPages.Find<PopupTypeQuestAlert>());
		Assert.NotNull(QuestPages.Find<Popup_LackOfMoney>());
		lock (sent) Assert.DoesNotContain(sent, s => s.Contains("\"cmd\":8003"));
		Assert.Equal(0, me.Quests.Doing.Single(d => d[0] == 1)[4]);
		Assert.Equal(0u, EventSystem.instance.GetDoingQuestInfo(1).mCondisionList[0].mUsedPearl);
		Assert.False(EventSystem.instance.CompleteQuest(1));
	}
}

public class QuestPearlPayJobTests : IClassFixture<QuestStart>
{
	// With pearls, the condition's pearl button asks in the quest alert; its OK sends 8003, the server takes the
	// GoalPearl (black pearls first) and marks the slot, and the client counts the condition as done.
	[Fact]
	public void PearlCompletionPaysAndCompletesTheCondition()
	{
		StandInServer.Player me = QuestPages.Me;
		QuestPages.CloseAttendance();
		QuestPages.BackToIsland();
		int pearls = me.Pearl + me.BlackPearl;
		PopupTypeQuestInfo info = QuestPages.OpenQuestInfo(1);
		Assert.False(EventSystem.instance.CompleteQuest(1));
		info.Condition1.pearlBtn.Tap();
		QuestPages.Frames(2);
		QuestPages.Find<PopupTypeQuestAlert>().OKButton.Tap();
		Assert.True(PlayerHost.RunUntil(() => EventSystem.instance.CompleteQuest(1), 300));
		Assert.Equal(1u, EventSystem.instance.GetDoingQuestInfo(1).mCondisionList[0].mUsedPearl);
		Assert.Equal(1, me.Quests.Doing.Single(d => d[0] == 1)[4]);
		Assert.Equal(pearls - 1, me.Pearl + me.BlackPearl);
		UserInfo.UserAccountInfo account = Singleton<UserInfo>.instance.account;
		Assert.Equal(me.Pearl + me.BlackPearl, account.cash + account.blackcash);
	}
}
