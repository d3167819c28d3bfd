/*
 * Keeps the player's session state in one singleton: account and configuration, land buildings and
 * products, heroes and workers, battle state, friends, blogs and boards, and part-time job
 * records. Protocol code pushes server replies in through the Set and Add methods, most of which
 * store the caller's collection itself rather than a copy, while pages and the land read the
 * public fields directly. FriendInfo and the other structs sit in lists by value, so every edit
 * reads an entry out, changes the copy and writes it back by index. Initialize drops the previous
 * player's data before a login, and the last methods fetch attendance and gifts and open their
 * pages once the island is up.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The player and session model. The protocol classes fill it from the server replies (login, info,
/// friend lists, visits); the pages and the land read it. Text fields come from the server as
/// base64 of UTF-8 and go through UTFDecode.
/// </summary>
public class UserInfo : Singleton<UserInfo>
{
	// Hearts dropped on the island for a social action; the server adds the same hearts to the asset.
	public const int RECEIVE_FASTCOMPLETE_HEART = 1;
	public const int RECEIVE_FROST_HEART = 1;
	public const int RECEIVE_REVIVAL_HEART = 1;
	public const int RECEIVE_STAMP_HEART = 1;
	public const int RECEIVE_CLOUDSTAMP_HEART = 1;

	/// <summary>
	/// The PlayerPrefs key under which the saved login data is kept; GetLoginDataFromLocal and
	/// SetLoginDataFromLocal are its only reader and writer here.
	/// </summary>
	private const string LoginDataKey = "LoginData";

	public enum eReceiveGiftType { all = 0, noah }
	// Part-time (alba) status: 0 asked, 2 working, 3 over (collectable).
	public enum ALBA_STATUS { STANDBY = 0, HIRE = 2 }
	/// <summary>
	/// ALBA_STATUS.HIRE and AlbaStatus.AcceptMaster share the value 2, so an int status compares
	/// equal under either enum.
	/// </summary>
	public enum AlbaStatus { Req = 0, AcceptMaster = 2, Over = 3, NotFound = 4 }
	public enum Collection_Status { NO_COLLECT = 2, COLLECTED = 3 }

	#region nested data
	public class UserAccountInfo
	{
		public long uidx;
		public string email;
		public string nickname;
		public int tech, level, exp, gold, cash, heart, blackcash;
		public string memo;
		public int expMultiple, expMltipleTime, coinMultiple, coinMltipleTime;
		public int miniProfilePicIndex;
		public int checkAttendance;

		public UserAccountInfo(long _uidx)
		{
			uidx = _uidx;
			nickname = string.Empty;
			memo = string.Empty;
			// Multipliers start at 1, so applying them before the server's values arrive leaves
			// exp and coins unchanged.
			expMultiple = 1;
			coinMultiple = 1;
		}
	}

	public class ConfigInfo
	{
		public int maxTech;
		public int farmBuildingType = -1;
		public int maxFarmCount, maxWorkerCount, maxHeart, nextExp;
	}

	public struct FriendInfo
	{
		public long fIdx;
		public string name;
		public int level, both, type, atk, def, u_grade, i_grade;
		public int weaponType, armorType, helmetType;
		public int loginTime, didBattleTime, connectTime, heartbox, point, favorite, u_sp, kakaoStatus, tech, picture;
		public string memo, kakaoId;
		public long hIdx;
	}

	public struct HeroInfo
	{
		public long hIdx;
		public int type, atk, def, helmetType, armorType, weaponType;
		/// <summary>
		/// The constructor does not fill this; it stays null until some code assigns the scene
		/// object.
		/// </summary>
		public GameObject obj;

		public HeroInfo(long _hIdx, int _type, int _atk, int _def, int _helmetType, int _armorType, int _weaponType)
		{
			hIdx = _hIdx; type = _type; atk = _atk; def = _def;
			helmetType = _helmetType; armorType = _armorType; weaponType = _weaponType;
			obj = null;
		}
	}

	public class BuildingInfo
	{
		public long srvbldgIdx;
		public int type, tech, finishTime;
		public Vector3 position;
		public long fidx;
		public string friendID;
	}

	public class ProductInfo
	{
		public long bldgIdx;
		public int type, finishTime, decayTime, count;
	}

	public class WorkerInfo
	{
		public int type, count;
		public WorkerInfo() { }
		public WorkerInfo(int _type, int _count) { type = _type; count = _count; }
	}

	public struct QuestInfo
	{
		public int questIndex, watcherState, curCount, actuallyIdxCount;
		public QuestInfo(int _questIndex, int _watcherState, int _curCount, int _actuallyIdxCount)
		{
			questIndex = _questIndex; watcherState = _watcherState; curCount = _curCount; actuallyIdxCount = _actuallyIdxCount;
		}
	}

	public struct BlogInfo
	{
		public long blogIndex, blogFirstidx, timeStamp, replyCount, LikeCount, ImageIndex;
		public string blogFirstName, contents, allowUserIdx;
		public int readType;
		public bool show;
	}

	public struct BoardInfo
	{
		public long idx, fIdx, timeStamp;
		public string name, contents;
		public bool show;
	}

	public class BoardMsgInfo
	{
		public long idx;
		public string text;
	}

	public class ReplyInfo
	{
		public long Index, uidx, timeStamp;
		public string Name, contents;
		/// <summary>
		/// Read-only aliases of timeStamp and contents.
		/// </summary>
		public long Time { get { return timeStamp; } }
		public string Text { get { return contents; } }
	}

	public class HeadLineInfo
	{
		public bool srflag, isRead;
		public long fIdx, index, time;
		public string nickname, contents;
	}

	public class Messagelist
	{
		public string contents;
		public long timeStamp;
	}

	public class MerchantInfo
	{
		public int index, currentPrice, basicPrice;
	}

	public class BattleResultInfo
	{
		public long heroIdx;
		public int gold, exp, heart, etc, monsterType, itemIdx, combatTime;
		public bool isWin;
	}

	public class BattleResultInfoList
	{
		public List<BattleResultInfo> herolist;
		public Dictionary<int, int> itemlist;
	}

	/// <summary>The battle state of the player: the chosen boss and mode, items and skill points, the team.</summary>
	public class BattleInfo
	{
		public int BattleIndex, BattleLevel;
		public BattleMode BattleMode;
		public int curBattleIndex, curBattleLevel;
		public BattleMode curBattleMode;
		public long curIndex;
		public int battleCount, maxBattleCount;
		// _skillPoint: the points held, the server's (7005/7006/7004 replies) plus the ones the fight added and has not sent
		// yet (accumSkillPoint); skillPoint reads them and a set adds to them, up to the maximum (three grades of 33).
		public int _skillPoint, maxSkillPoint = 99, accumSkillPoint;
		/// <summary>
		/// The setter adds rather than assigns. With 95 held, skillPoint = 10 leaves 99, and
		/// skillPoint = -5 subtracts 5, since Math.Min caps only the top.
		/// </summary>
		public int skillPoint { get { return _skillPoint; } set { _skillPoint = Math.Min(_skillPoint + value, maxSkillPoint); } }
		public int numPotion, numResurrection, bestTime, inUseItemStamp;
		public int usableBattleIndex, usableMmodeIndex;
		/// <summary>
		/// Starts as an empty array, so Array.Find in GetHeroInTeam and AddFollowingForBattle never
		/// receives null.
		/// </summary>
		public BattleTeamInfo[] teamInfo = new BattleTeamInfo[0];
		public BattleResultInfoList resultInfoList;

		public BattleTeamInfo GetHeroInTeam(long heroIdx)
		{
			// Returns the element type's default when no member's hero has this index.
			return Array.Find(teamInfo, t => t.hero.hIdx == heroIdx);
		}
	}

	public class AlbaMasterInfo
	{
		public long UserIdx;
		public int Status;
		public long bldgIdx;
		public long time;
		public AlbaMasterInfo(long _userIdx, int _status, long _bldgIdx, long _time)
		{
			UserIdx = _userIdx; Status = _status; bldgIdx = _bldgIdx; time = _time;
		}
	}

	public class AlbaResponseInfo
	{
		public int Status;
		public long No;
		public string MasaterName;
		public long MasterId;
		public int RewardExp;
		public long RewardGold, Rewardheart;
		public bool show;
		public AlbaResponseInfo(int _status, long _no, string _masterName, long _masterId, int _rewardExp, long _rewardGold, long _rewardHeart)
		{
			Status = _status; No = _no; MasaterName = _masterName; MasterId = _masterId;
			RewardExp = _rewardExp; RewardGold = _rewardGold; Rewardheart = _rewardHeart;
		}
	}

	/// <summary>Part-time uses left today: normal ones first, then coupons, and the newbie ones.</summary>
	public class AlbaCounter
	{
		public int normal, coupon, newb;

		// "alba_able": [normal, coupon, newbie]
		public void SetStatus(VK.JSONObject json)
		{
			VK.JSONObject able = json["alba_able"];
			// A missing or null field returns early and leaves the previous counts unchanged.
			if (VK.JSONObject.IsNull(able)) return;
			normal = (int)able[0].ln;
			coupon = (int)able[1].ln;
			// The newbie count is optional: a two-element array sets newb to 0.
			newb = able.list.Count > 2 ? (int)able[2].ln : 0;
		}
		public int GetAlbaCount() { return normal; }
		public string GetAlbaCountString() { return normal.ToString(); }
		public int GetCouponCount() { return coupon; }
		public string GetCouponCountString() { return coupon.ToString(); }
		public int GetNewbAlbaCount() { return newb; }
		public string GetNewbAlbaCountString() { return newb.ToString(); }
	}

	public class SNSGiftData
	{
		public int itemIndex, itemCount, itemGrade;
	}

	public class SNSInfoData
	{
		public int status, point, inviteCount, inviteTotalCount, inviteMonthCount, wakeCount;
		public List<SNSGiftData> giftList = new List<SNSGiftData>();
		public Dictionary<string, SNSFriendInfo> friendList = new Dictionary<string, SNSFriendInfo>();

		public class SNSFriendInfo
		{
			public string snsidx;
			public long type, time, uidx;
			public SNSFriendInfo(string _snsidx, long _type, long _time, long _uidx)
			{
				snsidx = _snsidx; type = _type; time = _time; uidx = _uidx;
			}
		}
	}
	#endregion

	#region account and session
	/// <summary>
	/// Initialize and SetAccountData replace this object wholesale, so a reference taken before a
	/// login still points at the old object.
	/// </summary>
	public UserAccountInfo account = new UserAccountInfo(0);
	public ConfigInfo config = new ConfigInfo();
	public BattleInfo battles = new BattleInfo();
	public SNSInfoData snsInfo = new SNSInfoData();
	public UserProtocol.UserInfoOption userInfoRequestOption;

	/// <summary>
	/// Server time, set by SetServerTime and advanced locally by UpdateTimeStamp; didBattleTime
	/// stamps take it truncated to int.
	/// </summary>
	public double timestamp;
	public int nkey;
	public int certificationCode;
	public long guid;
	public int authToken;
	public string weSocialID;
	public int wn_notice;
	public int WeBlockDuring;
	public string WeBlockExpired;
	public int errorNo;
	public string base64NickName;
	public string pushToken;
	public int TutorialbattleTime;

	/// <summary>
	/// The device fields survive Initialize; isSetUUID and isSetMAC record whether SetUuid and
	/// SetMacAddress have run.
	/// </summary>
	public string uuid = string.Empty, device = string.Empty, osVersion = string.Empty, macAddress = string.Empty;
	public string bundleVersion = string.Empty, gameCode = string.Empty;
	public bool isSetUUID, isSetMAC;

	public bool IsUsePromotionCoupon, IsUseGiftPearl, IsUseInviteCode, IsUseWorkFarmCon;
	public bool m_ShowMaketingPage, m_ShowGateNotiPage;
	public bool hasGift;
	public int newBoardCount, newMessageCount, mToReceiveGiftType;
	#endregion

	#region land
	/// <summary>
	/// ClearLandInfo empties the land lists when the island is left, and SetBuildingData refills
	/// them.
	/// </summary>
	public List<BuildingInfo> building = new List<BuildingInfo>();
	public Dictionary<long, ProductInfo> products = new Dictionary<long, ProductInfo>();
	public List<KeyValuePair<long, SignBase.SignInfo>> stamp = new List<KeyValuePair<long, SignBase.SignInfo>>();
	public List<KeyValuePair<long, SignBase.SignInfo>> cloudStamp = new List<KeyValuePair<long, SignBase.SignInfo>>();
	public List<BoardMsgInfo> boardMsgInfo = new List<BoardMsgInfo>();
	public List<HeroInfo> heros = new List<HeroInfo>();
	public List<WorkerInfo> workers = new List<WorkerInfo>();
	public int WorkerCount, totalWorkerCount;
	public List<QuestInfo> questInfoList = new List<QuestInfo>();
	/// <summary>
	/// The key is the time passed to SetWishData, and the value is the item index.
	/// </summary>
	public KeyValuePair<double, int> wish;
	#endregion

	#region social
	/// <summary>
	/// Keyed by fIdx; GetByIdx looks here before it looks in followingList.
	/// </summary>
	public Dictionary<long, FriendInfo> friends = new Dictionary<long, FriendInfo>();
	public List<FriendInfo> followingList = new List<FriendInfo>();
	public List<FriendInfo> followerList = new List<FriendInfo>();
	/// <summary>
	/// Holds the same entries that AddFollowerList adds to followerList, and is cleared with it in
	/// SetFollowerList and ClearAllFriends.
	/// </summary>
	public List<FriendInfo> tempFollowerlist = new List<FriendInfo>();
	public List<FriendInfo> blockList = new List<FriendInfo>();
	public List<FriendInfo> bestFriendList = new List<FriendInfo>();
	public List<FriendInfo> fofList = new List<FriendInfo>();
	public List<FriendInfo> latelyVisitList = new List<FriendInfo>();
	public List<FriendInfo> latelyAccessList = new List<FriendInfo>();
	public bool finishLoadLatelyVisitList, finishLoadLatelyAccessList;
	public FriendInfo npc;

	public List<BlogInfo> blogInfo = new List<BlogInfo>();
	/// <summary>
	/// Unlike blogInfo, this map keeps every blog ever passed to SetBlogInfo, keyed by blogIndex,
	/// and Initialize does not clear it.
	/// </summary>
	public Dictionary<long, BlogInfo> totalblogInfo = new Dictionary<long, BlogInfo>();
	public List<ReplyInfo> replyInfo = new List<ReplyInfo>();
	public List<BoardInfo> boardInfo = new List<BoardInfo>();
	public List<HeadLineInfo> headLineInfo = new List<HeadLineInfo>();
	public List<Messagelist> sendMessage = new List<Messagelist>();
	public List<Messagelist> recvMessage = new List<Messagelist>();

	public List<AlbaMasterInfo> Alba_MasterList = new List<AlbaMasterInfo>();
	/// <summary>
	/// Maps a building index to its part-time status; AddAlbaInfo and DelAlbaInfo write it.
	/// </summary>
	public Dictionary<long, int> Alba_SlaveList = new Dictionary<long, int>();
	public List<AlbaResponseInfo> AlbaResponseList = new List<AlbaResponseInfo>();
	public AlbaCounter mAlbaCounter = new AlbaCounter();
	/// <summary>
	/// Kept apart from mAlbaCounter and not reset by Initialize; only its own three methods touch
	/// it.
	/// </summary>
	private int exAlbaCount;
	#endregion

	/// <summary>Drops the last session's player data before a new login; the device data stays.</summary>
	public void Initialize()
	{
		// These are fresh objects rather than cleared ones, so a page holding the old account,
		// config or battle object keeps the last session's values.
		account = new UserAccountInfo(0);
		config = new ConfigInfo();
		battles = new BattleInfo();
		snsInfo = new SNSInfoData();
		nkey = 0;
		hasGift = false;
		newBoardCount = newMessageCount = 0;
		heros.Clear();
		workers.Clear();
		WorkerCount = totalWorkerCount = 0;
		questInfoList.Clear();
		// Clears the land lists, including cloudStamp, which SetBuildingData does not replace.
		ClearLandInfo();
		// Also resets the two lately-list load flags.
		ClearAllFriends();
		Alba_MasterList.Clear();
		Alba_SlaveList.Clear();
		AlbaResponseList.Clear();
		// A new counter starts with all three counts at 0 until SetStatus runs.
		mAlbaCounter = new AlbaCounter();
	}

	/// <summary>Leaving the island: the next land is built from fresh server data.</summary>
	public void ClearLandInfo()
	{
		building.Clear();
		products.Clear();
		stamp.Clear();
		cloudStamp.Clear();
		boardMsgInfo.Clear();
	}

	#region loaders
	public void SetServerTime(long time) { timestamp = time; }
	/// <summary>
	/// Adds the given elapsed time so that timestamp keeps moving between server syncs.
	/// </summary>
	public void UpdateTimeStamp(float deltaTime) { timestamp += deltaTime; }
	public void SetSessionKey(int key) { nkey = key; }
	public void SetAccountData(UserAccountInfo info) { account = info; }
	public void SetConfigData(ConfigInfo info) { config = info; }

	public void SetBuildingData(List<BuildingInfo> buildingList, Dictionary<long, ProductInfo> productList,
		List<KeyValuePair<long, SignBase.SignInfo>> stampList, List<BoardMsgInfo> boardMsgList)
	{
		// The caller's collections become the stored ones, so later changes to them show here;
		// cloudStamp is left as it was.
		building = buildingList;
		products = productList;
		stamp = stampList;
		boardMsgInfo = boardMsgList;
	}

	public void SetHeroData(List<HeroInfo> list) { heros = list; }
	public void SetWorkerData(List<WorkerInfo> list) { workers = list; }

	/// <summary>WorkerCount counts every worker; totalWorkerCount only the hired types below 4.</summary>
	public void CalculateWorkerCount()
	{
		// Example: three workers of type 1 and two of type 5 give a WorkerCount of 5 and a
		// totalWorkerCount of 3.
		WorkerCount = 0;
		totalWorkerCount = 0;
		foreach (WorkerInfo info in workers)
		{
			WorkerCount += info.count;
			if (info.type < 4) totalWorkerCount += info.count;
		}
	}

	public void SetFriendData(Dictionary<long, FriendInfo> list) { friends = list; }
	public void SetNPCData(FriendInfo info) { npc = info; }
	public void SetQuestInfo(List<QuestInfo> list) { questInfoList = list; }
	public void SetWishData(double time, int itemIndex) { wish = new KeyValuePair<double, int>(time, itemIndex); }

	public void SetBlogInfo(List<BlogInfo> list)
	{
		blogInfo = list;
		// The indexer overwrites an entry with the same blogIndex, where Add would throw.
		foreach (BlogInfo info in list) totalblogInfo[info.blogIndex] = info;
	}

	public void SetReplyInfo(List<ReplyInfo> list) { replyInfo = list; }
	public void SetBoardInfo(List<BoardInfo> list) { boardInfo = list; }
	public void SetHeadLineInfo(List<HeadLineInfo> list) { headLineInfo = list; }

	public void SetMessageInfo(List<Messagelist> sendList, List<Messagelist> recvList)
	{
		sendMessage = sendList;
		recvMessage = recvList;
	}

	// "asset": [gold, cash, exp, level, heart] with "asset_ext": {pl_ext} (black pearls). The exp that reaches the
	// level's need (config.nextExp) sends the level-up (1014) once.
	public void SetAssetData(int gold, int cash, int blackcash, int exp, int level, int heart)
	{
		// Computed before account.exp is overwritten, since it compares old against new. With
		// nextExp at 100, an old exp of 90 and a new exp of 105 give true; a later call with 110
		// starts from 105 and stays false.
		bool levelUp = account.exp < config.nextExp && exp >= config.nextExp;
		account.gold = gold;
		account.cash = cash;
		account.blackcash = blackcash;
		account.exp = exp;
		account.level = level;
		account.heart = heart;
		// The level-up request goes out only after every asset field holds its new value.
		if (levelUp) ManagerBase<LandMgr>.instance.SendLevelUpInfo();
	}

	/// <summary>
	/// Hands the reply to AlbaCounter.SetStatus, which reads the alba_able array.
	/// </summary>
	public void SetAlbaCounter(VK.JSONObject json) { mAlbaCounter.SetStatus(json); }
	public void SetExAlbaCount(int count) { exAlbaCount = count; }
	public void AddExAlbaCount(int count) { exAlbaCount += count; }
	public int GetExAlbaCount() { return exAlbaCount; }

	public void SetUuid(string value) { uuid = value; isSetUUID = true; }
	public void SetDevice(string value) { device = value; }
	public void SetOSVersion(string value) { osVersion = value; }
	public void SetMacAddress(string value) { macAddress = value; isSetMAC = true; }
	public void SetBundleVersion(string value) { bundleVersion = value; }
	#endregion

	#region lookups
	public UserAccountInfo GetMyInfo() { return account; }

	public TargetAuthPlatform GetPlatformType() { return GlobalSceneController.instance.targetAuthPlatform; }

	public string GetiPhoneDocumentsPath() { return Application.persistentDataPath + "/"; }

	/// <summary>Pearls of both kinds pay for an item.</summary>
	public bool canBuyItemByCash(int price) { return account.cash + account.blackcash >= price; }

	/// <summary>The kind of pearl a payment takes: black pearls while they last, then pearls.</summary>
	public int selectCashType(int useType) { return account.blackcash > 0 ? 1 : 0; }

	/// <summary>
	/// cashType comes from selectCashType, which gives 1 while any black pearls remain and 0
	/// otherwise; its useType argument does not change the result. Type 1 changes black pearls, any
	/// other value changes pearls, and a negative amount spends. For the affordability check, cash
	/// 10 with blackcash 5 makes canBuyItemByCash(15) true.
	/// </summary>
	public void setCashMoneyByType(int cashType, int amount)
	{
		if (cashType == 1) account.blackcash += amount;
		else account.cash += amount;
	}

	/// <summary>
	/// Returns an empty string when nothing has been saved yet.
	/// </summary>
	public static string GetLoginDataFromLocal() { return PlayerPrefs.GetString(LoginDataKey, string.Empty); }

	public static void SetLoginDataFromLocal(string data)
	{
		PlayerPrefs.SetString(LoginDataKey, data);
		// Save writes the preferences to disk at once rather than waiting for the application to
		// quit.
		PlayerPrefs.Save();
	}

	/// <summary>Server text is base64 of UTF-8.</summary>
	public string UTFDecode(string text)
	{
		if (string.IsNullOrEmpty(text)) return string.Empty;
		// Text that is not valid base64 makes Convert.FromBase64String throw FormatException,
		// which is not caught here.
		return Encoding.UTF8.GetString(Convert.FromBase64String(text));
	}
	#endregion

	#region friends
	/// <summary>
	/// FriendInfo is a struct, so a lookup with no match returns a default entry with fIdx 0 rather
	/// than null, and IsBothFriend is then false.
	/// </summary>
	public FriendInfo GetFollowingByIdx(long fidx) { return followingList.Find(f => f.fIdx == fidx); }

	public FriendInfo GetByIdx(long fidx)
	{
		FriendInfo info;
		// The friends map is tried first, then the following list.
		return friends.TryGetValue(fidx, out info) ? info : GetFollowingByIdx(fidx);
	}

	public List<FriendInfo> GetFriendList() { return followingList; }

	public bool IsBothFriend(long fidx) { return GetFollowingByIdx(fidx).both == 2; }
	public bool IsBlockUser(long fidx) { return blockList.Exists(f => f.fIdx == fidx); }

	public void ClearAllFriends()
	{
		friends.Clear();
		followingList.Clear();
		followerList.Clear();
		tempFollowerlist.Clear();
		blockList.Clear();
		bestFriendList.Clear();
		fofList.Clear();
		latelyVisitList.Clear();
		latelyAccessList.Clear();
		// Resets the load flags along with the lists.
		finishLoadLatelyVisitList = finishLoadLatelyAccessList = false;
	}

	public void AddFollowing(FriendInfo info)
	{
		// Removing first keeps one entry per fIdx, and a re-added friend moves to the end with the
		// new data.
		RemoveFollowing(info.fIdx);
		followingList.Add(info);
	}

	public void RemoveFollowing(long fidx) { followingList.RemoveAll(f => f.fIdx == fidx); }

	public void FollowingFriendInfoChange(FriendInfo info)
	{
		int index = followingList.FindIndex(f => f.fIdx == info.fIdx);
		// An unknown friend is ignored, not added.
		if (index >= 0) followingList[index] = info;
	}

	/// <summary>A helper from the last battle is followed: the team entry becomes a following friend.</summary>
	public void AddFollowingForBattle(long uidx)
	{
		// This is the team entry for this user; the lines below copy its name, level and hero into
		// a new following entry.
		BattleTeamInfo team = Array.Find(battles.teamInfo, t => t.uidx == uidx);
		FriendInfo info = new FriendInfo();
		info.fIdx = uidx;
		info.name = team.name;
		info.level = team.level;
		info.hIdx = team.hero.hIdx;
		info.type = team.hero.type;
		info.atk = team.hero.atk;
		info.def = team.hero.def;
		info.helmetType = team.hero.helmetType;
		info.armorType = team.hero.armorType;
		info.weaponType = team.hero.weaponType;
		// The battle time comes from the local clock, truncated to whole units.
		info.didBattleTime = (int)timestamp;
		// AddFollowing replaces any existing entry for this user.
		AddFollowing(info);
	}

	/// <summary>Stamps a helper's battle time; the helper is locked for 24 hours from it.</summary>
	public void SetUserBattleTime(long uidx)
	{
		int index = followingList.FindIndex(f => f.fIdx == uidx);
		// A user who is not in the following list gets no stamp.
		if (index < 0) return;
		// The list hands back a copy of the struct, so the change takes effect only when it is
		// written back two lines below.
		FriendInfo info = followingList[index];
		info.didBattleTime = (int)timestamp;
		followingList[index] = info;
	}

	public void SetTeamInfo(BattleTeamInfo[] info) { battles.teamInfo = info; }

	/// <summary>The heroes the friends lend for battle update their following entries.</summary>
	public void SetFriendsHeroData(List<FriendProtocol.FriendHeroListResult> list)
	{
		foreach (FriendProtocol.FriendHeroListResult result in list)
		{
			int index = followingList.FindIndex(f => f.fIdx == result.info.fIdx);
			// Friends who are not followed, and results without heroes, are skipped.
			if (index < 0 || result.heros == null) continue;
			FriendInfo info = followingList[index];
			// Only the first lent hero is copied into the entry.
			HeroInfo hero = result.heros[0];
			info.hIdx = hero.hIdx;
			info.type = hero.type;
			info.atk = hero.atk;
			info.def = hero.def;
			info.helmetType = hero.helmetType;
			info.armorType = hero.armorType;
			info.weaponType = hero.weaponType;
			// Written back because the list holds copies of the struct.
			followingList[index] = info;
		}
	}

	/// <summary>Opening the friend page starts the follower pages over.</summary>
	public void SetFollowerList()
	{
		followerList.Clear();
		tempFollowerlist.Clear();
	}

	public void AddFollowerList(List<FriendInfo> list)
	{
		foreach (FriendInfo info in list)
		{
			// Entries already in followerList are skipped, so a repeated page adds no duplicates
			// to either list.
			if (followerList.Exists(f => f.fIdx == info.fIdx)) continue;
			followerList.Add(info);
			// tempFollowerlist receives exactly the entries newly added to followerList.
			tempFollowerlist.Add(info);
		}
	}

	public void AddBlockUser(FriendInfo info)
	{
		// Uses the same remove-then-add as AddFollowing, keeping one entry per fIdx.
		RemoveBlockUser(info.fIdx);
		blockList.Add(info);
	}

	public void RemoveBlockUser(long fidx) { blockList.RemoveAll(f => f.fIdx == fidx); }

	public void ClearBestFriendList() { bestFriendList.Clear(); }
	public void AddBestFriendList(FriendInfo info) { bestFriendList.Add(info); }
	public void RemoveBestFriendList(long fidx) { bestFriendList.RemoveAll(f => f.fIdx == fidx); }

	public void ClearFofList() { fofList.Clear(); }
	public void AddFofInfo(FriendInfo info) { fofList.Add(info); }

	/// <summary>
	/// Appends page after page without checking for duplicates.
	/// </summary>
	public void AddLatelyVisitList(List<FriendInfo> list) { latelyVisitList.AddRange(list); }
	public void LoadLatelyVisitList(long lastFidx) { ProtocolMgr.instance.friendProtocol.ReqLatelyVisitList(lastFidx, null); }
	public void AddLatelyAccessList(List<FriendInfo> list) { latelyAccessList.AddRange(list); }
	public void LoadLatelyAccessList(long lastFidx) { ProtocolMgr.instance.friendProtocol.ReqLatelyAccessList(lastFidx, null); }

	/// <summary>A friend's Kakao status changed: the following list is fetched again.</summary>
	public void SendKakaoStatus() { ProtocolMgr.instance.friendProtocol.ReqFollowingList(0, null); }
	#endregion

	#region part-time (alba)
	/// <summary>Part-time uses left today: the normal ones and the coupons (ReqAlba spends these).</summary>
	public int GetTodayAlbaCount() { return mAlbaCounter.normal + mAlbaCounter.coupon; }

	/// <summary>Today's jobs taken plus the normal and coupon uses left.</summary>
	public int GetMyAlbaMaxCount() { return Alba_MasterList.Count + mAlbaCounter.normal + mAlbaCounter.coupon; }

	/// <summary>
	/// Example: 2 jobs taken, 3 normal uses, 1 coupon and 1 newbie use give 6 from
	/// GetMyAlbaMaxCount and 7 here.
	/// </summary>
	public int GetMyTotalAlbaMaxCount() { return GetMyAlbaMaxCount() + mAlbaCounter.newb; }

	/// <summary>
	/// Newbie uses do not count toward this check.
	/// </summary>
	public bool canAlbaAsk() { return GetTodayAlbaCount() > 0; }

	/// <summary>Part-time help can be asked on this friend's island: no job taken there yet.</summary>
	public bool IsAlba(long fidx) { return !Alba_MasterList.Exists(m => m.UserIdx == fidx); }

	/// <summary>Indexes in Alba_MasterList of the jobs taken for this master.</summary>
	public int[] FindMasterIDs(long fidx)
	{
		List<int> ids = new List<int>();
		for (int i = 0; i < Alba_MasterList.Count; i++)
		{
			// Collects every index, since one master can have several jobs recorded.
			if (Alba_MasterList[i].UserIdx == fidx) ids.Add(i);
		}
		// An empty array when no job for that master is recorded.
		return ids.ToArray();
	}

	/// <summary>A friend's part-time count is shown in the heart box of the friend list.</summary>
	public void ChangeFriendAlbaCount(long fidx, int count)
	{
		int index = followingList.FindIndex(f => f.fIdx == fidx);
		if (index < 0) return;
		FriendInfo info = followingList[index];
		info.heartbox = count;
		followingList[index] = info;
	}

	/// <summary>The player accepted a helper on one of the own buildings.</summary>
	public static void AddAlbaInfo(long uidx, long bldgIdx)
	{
		// Keyed by building, so accepting again on the same building overwrites its status.
		instance.Alba_SlaveList[bldgIdx] = (int)ALBA_STATUS.HIRE;
	}

	/// <summary>The part-time record of the player's building is done.</summary>
	public static void DelAlbaInfo(long uidx, long bldgIdx)
	{
		// Removing a building that has no record does nothing.
		instance.Alba_SlaveList.Remove(bldgIdx);
	}

	/// <summary>After the island is up, the part-time replies are shown grouped by status.</summary>
	public void CreateAlbaReportItem()
	{
		// With no replies, no popup is created.
		if (AlbaResponseList.Count == 0) return;
		Dictionary<int, List<AlbaResponseInfo>> report = new Dictionary<int, List<AlbaResponseInfo>>();
		foreach (AlbaResponseInfo info in AlbaResponseList)
		{
			// Replies are grouped by Status and keep their list order within each group.
			if (!report.ContainsKey(info.Status)) report.Add(info.Status, new List<AlbaResponseInfo>());
			report[info.Status].Add(info);
		}
		// The popup receives the whole grouping, keyed by the status int.
		ManagerBase<UIFullController>.instance.CreateAlbaReportPopup(report);
	}
	#endregion

	#region after entering the island
	/// <summary>When today's attendance is open, its page is shown with the server's reply: the day count and today's
	/// reward.</summary>
	public void TodayCheckAttendance()
	{
		if (account.checkAttendance == 0) return;
		// The callback runs when the reply arrives and receives the reply's attendance info.
		ProtocolMgr.instance.userProtocol.ReqCheckAttendanceInfo(info =>
		{
			// The flag is cleared only when the reply arrives, so a second call before then sends
			// the request again.
			account.checkAttendance = 0;
			ManagerBase<UIFullController>.instance.CreateCheckAttendance().SetInfo(info);
		});
	}

	/// <summary>The gate notice and the marketing page are shown once per login.</summary>
	public void IsShowEvent()
	{
		if (!m_ShowGateNotiPage)
		{
			// The flag is set before the page is created, so a repeat call shows nothing again;
			// Initialize does not reset it.
			m_ShowGateNotiPage = true;
			GUIPopupController.instance.CreateCyronexGateNotice(GlobalSceneController.instance.isGateNotice);
		}
		if (!m_ShowMaketingPage)
		{
			// The marketing page follows the same once-only pattern.
			m_ShowMaketingPage = true;
			NetworkBase.getInstance().ShowMaketingPage();
		}
	}

	/// <summary>The arrived gifts are fetched and, when there are any, the present page opens.</summary>
	public void CheckPresentPopup()
	{
		// The check runs inside the request's callback, after the reply has been handled.
		ProtocolMgr.instance.userProtocol.ReqGiftPeart(() =>
		{
			if (Singleton<GameInfo>.instance.giftList.Count > 0)
			{
				// Only the first gift of the list is handed to the popup.
				GUIPopupController.instance.CreatePresentPopup().info = Singleton<GameInfo>.instance.giftList[0];
			}
		});
	}
	#endregion
}
