/*
 * Turns quest table rows into Condition objects and answers, per quest, which server commands
 * matter and whether the quest is done. Each Condition subclass names in IsLinkPacked the command
 * or packet numbers it reacts to. The ones returning false from IsServerCount work out progress on
 * the client in GetParam0, from inventory, heroes, friends or account data. QuestInfo builds up to
 * three conditions from a QuestList row through MakeCondition, then loops over them. It reports
 * server-counted slots into an outgoing JSON "quest" array, takes progress back through
 * UpdateCondition, and counts as complete only when every condition is.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


#region QuestCondition
public class StoreBldgCondition : Condition 
{
	public StoreBldgCondition() {}
	
	public override bool IsLinkPacked(uint command) {
		return command == (uint) SmartFox.Command.STORE_BUILD;
	}
	
	/// <summary>
	/// Returning false keeps this condition out of the server report built by
	/// QuestInfo.AddQuestInfo; progress comes from GetParam0 instead.
	/// </summary>
	public override bool IsServerCount() {
		return false;
	}
	
	/// <summary>
	/// Sums inventory counts for every comma-separated goal ID: with mGoalID "101,102" and counts 2
	/// and 1 the result is 3. Each entry must parse as an int, otherwise Int32.Parse throws, so an
	/// empty entry from a trailing comma fails.
	/// </summary>
	public override uint GetParam0() {
		int count = 0;
		string[] buildings = mGoalID.Split(',');
		foreach(string building in buildings) {
			count += InventoryMgr.instance.GetItemCount(System.Int32.Parse(building));
		}
		return (uint) count;
	}
}

public class HaveAlbaCondition : Condition 
{
	public HaveAlbaCondition() {}
	
	public override bool IsLinkPacked(uint command) {
		return command == (uint) SmartFox.Command.INVITE_REQUEST;
	}
}

public class InstantFinishCondition : Condition 
{
	public InstantFinishCondition() {}
	
	public override bool IsLinkPacked(uint command) {
		// Any of the three instant-finish command variants advances this condition.
		return command == (uint) SmartFox.Command.CROP_INSTANT_FINISH 
			|| command == (uint) SmartFox.Command.CROP_INSTANT_FINISH_CLOUD 
			|| command == (uint) SmartFox.Command.CROP_INSTANT_FINISH_TIME;
	}
}

public class BuyWorkerCondition : Condition 
{
	/// <summary>
	/// Last worker count read in the Main scene; it starts at 0 and is what GetParam0 returns while
	/// another scene is active.
	/// </summary>
	private int val = 0;
	
	public BuyWorkerCondition() {}
	
	public override bool IsLinkPacked(uint command) {
		return command == (uint) SmartFox.Command.PURCHASE_WORKER;
	}
	
	public override bool IsServerCount() {
		return false;
	}
	
	public override uint GetParam0() {
		int count = 0;
		string[] target = mGoalID.Split(',');
		foreach(string tar in target) {
			// Each goal ID is lowered by one before the lookup, so goal "1" counts workers of type
			// 0.
			count += LandWorkerMgr.instance.GetTypeCount(System.Int32.Parse(tar) - 1);
		}
		
		if (GlobalSceneController.instance.currentScene == SceneType.Main) {
			val = count;
		}
		return (uint) val;
	}
}

/// <summary>
/// Weapon, armor and helmet conditions all react to UPDATE_GEAR, so one gear packet rechecks all
/// three against the first hero's equipped types.
/// </summary>
public class BuyWeaponCondition : Condition 
{
	public BuyWeaponCondition() {}
	
	public override bool IsLinkPacked(uint command) {
		return command == (uint) SmartFox.Command.UPDATE_GEAR;
	}
	
	public override bool IsServerCount() {
		return false;
	}
	
	/// <summary>
	/// Completes when the first hero's weaponType equals any listed goal ID;
	/// UserInfo.instance.heros must hold at least one hero when this runs.
	/// </summary>
	public override bool IsComplete() {
		if (mUsedPearl == 1) { // 펄로 퀘스트 건너 뛰기
			return true;	
		}
		bool result = false;
		string[] weapons = mGoalID.Split(',');
		foreach(string weapon in weapons) {
			if (UserInfo.instance.heros[0].weaponType == System.Int32.Parse(weapon)) {
				result = true;
			}
		}
		return result;
	}
	
	/// <summary>
	/// Progress is binary: 1 once IsComplete holds, including the pearl skip, otherwise 0.
	/// </summary>
	public override uint GetParam0() {
		if (IsComplete()) {
			return 1;
		}
		return 0;
	}
}

public class BuyArmorCondition : Condition 
{
	public BuyArmorCondition() {}
	
	public override bool IsLinkPacked(uint command) {
		return command == (uint) SmartFox.Command.UPDATE_GEAR;
	}
	
	public override bool IsServerCount() {
		return false;
	}
	
	/// <summary>
	/// Same check as BuyWeaponCondition, made against the first hero's armorType.
	/// </summary>
	public override bool IsComplete() {
		if (mUsedPearl == 1) { // 펄로 퀘스트 건너 뛰기
			return true;	
		}
		
		bool result = false;
		string[] armors = mGoalID.Split(',');
		foreach(string armor in armors) {
			if (UserInfo.instance.heros[0].armorType == System.Int32.Parse(armor)) {
				result = true;
			}
		}
		return result;
	}
	
	public override uint GetParam0() {
		if (IsComplete()) {
			return 1;
		}
		return 0;
	}
}

public class BuyHelmetCondition : Condition 
{
	public BuyHelmetCondition() {}
	
	public override bool IsLinkPacked(uint command) {
		return command == (uint) SmartFox.Command.UPDATE_GEAR;
	}
	
	public override bool IsServerCount() {
		return false;
	}
	
	/// <summary>
	/// Same check as BuyWeaponCondition, made against the first hero's helmetType.
	/// </summary>
	public override bool IsComplete() {
		if (mUsedPearl == 1) { // 펄로 퀘스트 건너 뛰기
			return true;	
		}
		bool result = false;
		string[] helmets = mGoalID.Split(',');
		foreach(string helmet in helmets) {
			if (UserInfo.instance.heros[0].helmetType == System.Int32.Parse(helmet)) {
				result = true;
			}
		}
		return result;
	}
	
	public override uint GetParam0() {
		if (IsComplete()) {
			return 1;
		}
		return 0;
	}
}

public class AtkUpgradeCondition : Condition 
{
	public AtkUpgradeCondition() {}
	
	public override bool IsLinkPacked(uint command) {
		// Attack and defense upgrades both react to LEVEL_UP_HERO, so one level-up packet rechecks
		// both.
		return command == (uint) SmartFox.Command.LEVEL_UP_HERO;
	}
	
	public override bool IsServerCount() {
		return false;
	}
	
	public override bool IsComplete() {
		if (mUsedPearl == 1) { // 펄로 퀘스트 건너 뛰기
			return true;	
		}
		// Without a hero or its scene object the condition stays incomplete instead of reading a
		// missing hero.
		if (UserInfo.instance.heros != null && UserInfo.instance.heros.Count > 0) {
			if (UserInfo.instance.heros[0].obj != null) {
				// The stored atk is shown one higher: with atk 4 the progress reads 5, and against
				// a GetParam1() of 5 the condition is complete.
				if (UserInfo.instance.heros[0].atk + 1 >= GetParam1()) {
					return true;
				} else {
					return false;
				}
			}
		}
		return false;
	}
	
	public override uint GetParam0() {
		// Reports 0 until the first hero and its obj exist.
		if (UserInfo.instance.heros != null && UserInfo.instance.heros.Count > 0) {
			if (UserInfo.instance.heros[0].obj != null) {
				return (uint) (UserInfo.instance.heros[0].atk + 1);
			}
		}
		return 0;
	}
}

public class DefUpgradeCondition : Condition 
{
	public DefUpgradeCondition() {}
	
	public override bool IsLinkPacked(uint command) {
		return command == (uint) SmartFox.Command.LEVEL_UP_HERO;
	}
	
	public override bool IsServerCount() {
		return false;
	}
	
	public override bool IsComplete() {
		if (mUsedPearl == 1) { // 펄로 퀘스트 건너 뛰기
			return true;	
		}
		if (UserInfo.instance.heros != null && UserInfo.instance.heros.Count > 0) {
			if (UserInfo.instance.heros[0].obj != null) {
				// Mirrors the attack check: def 2 reads as 3 and completes once GetParam1() is 3
				// or less.
				if (UserInfo.instance.heros[0].def + 1 >= GetParam1()) {
					return true;
				} else {
					return false;
				}
			}
		}
		return false;
	}
	
	public override uint GetParam0() {
		if (UserInfo.instance.heros != null && UserInfo.instance.heros.Count > 0) {
			if (UserInfo.instance.heros[0].obj != null) {
				return (uint) (UserInfo.instance.heros[0].def + 1);
			}
		}
		return 0;	
	}
}

public class BattleBossCondition : Condition 
{
	public BattleBossCondition() {}
	
	public override bool IsLinkPacked(uint command) {
		return command == (uint) SmartFox.Command.BOSS_BATTLE_END;
	}
}

public class BattleNumCondition : Condition 
{
	public BattleNumCondition() {}
	
	public override bool IsLinkPacked(uint command) {
		return command == (uint) SmartFox.Command.ACCUMULATE_BATTLE_COUNT;
	}
}

public class FollowingCondition : Condition 
{
	public FollowingCondition() {}
	
	public override bool IsLinkPacked(uint command) {
		return command == (uint) SmartFox.Command.FRIEND_FOLLOW;
	}
	
	public override bool IsServerCount() {
		return false;
	}
	
	public override uint GetParam0() {
		uint count = 0;
		// Counts followed friends, leaving out the entry whose fIdx matches the npc account.
		foreach(UserInfo.FriendInfo friend in UserInfo.instance.followingList) {
			if (friend.fIdx != UserInfo.instance.npc.fIdx) {	// 앨바 이펙트가 들어가지 않게
				count++;
			}
		}
		return count;
	}
}

public class HaveFriendCondition : Condition 
{
	public HaveFriendCondition() {}
	
	public override bool IsLinkPacked(uint command) {
		// Rechecked after a follow or after connecting either social account.
		return command == (uint) SmartFox.Command.FRIEND_FOLLOW 
			|| command == (uint) SmartFox.Command.CONNECT_TWITTER
			|| command == (uint) SmartFox.Command.CONNECT_FACEBOOK;
	}
	
	public override bool IsServerCount() {
		return false;
	}
	
	public override uint GetParam0() {
		uint count = 0;
		for (int i = 0; i < UserInfo.instance.followingList.Count; i++) {
			// Only following entries whose both field equals 2 are counted.
			if (UserInfo.instance.followingList[i].both == 2) {
				count++;
			}
		}
		return count;
	}
}

public class AlbaCondition : Condition 
{
	public AlbaCondition() {}
	
	public override bool IsLinkPacked(uint command) {
		return command == (uint) SmartFox.Command.ALBA;
	}
}

public class FriendVisitCondition : Condition 
{
	public FriendVisitCondition() {}
	
	public override bool IsLinkPacked(uint command) {
		// FriendVisitCondition and AlbalandVisitCondition both match JOIN_LAND, so a single land
		// join is offered to both.
		return command == (uint) SmartFox.Command.JOIN_LAND;
	}
}

public class ReviveCropCondition : Condition 
{
	public ReviveCropCondition() {}
	
	public override bool IsLinkPacked(uint command) {
		// Either the single or the multi item apply command advances this condition.
		return command == (uint) SmartFox.Command.APPLY_ITEM || command == (uint) SmartFox.Command.APPLY_ITEM_MULTI;
	}
}

public class OpenBarrelCondition : Condition 
{
	public OpenBarrelCondition() {}
	
	public override bool IsLinkPacked(uint command) {
		// OpenBarrelCondition and PutCloudStampCondition share COLLECT_AUTO_BALANCE_PRODUCT, so
		// one collect packet matches both.
		return command == (uint) SmartFox.Command.COLLECT_AUTO_BALANCE_PRODUCT;
	}
}
public class FriendHelpCondition : Condition 
{
	public FriendHelpCondition() {}
	
	public override bool IsLinkPacked(uint command) {
		return command == (uint) SmartFox.Command.HURRY_UP_EVERYONE_C_FOR_LAND;
	}
}

public class GiftRequestCondition : Condition 
{
	public GiftRequestCondition() {}
	
	public override bool IsLinkPacked(uint command) {
		return command == (uint) SmartFox.Command.INVITE_ITEM_STORE_DOORWAY;
	}
}

public class GuestbookCondition : Condition 
{
	public GuestbookCondition() {}
	
	public override bool IsLinkPacked(uint command) {
		return command == (uint) SmartFox.Command.SET_AUTOGRAPH;
	}
}

public class AlbalandVisitCondition : Condition 
{
	public AlbalandVisitCondition() {}
	
	public override bool IsLinkPacked(uint command) {
		return command == (uint) SmartFox.Command.JOIN_LAND;
	}
}

public class OpenTreasureCondition : Condition 
{
	public OpenTreasureCondition() {}
	
	public override bool IsLinkPacked(uint command) {
		return command == (uint) SmartFox.Command.OPEN_BOX;
	}
}

public class ChangeProfileCondition : Condition 
{
	public ChangeProfileCondition() {}
	
	public override bool IsLinkPacked(uint command) {
		return command == (uint) SmartFox.Command.SET_STATUS_MESSAGE;
	}
}

public class CommentCondition : Condition 
{
	public CommentCondition() {}
	
	public override bool IsLinkPacked(uint command) {
		return command == (uint) SmartFox.Command.SET_COMMENT;
	}
}

public class BlogCondition : Condition 
{
	public BlogCondition() {}
	
	public override bool IsLinkPacked(uint command) {
		return command == (uint) SmartFox.Command.SET_BLOG;
	}
}

public class ExpandCondition : Condition 
{
	/// <summary>
	/// Public progress cache: starts at 1 and then holds the account's tech value from the last
	/// Main-scene read.
	/// </summary>
	public int val = 1;
	
	public ExpandCondition() {}
	
	public override bool IsLinkPacked(uint command) {
		return command == (uint) SmartFox.Command.EXPAND_BLDG;
	}
	
	public override bool IsServerCount() {
		return false;
	}
	
	public override uint GetParam0() {
		if (GlobalSceneController.instance.currentScene == SceneType.Main) {
			val = UserInfo.instance.account.tech;
		}
		return (uint) val;	
	}
}

public class ChooseHeroCondition : Condition 
{
	public ChooseHeroCondition() {}
	
	public override bool IsLinkPacked(uint command) {
		return command == (uint) SmartFox.Command.CHOOSE_HERO;
	}
}

public class KillDragonCondition : Condition 
{
	public KillDragonCondition() {}
	
	public override bool IsLinkPacked(uint command) {
		// Matched by the land packet number, not a named SmartFox command.
		return command == (uint) Protocol.Land.s_landmob_kill;
	}
}

public class OpenCloudFactoryCondition : Condition 
{
	public OpenCloudFactoryCondition() {}
	
	public override bool IsLinkPacked(uint command) {
		// Matched against the collect packet number for s_cloud.
		return command == (uint) Protocol.Collect.s_cloud;
	}
}

public class PutCloudStampCondition : Condition 
{
	public PutCloudStampCondition() {}
	
	public override bool IsLinkPacked(uint command) {
		return command == (uint) SmartFox.Command.COLLECT_AUTO_BALANCE_PRODUCT;
	}
}

/////////

public class QuestInfo
{
	public uint 			mRefID;
	public bool 			mPearlComplete = false;
	public bool 			mSendPacket = false;
	public int				Indicount;
	
	/// <summary>
	/// One entry per quest table slot whose Guide is not "None", kept in slot order 1 to 3;
	/// UpdateCondition and AddQuestInfo use positions in this list, not slot numbers.
	/// </summary>
	public List<Condition> mCondisionList = new List<Condition>();	

    /// <summary>
    /// The caller supplies each slot's cost and pearl values, while the condition type, goal IDs
    /// and goal cost come from the QuestList row for RefID.
    /// </summary>
    public QuestInfo(uint RefID, uint cost1, uint pearl1, uint cost2, uint pearl2, uint cost3, uint pearl3) {
        this.mRefID = RefID;
        this.Indicount = 0;
        if (TableInfo.instance.QuestList[this.mRefID].Guide1 != "None")
        {
            this.mCondisionList.Add(MakeCondition(RefID, TableInfo.instance.QuestList[this.mRefID].Type1, TableInfo.instance.QuestList[this.mRefID].GoalID1, cost1, TableInfo.instance.QuestList[RefID].GoalCost1, pearl1));
        }
        if (TableInfo.instance.QuestList[this.mRefID].Guide2 != "None")
        {
            this.mCondisionList.Add(MakeCondition(RefID, TableInfo.instance.QuestList[this.mRefID].Type2, TableInfo.instance.QuestList[this.mRefID].GoalID2, cost2, TableInfo.instance.QuestList[RefID].GoalCost2, pearl2));
        }
        if (TableInfo.instance.QuestList[this.mRefID].Guide3 != "None")
        {
            this.mCondisionList.Add(MakeCondition(RefID, TableInfo.instance.QuestList[this.mRefID].Type3, TableInfo.instance.QuestList[this.mRefID].GoalID3, cost3, TableInfo.instance.QuestList[RefID].GoalCost3, pearl3));
        }
    }

    /// <summary>
    /// The nth condition reads its first value from json[n+1] and its second from json[n+4]: with
    /// three conditions they take positions 1/4, 2/5 and 3/6. Positions count list entries, so when
    /// a slot is "None" the later conditions move up.
    /// </summary>
    public void UpdateCondition(VK.JSONObject json) {
        int index = 1;
        int param1 = 4;
        foreach (Condition condition in this.mCondisionList) {
            condition.UpdateCondition((uint) json[index++].ln,(uint) json[param1++].ln);
        }
    }

	/// <summary>
	/// True as soon as any condition reacts to the command.
	/// </summary>
	public bool IsLinkedPacket(int command) {
		foreach(Condition condition in mCondisionList) {
			if (condition.IsLinkPacked((uint) command)) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// True if at least one condition relies on the server count.
	/// </summary>
	public bool IsServerCount() {
		foreach(Condition condition in mCondisionList) {
			if (condition.IsServerCount()) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Every condition must be complete; a quest with no conditions counts as complete.
	/// </summary>
	public bool IsComplete() {
		foreach(Condition condition in mCondisionList) {
			if (!condition.IsComplete()) {
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Appends [mRefID, position+1] to json["quest"] for each condition that matches the command
	/// and is counted by the server, creating that array on first use. Example: quest 105 whose
	/// second condition matches adds [105, 2]. index advances for every condition, matched or not,
	/// so the number stays the list position.
	/// </summary>
	public void AddQuestInfo(int command, ref VK.JSONObject json) {
		int index = 0;
		foreach(Condition condition in mCondisionList) {
			if (condition.IsLinkPacked((uint) command)) {
				if (condition.IsServerCount()) {
					VK.JSONObject obj = VK.JSONObject.arr;
					obj.AddField((long) mRefID);
					obj.AddField((long) (index + 1));
					if (json.GetField("quest") == null) {
						json.AddField("quest", new VK.JSONObject(VK.JSONObject.Type.ARRAY));	
					}
					json["quest"].Add(obj);
				}
			}
			index++;
		}
	}
	
	
	// Quest Condition 종류 새로 늘어나면, 추가해 주어야 함.
	static Condition MakeCondition(uint RefID, string type, string GoalID, uint param0, uint param1, uint pearl) {
		if(type == "SellBldg")
			Debug.Log(type);
		Condition condition = null;
		// Three item spellings share MakeItemCondition, and unknown type strings fall to the
		// default case and get a plain Condition, so the result is never null.
		switch (type) {
			case "MakeBegin":			condition = new MakeBeginCondition(); 			break;
			case "MakeItem":
			case "makeItemsmith":
			case "makeItemmill":
										condition = new MakeItemCondition(); 			break;
			case "HaveBldg":			condition = new HaveBldgCondition(); 			break;
			case "SellItem":			condition = new SellItemCondition(); 			break;
			case "SellBldg":        	condition = new SellBldgCondition(); 			break;
			case "StoreBldg":			condition = new StoreBldgCondition();			break;
			case "HaveAlba":			condition = new HaveAlbaCondition();			break;
			case "InstantFinish":		condition = new InstantFinishCondition();		break;
			case "BuyWorker":			condition = new BuyWorkerCondition();			break;
			case "BuyWeapon":			condition = new BuyWeaponCondition();			break;
			case "BuyArmor":			condition = new BuyArmorCondition();			break;
			case "BuyHelmet":			condition = new BuyHelmetCondition();			break;
			case "AtkUpgrade":			condition = new AtkUpgradeCondition();			break;
			case "DefUpgrade":			condition = new DefUpgradeCondition();			break;
			case "BattleBoss":			condition = new BattleBossCondition();			break;
			case "Following":			condition = new FollowingCondition();			break;
			case "HaveFriend":			condition = new HaveFriendCondition();			break;
			case "Alba":				condition = new AlbaCondition();				break;
			case "FriendVisit":			condition = new FriendVisitCondition();			break;
			case "ReviveCrop":			condition = new ReviveCropCondition();			break;
			case "OpenBarrel":			condition = new OpenBarrelCondition();			break;
			case "FriendHelp":			condition = new FriendHelpCondition();			break;
			case "GiftRequest":			condition = new GiftRequestCondition();			break;
			case "Guestbook":			condition = new GuestbookCondition();			break;
			case "AlbalandVisit":		condition = new AlbalandVisitCondition();		break;
			case "OpenTreasure":		condition = new OpenTreasureCondition();		break;
			case "ChangeProfile":		condition = new ChangeProfileCondition();		break;
			case "Comment":				condition = new CommentCondition();				break;
			case "Blog":				condition = new BlogCondition();				break;
			case "Expand":				condition = new ExpandCondition();				break;
			case "ChooseHero":			condition = new ChooseHeroCondition();			break;
			case "KillDragon":			condition = new KillDragonCondition();			break;
			case "OpenCloudFactory":	condition = new OpenCloudFactoryCondition();	break;
			case "PutCloudStamp":		condition = new PutCloudStampCondition();		break;
			default:					condition = new Condition();					break;
		}
		
		if (condition != null) {
			// param0 is the caller's cost and param1 the table's goal cost; both are passed along
			// with the goal ID string and the pearl value.
			condition.InitCondition(param0, param1, GoalID, pearl);
		}
		return condition;
	}
}
#endregion QuestCondition
