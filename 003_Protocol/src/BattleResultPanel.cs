/*
 * Builds the post-battle result screen from the shared battle result record. Entry 0 of that
 * record supplies the win flag, clear time, rewards and the player model, and later entries become
 * friend boxes laid out along the list background. Awake caches the record and the four child UI
 * groups, then Start fills each group in turn, so every Init method relies on fields Awake has
 * already set. Three buttons route their callbacks to this panel, which stores a retry index or
 * loads another scene. OnDisable removes the spawned player model.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleResultPanel : GUIControllerBase
{
	// 플레이어 캐릭터
	GameObject	m_PlayerObj;

	// 동료 캐릭터
	GameObject[]	m_FriendObj;

	// 전투 재시작 버튼들에 대한 UI 그룹
	GameObject	m_BattleBtnGroup;

	// 전투 결과 리스트가 있는 UI 그룹
	GameObject	m_ListGroup;

	// 몬스터 정보 UI 그룹
	GameObject	m_MonsterGroup;

	// 전투 결과 보상 UI 그룹
	GameObject	m_ResultGroup;

	// 전투 결과 리스트 배경 버튼
	BTButton	m_ListBackGround;

	/// <summary>
	/// Result record read once in Awake. Entry 0 of herolist is treated as the player and later
	/// entries as friends, so the list must hold at least one entry.
	/// </summary>
	UserInfo.BattleResultInfoList	m_ResultList;

	/// <summary>
	/// Cached from entry 0 so that InitBossInfo and InitResult choose the win or loss text, the
	/// clear time and the tear image from the same value.
	/// </summary>
	bool			m_BattleWin;

	void	Awake()
	{
		m_ResultList = Singleton<UserInfo>.instance.battles.resultInfoList;
		m_BattleWin = m_ResultList.herolist[0].isWin;

		InitBase();

		// Releases input when the screen opens; BattleMapClick sets it back to true before leaving
		// this screen.
		UIManager.instance.blockInput = false;
	}

	void	Start()
	{
		InitBossInfo();
		InitResult();
		InitBattleBtn();
		InitFriendInfo();
	}

	// 기본적인 각 UI 컴포넌트 초기화
	void	InitBase()
	{
		m_BattleBtnGroup	= gameObject.transform.Find("BattleBtnGroup").gameObject;
		m_ListGroup	= gameObject.transform.Find("ListGroup").gameObject;
		m_MonsterGroup		= gameObject.transform.Find("MonsterGroup").gameObject;
		m_ResultGroup		= gameObject.transform.Find("ResultGroup").gameObject;

		// Its width drives the friend layout math in FriendInfoStartPos and FriendInfoInterval.
		m_ListBackGround	= m_ListGroup.transform.Find("BottomBackSkin").Find("ListBackSkin").GetComponent<BTButton>();
	}

	// 보스 몬스터 관련 정보 초기화
	void	InitBossInfo()
	{
		GameObject BossInfoGroup = m_MonsterGroup.transform.Find("BossInfoGroup").gameObject;
		SpriteText bossName = BossInfoGroup.transform.Find("bossName").GetComponent<SpriteText>();
		// The monster index is integer-divided by 9 before the name lookup, so indices 18 through
		// 26, for example, all give 2.
		Singleton<BattleMgr>.instance.BossName(bossName, Singleton<BattleMgr>.instance.monsterIndex / 9);

		SimpleSprite	monsterFace	= BossInfoGroup.transform.Find("monFaceImage").GetComponent<SimpleSprite>();
		Singleton<BattleMgr>.instance.SetUvPic(monsterFace, true);

		int	maxStarNum	= 5;
		UIStateToggleBtn[]	starImages	= new UIStateToggleBtn[maxStarNum];
		// Children starImage0 through starImage4 must all exist under BossInfoGroup. The filled
		// array is then handed whole to BattleMgr together with the current battle mode.
		for (int i = 0; i < maxStarNum; ++i)
		{
			string	starName	= "starImage" + i.ToString();
			starImages[i]	= BossInfoGroup.transform.Find(starName).GetComponent<UIStateToggleBtn>();
		}
		Singleton<BattleMgr>.instance.starImages(Singleton<UserInfo>.instance.battles.BattleMode, starImages);

		// 최대 기록 클리어 시간
		BTButton	maxClearTimeBtn	= m_MonsterGroup.transform.Find("MaxClearTime").GetComponent<BTButton>();
		maxClearTimeBtn.transform.Find("TimeTextBase").GetComponent<SpriteText>().Text	= Singleton<LanguageMgr>.instance.GetEtc(50691).explanation;
		maxClearTimeBtn.Text	= GetBattleBestTime();

		// 현재 기록 클리어 시간
		BTButton	curClearTimeBtn	= m_MonsterGroup.transform.Find("CurClearTime").GetComponent<BTButton>();
		curClearTimeBtn.transform.Find("TimeTextBase").GetComponent<SpriteText>().Text	= Singleton<LanguageMgr>.instance.GetEtc(50720).explanation;
		// A loss shows a fixed 00:00 rather than the recorded combat time.
		if (m_BattleWin)
			curClearTimeBtn.Text = CustomTimer.GetStringTime(m_ResultList.herolist[0].combatTime, CustomTimer.ResultStringType.BattleTime);
		else
			curClearTimeBtn.Text = "00:00";

		// 승리했다면 우는 이미지 꺼 주기.
		if ( m_BattleWin == true )
		{
			BossInfoGroup.transform.Find("TearImage").gameObject.SetActiveRecursively( false );
		}
	}

	// 전투 결과 초기화
	void	InitResult()
	{
		// 승리 여부에 대한 UI
		string	resultMsg	= string.Empty;

		// Win and loss pick different localized strings. The same text goes to both the label and
		// its shadow child so the two stay in step.
		if (m_BattleWin)
			resultMsg	= Singleton<LanguageMgr>.instance.GetEtc(50108).explanation;
		else
			resultMsg	= Singleton<LanguageMgr>.instance.GetEtc(50109).explanation;

		SpriteText	resultText	= m_ResultGroup.transform.Find("ResultText").GetComponent<SpriteText>();
		resultText.Text	= resultMsg;
		resultText.transform.Find("ResultTextShadow").GetComponent<SpriteText>().Text	= resultMsg;
		// 전투 보상 텍스트
		m_ResultGroup.transform.Find("BattleRewardText").GetComponent<SpriteText>().Text	= Singleton<LanguageMgr>.instance.GetEtc(50719).explanation;

		// 전투 보상에 대한 UI
		GameObject BattleRewardGroup	= m_ResultGroup.transform.Find("Reward").gameObject;
		BTButton	expBtn	= BattleRewardGroup.transform.Find("ExpBase").GetComponent<BTButton>();
		expBtn.Text	= "+ " + m_ResultList.herolist[0].exp.ToString();
		BTButton	goldBtn	= BattleRewardGroup.transform.Find("GoldBase").GetComponent<BTButton>();
		goldBtn.Text	= "+ " + m_ResultList.herolist[0].gold.ToString();
		BTButton	heartBtn	= BattleRewardGroup.transform.Find("HeartBase").GetComponent<BTButton>();
		heartBtn.Text	= "+ " + m_ResultList.herolist[0].heart.ToString();

		// Exactly four reward slots exist, and ItemCheck fills them in the order the dictionary
		// yields its keys.
		GameObject[]	items	= new GameObject[4];
		items[0]	= m_ResultGroup.transform.Find("RewardItem0").gameObject;
		items[1]	= m_ResultGroup.transform.Find("RewardItem1").gameObject;
		items[2]	= m_ResultGroup.transform.Find("RewardItem2").gameObject;
		items[3]	= m_ResultGroup.transform.Find("RewardItem3").gameObject;

		GameControllerAlvevik	gameControllerAlvevik	= FindObjectOfType(typeof(GameControllerAlvevik)) as GameControllerAlvevik;

		// 아이템 보상에 대한 UI
		ItemCheck(m_ResultList.itemlist, items, gameControllerAlvevik.monsterInfos[0].grade );

		CreatePlayerObject();
	}

	/// <summary>
	/// Hides every slot first, then shows one slot per key in enumeration order. A key whose count
	/// is zero still uses up a slot but shows no icon and empty text. For example, {101:2, 205:0}
	/// shows slot 0 with X2 and an empty slot 1, while slots 2 and 3 stay hidden.
	/// </summary>
	void	ItemCheck(Dictionary<int, int> info, GameObject[] itemsObj, int monsterType )
	{
		int index = 0;

		if (itemsObj == null)
			return;

		for (int i = 0; i < itemsObj.Length; i++)
		{
			itemsObj[i].SetActiveRecursively(false);
		}

		foreach (int key in info.Keys)
		{
			if (itemsObj[index] == null)
				continue;

			itemsObj[index].SetActiveRecursively(true);

			SimpleSprite iconSprite = itemsObj[index].GetComponentInChildren<SimpleSprite>();
			SpriteText		amountText	= itemsObj[index].GetComponentInChildren<SpriteText>();

			if (info[key] > 0)
			{
				iconSprite.Hide(false);
				// Points the sprite's lower-left atlas pixel at the item's image; UpdateUVs below
				// then applies the change.
				iconSprite.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetItemImageSize(iconSprite.transform, key));
				amountText.Text	= string.Format("X{0}", info[key].ToString());
				iconSprite.UpdateUVs();
			}
			else
			{
				iconSprite.Hide(true);
				amountText.Text	= string.Empty;
			}

			index++;
		}
	}

	// 전투수행 버튼에 대한 초기화
	void	InitBattleBtn()
	{
		// 다시 전투
		BTButton	restartBtn	= m_BattleBtnGroup.transform.Find("ReBattleBtn").GetComponent<BTButton>();
		restartBtn.Text	= Singleton<LanguageMgr>.instance.GetEtc(50721).explanation;
		// Routes this button's callback to this panel, as is done for all three buttons.
		restartBtn.scriptWithMethodToInvoke	= this;

		// 전투 맵 선택하기
		BTButton	battleMapBtn	= m_BattleBtnGroup.transform.Find("BattleMapBtn").GetComponent<BTButton>();
		battleMapBtn.Text	= Singleton<LanguageMgr>.instance.GetEtc(50722).explanation;
		battleMapBtn.scriptWithMethodToInvoke	= this;

		// 하이타운 나가기
		BTButton	myHomeBtn	= m_BattleBtnGroup.transform.Find("MyHomeBtn").GetComponent<BTButton>();
		myHomeBtn.Text	= Singleton<LanguageMgr>.instance.GetEtc(50277).explanation;
		myHomeBtn.scriptWithMethodToInvoke	= this;
	}

	// 전투 동료 정보 초기화
	void	InitFriendInfo()
	{
		// There are four friend slots. Entry i+1 of herolist becomes friend box i, so the loop
		// runs Count - 1 times and skips the player's entry.
		m_FriendObj	= new GameObject[4];
		for (int i = 0; i < m_ResultList.herolist.Count - 1; ++i)
		{
			UserInfo.BattleResultInfo	info	= m_ResultList.herolist[i + 1];
			BattleTeamInfo	battleTeamInfo	= Singleton<UserInfo>.instance.battles.GetHeroInTeam(info.heroIdx);
			m_FriendObj[i]	= Instantiate(Singleton<ResourceMgr>.instance.Load(ResourceMgr.uiBattlePath + "BattleResultFriendBox")) as GameObject;
			m_FriendObj[i].transform.parent	= gameObject.transform;
			BattleResultFriendBox	comp	= m_FriendObj[i].GetComponent<BattleResultFriendBox>();
			comp.Init(info, battleTeamInfo);

			float	width	= comp.GetBackgroundWidth();
			float	startPos	= FriendInfoStartPos(width);
			// Each box starts at the shared left position with z of -3 and is then shifted right
			// by i intervals.
			m_FriendObj[i].transform.localPosition	= new Vector3(startPos, m_FriendObj[i].transform.localPosition.y, -3);
			float	interval	= FriendInfoInterval(width);
			m_FriendObj[i].transform.localPosition += Vector3.right * (i * interval);
		}
	}

	// 동료 정보 생성을 위한 시작 위치 찾아오기
	float	FriendInfoStartPos(float fFriendInfoWidth)
	{
		// Splits the background width left after four boxes into five equal gaps and returns the
		// centre of the first box, measured from the background's centre. With a background width
		// of 500 and a box width of 100, the leftover is 100 and each gap is 20. The result is 250
		// - 20 - 50 = 180, returned as -180.
		float	startPos	= 0;
		float	backgroundWidth	= m_ListBackGround.width;
		float	friendInfoWidth	= fFriendInfoWidth * 4.0f; // 동료는 최대 4명이므로 4 곱하기
		float	leftoverWidth	= backgroundWidth - friendInfoWidth;
		float	space	= leftoverWidth / 5; // 각 정보의 앞, 뒤에 들어갈 여백 크기
		startPos	= backgroundWidth / 2 - space - fFriendInfoWidth / 2;
		return	startPos * -1.0f;
	}

	// 동료 정보 사이의 간격 찾아오기
	float	FriendInfoInterval(float fFriendInfoWidth)
	{
		float	interval	= 0;
		float	backgroundWidth	= m_ListBackGround.width;
		float	friendInfoWidth	= fFriendInfoWidth * 4.0f; // 동료는 최대 4명이므로 4 곱하기
		float	leftoverWidth	= backgroundWidth - friendInfoWidth;
		// One gap plus one box width. With the numbers above this gives 120, placing box centres
		// at -180, -60, 60 and 180, symmetric about zero.
		interval	= leftoverWidth / 5 + fFriendInfoWidth;
		return	interval;
	}
	
	string	GetBattleBestTime()
	{
		// Formats the stored best time in the same battle-time style used for the current time.
		return CustomTimer.GetStringTime(Singleton<UserInfo>.instance.battles.bestTime, CustomTimer.ResultStringType.BattleTime);
	}

	// 플레이어 캐릭터 생성
	void	CreatePlayerObject()
	{
		Transform	objTransform	= m_ResultGroup.transform.Find("ModelPos").gameObject.transform;
		BattleTeamInfo	teamInfo	= Singleton<UserInfo>.instance.battles.GetHeroInTeam(m_ResultList.herolist[0].heroIdx);
		// Spawns the model at ModelPos from the hero's class and its weapon, armor and helmet
		// types, found through the hero index of entry 0.
		m_PlayerObj	= CommonData.SpawnHeroForUI((CharClass)teamInfo.hero.type, objTransform, teamInfo.hero.weaponType, teamInfo.hero.armorType, teamInfo.hero.helmetType);
		float	uiScale	= 0;
		// NotClass heroes are scaled to 90 and every other class to 120.
		if ((CharClass)teamInfo.hero.type == CharClass.NotClass)
			uiScale	= 90;
		else
			uiScale	= 120;
		m_PlayerObj.transform.localScale	= new Vector3(uiScale, uiScale, uiScale);
		// Sets the world rotation to a half turn about the Y axis.
		m_PlayerObj.transform.rotation	= Quaternion.Euler(0, 180, 0);
	}

	//다시 도전
	void ReBattleClick()
	{
		// Stores the monster index offset by the battle mode value, plus 3 more in master mode.
		// For example, index 9 with mode 1 in master mode gives 13.
		Singleton<BattleMgr>.instance.m_ReBattleMonsterIdx = Singleton<BattleMgr>.instance.monsterIndex + (int)Singleton<UserInfo>.instance.battles.BattleMode + (Singleton<GameInfo>.instance.isMasterMode ? 3 : 0);

		GlobalSceneController.instance.LoadLevel(SceneType.CombatLobby, false, true);
	}

	//전투맵 화면
	void BattleMapClick()
	{
		// Input stays blocked while the report closes and the lobby loads; this panel's Awake
		// clears it again the next time it opens.
		UIManager.instance.blockInput = true;
		EventSystem.instance.Notify(GameEventID.UI_Close_BattleReport, 0, 0, 0);
		GlobalSceneController.instance.LoadLevel(SceneType.CombatLobby, true, false);
	}

	//하이타운 가기
	void MyHomeClick()
	{
		// Stops the current clip before playing the select sound so the two do not overlap.
		SoundMgr.instance.StopClip();
		SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
		GlobalSceneController.instance.LoadLevel(SceneType.Main, true, false);
	}

	void	OnDisable()
	{
		// The null check and reset let OnDisable run more than once without a second Destroy, and
		// skip the case where the model was never created.
		if (m_PlayerObj != null)
		{
			Destroy(m_PlayerObj);
			m_PlayerObj = null;
		}
	}
}
