/*
 * Holds shared client state for the UI screens, such as shop selections, friend list paging,
 * social and gift data and visit counts, and prepares the data the shop and smithy screens
 * display. On construction it rebuilds the building shop lists by combining TableInfo's building
 * UI hashtables with structure, item and product tables into DATAINFO rows of display strings.
 * Smithy recipes are filtered by the first hero's class, sorted by level and cached in SmithyList.
 * Other helpers create stripped-down 3D building previews, start battles by mapping a monster
 * index to level, mode and scene, check blog read permission, and sum hero stats from table data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GameInfo : Singleton<GameInfo>
{
	public float Postime = 1.0f;
	public DATAINFO contiueBuildInfo;
	
	//마지막 overlap
	public int lastVisibleItem = -1;
	public int selPlantItem = -1;
	public int selPlantIndex = -1;
	public int shopBtnNum = 1;
	
	public int startPlantIdx = -1;
	public int endPlantIdx = -1;
	
	public int mSmithyAndLumbermillSelectedIndex = 0;
	
	public long friendIdx = -1;
	public long kakaoFriendIdx = -1;
	
	public bool useAllCollect = false;
	
	//스미스 제재소
	public int mCategoryState = 2;
	
	protected Dictionary<int, int> mSelectedIndex;
	/// <summary>
	/// Built on first access with keys 1 to 8, each mapped to 0; ClearShopDic restores the same
	/// contents.
	/// </summary>
	public Dictionary<int, int> selectedIndex
	{
		get
		{
			if(mSelectedIndex == null)
			{
				mSelectedIndex = new Dictionary<int, int>();
				mSelectedIndex.Add(1, 0);
				mSelectedIndex.Add(2, 0);
				mSelectedIndex.Add(3, 0);
				mSelectedIndex.Add(4, 0);
				mSelectedIndex.Add(5, 0);
				mSelectedIndex.Add(6, 0);
				mSelectedIndex.Add(7, 0);
				mSelectedIndex.Add(8, 0);
			}
			
			return mSelectedIndex;
		}
	}
	
	/// <summary>
	/// Five category pages, each starting at page 1.
	/// </summary>
	public int[] mCategoryPage = new int[5] { 1, 1, 1, 1, 1 };
	
	public bool err_Inven_Full = false;
	public GameObject tempObject;
	public System.Action invenFailEvent;
	public System.Action innvenFullErrorEvent;
	
	public bool invenFullCheck = false;
	
	#region SOCIAL
	public GameObject selFriendObj = null;
	public GameObject selkakaoFriendObj = null;
	
	public bool isDead = false;
	
	public OtherLandHUD otherLandHud = null;
	
	public bool isUserBlock = false;
	// 회원이 정지가 되었을때 true로 바뀜. 해당 값이 true이면 게임을 플레이 할수 없음.
	public int suspension = 0;
	
	// suspension 이 0, 1인 경우에는 해당 값이 사용되지 않음.
	public string userID;
	
	// suspension 이 0, 1인 경우에는 해당 값이 사용되지 않음.
	public string suspensionMent;
	
	public Transform parantBoxItem;	
	
	[HideInInspector]
	public bool socialHud = false;
	#endregion
		
	public int friendVisitTotal;
	public int friendVisitToday;
	public int visitTotal;
	public int visitToday;
	
	public bool isAutoMode;
	public bool isMasterMode;
		
	public struct GIFT_PEARL_INFO
	{
		public int index;		// tInventoryGiveItem primary key
	    public long fidx;		// 보낸 유저의  inx
	    public string fNickName;		// 보낸 유저의  닉네임
	    public string giftMent;	// 선물 관련 멘트
	    public bool visible;		// true 면 보여주기, false 면 보여주지 않음.
	    public long time;		// 선물 보낸 시간
	    public string userMsg;	// 보낸 유저의 추가 멘션
		public int type;	// 선물 타입 0:펄, 1:젬 2:체력  3:부활
	}

	public List<GIFT_PEARL_INFO> giftList = new List<GIFT_PEARL_INFO>();
	public List<int> giftIndexList = new List<int>();
	
	//프로필 설정 
	public int profileSetting = -1;
	public Vector3 stampPos = Vector3.zero;
	public Vector3 cloudStampPos = Vector3.zero;
	public Vector3 boxItemPos = Vector3.zero;
	
	private int[] friendListPage;
	
	/// <summary>
	/// Created on first access as six pages, each set to 1 by InitFirendListPage; the array must
	/// exist before that call, which returns early on null.
	/// </summary>
	public int[] mFriendListPage
	{
		get
		{	
			if ( friendListPage == null )
			{
				friendListPage = new int[6];
				
				InitFirendListPage();
			}				
			return friendListPage;
		}
	}
		
	public GameObject clickUIObj;
	
	public bool isFOF = false;
	public List<UserInfo.FriendInfo> partyInfoList = new List<UserInfo.FriendInfo>();
	public int preCategory = 0;
	public int SortType;
	public int selectTotalFriendCount;
	/// <summary>
	/// Number of monsters per battle scene group; StartBattle divides the zero-based monster index
	/// by it.
	/// </summary>
	public readonly int monDivideSection = 9;
	
	public GameObject NickNameCheck;
	public float zoomFactor;
	
	/// <summary>
	/// Constructing the instance builds the shop lists at once, so TableInfo must already be
	/// loaded; ItemDataSort skips each list whose checked table is null.
	/// </summary>
	private GameInfo()
	{
		ShopSortDataInit();
	}
	
	public int mFriendListCategry = 1;
	public int mFollowerPageCount = -1;
	
	/// <summary>
	/// Does nothing if selectedIndex was never read, since the dictionary is only created there.
	/// </summary>
	public void ClearShopDic()
	{
		if(mSelectedIndex == null)
			return;
		
		mSelectedIndex.Clear();
		mSelectedIndex.Add(1, 0);
		mSelectedIndex.Add(2, 0);
		mSelectedIndex.Add(3, 0);
		mSelectedIndex.Add(4, 0);
		mSelectedIndex.Add(5, 0);
		mSelectedIndex.Add(6, 0);
		mSelectedIndex.Add(7, 0);
		mSelectedIndex.Add(8, 0);
	}
	
	private void InitFirendListPage()
	{
		if(friendListPage == null)
			return;
		
		for(int i = 0; i < friendListPage.Length; i++)
			friendListPage[i] = 1;
	}
	
	// farm 오분류 데이터 Grid에다가 붙이기
	public List<DATAINFO> farm = new List<DATAINFO>();
	public List<DATAINFO> factoryList = new List<DATAINFO>(); 
	public List<DATAINFO> industryList_gold = new List<DATAINFO>(); 
	public List<DATAINFO> industryList_pearl = new List<DATAINFO>(); 
	public List<DATAINFO> decoList = new List<DATAINFO>();
	public List<DATAINFO> decoList2 = new List<DATAINFO>();
	public string mFindGoodsID			= string.Empty;
	public string mSmithyAndLumbermillFindAndGoodsID	= string.Empty;
	
	/// <summary>
	/// DataMemberInit must run before this, as rows are appended to the lists; ShopSortDataInit
	/// does both in order. Industry lists pass true so their alba values are computed from
	/// ingredient prices.
	/// </summary>
	public void ItemDataSort()
	{
		if(Singleton<TableInfo>.instance.buildingUIFarm != null)
			SetItemData(farm, Singleton<TableInfo>.instance.buildingUIFarm, false);
		
		if(Singleton<TableInfo>.instance.factoryProductInfoTable != null)
			SetItemData(factoryList, Singleton<TableInfo>.instance.buildingUIFactory, true);
		
		if(Singleton<TableInfo>.instance.factoryProductInfoTable != null)
			SetItemData(industryList_gold, Singleton<TableInfo>.instance.buildingUIIndustry_gold, true);
		
		if(Singleton<TableInfo>.instance.factoryProductInfoTable != null)
			SetItemData(industryList_pearl, Singleton<TableInfo>.instance.buildingUIIndustry_pearl, true);
					
		if(Singleton<TableInfo>.instance.buildingUIDeco1 != null)
			SetItemData(decoList, Singleton<TableInfo>.instance.buildingUIDeco1, false);
					
		if(Singleton<TableInfo>.instance.buildingUIDeco2 != null)
			SetItemData(decoList2, Singleton<TableInfo>.instance.buildingUIDeco2, false);
	}
	
	void SetItemData(List<DATAINFO> dataList, Hashtable hash, bool isIndustry)
	{
		BuildingDataSort(dataList, hash, isIndustry);
	}
	
	/// <summary>
	/// Walks keys 1 through the table's Count and skips missing keys; a table with keys 1, 2 and 4
	/// has Count 3, so key 4 is not reached. Each found entry is combined with its structure, item,
	/// product or deco info and localized text into one row appended to dataList.
	/// </summary>
	void BuildingDataSort(List<DATAINFO> dataList, Hashtable tempHash, bool isIndustry)
	{
		DATAINFO temp = new DATAINFO();
		
		for(int i = 1; i < tempHash.Count + 1; i++)
		{
			if(tempHash.Contains(i))
			{
				TableInfo.BuildUIInfo tempList = (TableInfo.BuildUIInfo)tempHash[i];				
				
				TableInfo.StructureInfo structureInfo = Singleton<TableInfo>.instance.GetStructureInfo(tempList.keyString);
				
				temp.level 	  	= Singleton<TableInfo>.instance.GetStructureInfo(tempList.keyString).level;
				temp.keyString  = tempList.keyString;
				temp.maxBuild   = structureInfo.maxBuild;
				temp.revisionPosY = ((TableInfo.ItemInfo)Singleton<TableInfo>.instance.itemDataTableKey[tempList.keyString]).revisionPosY;
				temp.info  		= tempList.typeIndex;
				temp.itemCount	= tempList.itemCount; 
				temp.first      = tempList.firstIdx;
				temp.second     = tempList.secondIdx;
				temp.result     = tempList.resuiltIdx;
				
				temp.persent	= structureInfo.persent;
				
				// cashType picks the first nonzero price: cash gives 0, else heart gives 1, else
				// 2; for example cash 0 and heart 5 yields 1.
				if (Singleton<TableInfo>.instance.GetStructureInfo(tempList.keyString).cash> 0)
					temp.cashType = 0;
				else if (Singleton<TableInfo>.instance.GetStructureInfo(tempList.keyString).heart > 0)
					temp.cashType = 1;
				else
					temp.cashType = 2;
				
				temp.firstCnt   = tempList.firstCnt;
				temp.secondCnt  = tempList.secondCnt;
				temp.resultCnt  = tempList.resuiltCnt;
				
				temp.title = tempList.labelText;
				
				//코인용 색상 구분, 개발용 색상 구분, 진주용 색상 구분
				temp.coininfo    = new string[3];
				// Raw cash, heart and price values as strings, in that order.
				temp.coininfo[0] = structureInfo.cash.ToString();
				temp.coininfo[1] = structureInfo.heart.ToString();
				temp.coininfo[2] = structureInfo.price.ToString();
				
				//설명
				temp.infomation  = Singleton<LanguageMgr>.instance.GetKeyStringLocale(tempList.keyString).explanation;
				temp.isAuto		 = false;
				temp.timeinfo	 = CustomTimer.GetStringTime((int)structureInfo.buildTime, CustomTimer.ResultStringType.Shop);
				
				// Entries with a result item show its sell price and the factory production time
				// and exp; alba fields are cleared here and may be filled later by the industry
				// block.
				if (tempList.resuiltIdx > 0)
				{
					TableInfo.FactoryProductInfo factoryProductInfo = Singleton<TableInfo>.instance.GetFactoryProductInfo(tempList.keyString);
					
					temp.coin   = Singleton<TableInfo>.instance.GetItemInfo(tempList.resuiltIdx).sellPrice.ToString();
					temp.time   = CustomTimer.GetStringTime(factoryProductInfo.productTime, CustomTimer.ResultStringType.Shop);
					temp.exp    = factoryProductInfo.exp.ToString();
					temp.albaGold = string.Empty;
					temp.albaExp = string.Empty;
					temp.albaheart  = string.Empty;
				}
				else if(tempList.isAuto == 1) // if type is deco
				{
					// Alba values are 90% rounded down: item1Count 100 gives albaGold 90, and exp
					// 15 gives albaExp 13.
					TableInfo.DecoProductInfo decoProductInfo = Singleton<TableInfo>.instance.GetDecoInfo(tempList.keyString);
					
					temp.isAuto = true;
					temp.coin 	= Singleton<TableInfo>.instance.GetDecoInfo(tempList.keyString).item1Count.ToString();
					temp.albaGold = Mathf.Floor(Singleton<TableInfo>.instance.GetDecoInfo(tempList.keyString).item1Count * 0.9f).ToString();
					temp.albaExp  = Mathf.Floor(decoProductInfo.exp * 0.9f).ToString();
					temp.albaheart = decoProductInfo.albaHeart.ToString();
					// For "mine" the money and alba fields are emptied, but time and exp below are
					// still filled.
					if(tempList.keyString == "mine")
					{
						temp.coin     	= string.Empty;
						temp.albaGold 	= string.Empty;
						temp.albaExp  	= string.Empty;
						temp.albaheart  = string.Empty;
					}
					temp.time   = CustomTimer.GetStringTime(decoProductInfo.productTime, CustomTimer.ResultStringType.Shop);
					temp.exp    = decoProductInfo.exp.ToString();
				}
				else
				{
					temp.coin   = string.Empty;
					temp.time   = string.Empty;
					temp.exp    = string.Empty;
					temp.albaheart  = string.Empty;
					temp.albaExp = string.Empty;
					temp.albaGold = string.Empty;
				}
				
				if(tempList.keyString == "farm01" || tempList.keyString == "magicfarm")
				{
					temp.isFarm = true;
				}
				else
				{
					temp.isFarm = false;
				}
				
				// These two keys show localized text 50102 in place of a coin value; the industry
				// block below does the same for albaGold.
				if(tempList.keyString == "factory_sapphire_001")
				{
					temp.coin = Singleton<LanguageMgr>.instance.GetEtc(50102).explanation;
				}
				
				if(tempList.keyString == "factory_crystalcat_001")
				{
					temp.coin = Singleton<LanguageMgr>.instance.GetEtc(50102).explanation;
				}
				
				// Runs after the branches above, so for industry lists it overwrites their alba
				// values. albaGold is 90% of the profit, rounded down: sellPrice 100 minus
				// ingredients 2 × 10 and 3 × 5 gives 65, so 58.
				if(isIndustry)
				{
					TableInfo.FactoryProductInfo factoryProductInfo = Singleton<TableInfo>.instance.GetFactoryProductInfo(tempList.keyString);
					
					int sellPrice = Singleton<TableInfo>.instance.GetItemInfo(tempList.resuiltIdx).sellPrice;
					int firstSum = Singleton<TableInfo>.instance.GetItemInfo(tempList.firstIdx).sellPrice * tempList.firstCnt;
					int secondSum = Singleton<TableInfo>.instance.GetItemInfo(tempList.secondIdx).sellPrice * tempList.secondCnt;
					
					if(tempList.resuiltIdx > 0)
					{
						temp.albaExp  = Mathf.Floor(factoryProductInfo.exp * 0.9f).ToString();
						temp.albaGold = Mathf.Floor((sellPrice - firstSum - secondSum) * 0.9f).ToString();
						temp.albaheart  = factoryProductInfo.albaHeart.ToString();
					}
					
					if(tempList.keyString == "factory_sapphire_001")
					{
						temp.albaGold = Singleton<LanguageMgr>.instance.GetEtc(50102).explanation;
					}
					
					if(tempList.keyString == "factory_crystalcat_001")
					{
						temp.albaGold = Singleton<LanguageMgr>.instance.GetEtc(50102).explanation;
					}
				}
				
				temp.index = tempList.index;
				temp.limitBuildingCount = tempList.limitBuildingCount;
				
				dataList.Add(temp);
			}
		}
	}
	
	#region Creat
	
	/// <summary>
	/// Builds a preview copy of a structure prefab: transform from the item table times Recision,
	/// renderers on layer 8, "pannel" renderers, scripts and colliders removed, and boards given a
	/// UI board face. Scale 2 with Recision 0.5 gives local scale 1; the position offset is scaled
	/// the same way.
	/// </summary>
	public GameObject CreateBuild(string keyString, float Recision = 1)	
	{
		TableInfo.ItemInfo itemInfo = (TableInfo.ItemInfo)Singleton<TableInfo>.instance.itemDataTableKey[keyString];
				
		StructureBase	sb =  Singleton<ResourceMgr>.instance.LoadFromTable<StructureBase>(keyString);
		StructureBase bb = UnityEngine.Object.Instantiate(sb) as StructureBase;
		
		GameObject	temp   = bb.gameObject;
		
		if(temp != null)
		{
			temp.tag = "Untagged";
			temp.transform.localRotation = Quaternion.Euler(itemInfo.rotate);
			temp.transform.localScale    = Vector3.one * (float)itemInfo.scale * Recision;
			temp.transform.localPosition = Vector3.up * itemInfo.revisionPosY * Recision + Vector3.right * itemInfo.revisionPosX * Recision;
		
			Renderer[] renderers = temp.GetComponentsInChildren<Renderer>();
			
			for (int i = 0; i < renderers.Length; i++)
			{
				// DestroyObject is deferred to the end of the frame, so the loop still sees those
				// renderers, and their layer is set before they go.
				renderers[i].gameObject.layer = 8;
				if(renderers[i].tag == "pannel")
				{
					GameObject.DestroyObject(renderers[i].gameObject);
				}
			}
			
			// 건축물중 board 가 아닌것만 behavior 를 날림
			if(!keyString.Contains("board"))
			{
				// Renderers and colliders are not Behaviours, so this keeps the model visible;
				// colliders are removed separately below. Boards keep their components so
				// BoardInfo can still be read.
				Behaviour[] behaviours = temp.GetComponentsInChildren<Behaviour>();
				foreach(Behaviour behavior in behaviours)
				{
					UnityEngine.Object.DestroyImmediate(behavior);
				}
			}
			
			Collider[] colliders = temp.GetComponentsInChildren<Collider>();
			
			foreach(Collider collider in colliders)
			{
				GameObject.DestroyObject(collider);
			}
			
			// 아이템이 판떼기 일때 관련 컴포넌트 제거
			if(keyString.Contains("board"))
			{
				// The board prefab name comes from the background type, e.g. type 2 loads
				// "UI_Prefab/board_2"; BoardInfo is disabled and the face is attached at 80% scale
				// with empty text, anchored bottom center.
				BoardInfo boardInfo = temp.GetComponent<BoardInfo>() as BoardInfo;
				if(boardInfo != null)
				{
					string boardType = "board_" + (int)boardInfo.backgroundType;
					
					GameObject BoardObj = UnityEngine.Object.Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/" + boardType)) as GameObject;
					
					boardInfo.enabled = false;
					
					BoardObj.transform.parent      = temp.transform;
					BoardObj.transform.localScale *= 0.8f;
					BoardObj.transform.localPosition = new Vector3(0f, 0f, 0f);
					
					BoardObj.transform.Find("Text").GetComponent<SpriteText>().Text = string.Empty;
					BoardObj.transform.Find("Background").GetComponent<SimpleSprite>().Anchor = SpriteRoot.ANCHOR_METHOD.BOTTOM_CENTER ;		
				}
			}
			
			return temp;
		}
		
		return null;
	}
	
	/// <summary>
	/// Same steps as the other overload, but the copy is parented to trparent first, so the
	/// rotation, scale and position set next are relative to that parent.
	/// </summary>
	public GameObject CreateBuild(Transform trparent, string keyString, float Recision = 1)	
	{
		TableInfo.ItemInfo itemInfo = (TableInfo.ItemInfo)Singleton<TableInfo>.instance.itemDataTableKey[keyString];
				
		StructureBase	sb =  Singleton<ResourceMgr>.instance.LoadFromTable<StructureBase>(keyString);
		StructureBase bb = UnityEngine.Object.Instantiate(sb) as StructureBase;
		
		GameObject	temp   = bb.gameObject;
		
		if(temp != null)
		{
			temp.tag = "Untagged";
			
			temp.transform.parent = trparent;
			temp.transform.localRotation = Quaternion.Euler(itemInfo.rotate);
			temp.transform.localScale    = Vector3.one * (float)itemInfo.scale * Recision;
			temp.transform.localPosition = Vector3.up * itemInfo.revisionPosY * Recision + Vector3.right * itemInfo.revisionPosX * Recision;
		
			Renderer[] renderers = temp.GetComponentsInChildren<Renderer>();
			
			for (int i = 0; i < renderers.Length; i++)
			{
				renderers[i].gameObject.layer = 8;
				if(renderers[i].tag == "pannel")
				{
					GameObject.DestroyObject(renderers[i].gameObject);
				}
			}
			
			// 건축물중 board 가 아닌것만 behavior 를 날림
			if(!keyString.Contains("board"))
			{
				Behaviour[] behaviours = temp.GetComponentsInChildren<Behaviour>();
				foreach(Behaviour behavior in behaviours)
				{
					UnityEngine.Object.DestroyImmediate(behavior);
				}
			}
			
			Collider[] colliders = temp.GetComponentsInChildren<Collider>();
			
			foreach(Collider collider in colliders)
			{
				GameObject.DestroyObject(collider);
			}
			
			// 아이템이 판떼기 일때 관련 컴포넌트 제거
			if(keyString.Contains("board"))
			{
				BoardInfo boardInfo = temp.GetComponent<BoardInfo>() as BoardInfo;
				if(boardInfo != null)
				{
					string boardType = "board_" + (int)boardInfo.backgroundType;
					
					GameObject BoardObj = UnityEngine.Object.Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/" + boardType)) as GameObject;
					
					boardInfo.enabled = false;
					
					BoardObj.transform.parent      = temp.transform;
					BoardObj.transform.localScale *= 0.8f;
					BoardObj.transform.localPosition = new Vector3(0f, 0f, 0f);
					
					BoardObj.transform.Find("Text").GetComponent<SpriteText>().Text = string.Empty;
					BoardObj.transform.Find("Background").GetComponent<SimpleSprite>().Anchor = SpriteRoot.ANCHOR_METHOD.BOTTOM_CENTER ;
				}
			}
			
			return temp;
		}
		
		return null;
	}
	
	#endregion
	
	/// <summary>
	/// Replaces the six shop lists with new ones and refills them from the tables; references taken
	/// to the old lists keep the old rows.
	/// </summary>
	public void ShopSortDataInit()
	{
		DataMemberInit();
		ItemDataSort();
	}
	
	/// <summary>
	/// Set once the smithy list is built, so SmithySortDataInit builds it only once;
	/// ReSetSmithySortDataInit rebuilds regardless.
	/// </summary>
	private bool SmithyDataIn = false;
	private bool LumbermillDataIn = false;
	
	public void SmithySortDataInit()
	{
		if(SmithyDataIn)
			return;
		
		// 미리 만들어놓은 DataTable에 있는 데이터를 이용해서 보여줌
		SmithyList = new Hashtable();
		SmithyDataInit();
		
		SmithyDataIn = true;
	}
	
	/// <summary>
	/// Reuses the existing Hashtable when present, so anything holding SmithyList sees the rebuilt
	/// contents.
	/// </summary>
	public void ReSetSmithySortDataInit()
	{
		if(SmithyList == null)
			SmithyList = new Hashtable();
		else
			SmithyList.Clear();
		
		// 미리 만들어놓은 DataTable에 있는 데이터를 이용해서 보여줌
		SmithyDataInit();
		SmithyDataIn = true;
	}
		
	void DataMemberInit()
	{
		farm          			   = new List<DATAINFO>();
		factoryList	  			   = new List<DATAINFO>();
		industryList_gold		   = new List<DATAINFO>();
		industryList_pearl		   = new List<DATAINFO>();
		decoList  	  			   = new List<DATAINFO>();
		decoList2  	  			   = new List<DATAINFO>();
	}
	
	//  smithy 오브젝트 추가
	public Hashtable SmithyList;
	/// <summary>
	/// SmithyList must exist beforehand, as entries are added without a check. The hero type
	/// defaults to 3 with no heroes; type 0 keeps every recipe. Matching recipes from keys 1 to
	/// Count get compact keys from 0, are sorted by level with the compact key breaking ties, and
	/// are stored under keys 0 onward. Levels 3, 1, 3 at indices 0, 1, 2 end up ordered 1, 0, 2.
	/// </summary>
	void SmithyDataInit()
	{
		int heroType = 3;
		if(Singleton<UserInfo>.instance.heros.Count > 0)
		{
			heroType = Singleton<UserInfo>.instance.heros[0].type;
			Debug.Log(heroType);
		}
		
		TableInfo.ProductRecipeInfo temp;
		List<SmithyLevelInfo> tempList = new List<SmithyLevelInfo>();
		
		// 내용 채워줌
		SmithyLevelInfo smithyLevelInfo;
		smithyLevelInfo = new SmithyLevelInfo();
		Hashtable heroTypes = new Hashtable();
		int tempIndex = 0;
		for(int i=0;i<Singleton<TableInfo>.instance.blacksmithRecipeInfoTable.Count; i++)
		{
			var k = i + 1;
			TableInfo.ProductRecipeInfo tempInfo = (TableInfo.ProductRecipeInfo)Singleton<TableInfo>.instance.blacksmithRecipeInfoTable[k];
			if(heroType == 0 || tempInfo.classType == heroType)
			{
				heroTypes.Add(tempIndex, tempInfo);
				tempIndex++;
			}
		}
		for(int i=0;i<heroTypes.Count; i++)
		{
			if(heroTypes.Contains(i))
			{
				temp = (TableInfo.ProductRecipeInfo)heroTypes[i];
				smithyLevelInfo.level = temp.level;
				smithyLevelInfo.info = temp;
				smithyLevelInfo.index = i;
				tempList.Add(smithyLevelInfo);
			}
		}
		
		SmithyLevelComparer Comparer = new SmithyLevelComparer();
		tempList.Sort(Comparer);
		
		// Hashtable 로 만들어줌
		for (int i=0; i<tempList.Count; i++)
		{
			SmithyList.Add(i, tempList[i].info);
		}
	}
	
	#region blog read
	public enum DEF_BLOG_READ_TYPE
	{
		ALLOW_ALL_FRIEND		=	0,		// 모든 친구들이 볼수 있다.
		ALLOW_MY_FRIEND 		=	1,		// 맞팔로우 유저만 볼수 있다.
		ALLOW_SPECIAL_FRIEND 	= 	2,		// 특정 사람만 볼수 있다.
	}

	/// <summary>
	/// Own posts are always readable. Otherwise the first blog whose blogIndex matches getData.idx
	/// decides: read type 0 allows anyone, 1 needs IsBothFriend on the poster, 2 needs the reader's
	/// uidx in a colon-separated list such as "12:34". No match returns false.
	/// </summary>
	public bool IsReadBlogData(UserInfo.BoardInfo getData)
	{
		if(getData.fIdx == Singleton<UserInfo>.instance.account.uidx)
			return true;
		
		foreach(UserInfo.BlogInfo item in Singleton<UserInfo>.instance.totalblogInfo.Values)
		{
			if(item.blogIndex == getData.idx)
			{
				if(item.readType == 0)
					return true;
				else if(item.readType == 1)
				{
					if(Singleton<UserInfo>.instance.IsBothFriend(getData.fIdx))
						return true;
				}
				else if(item.readType == 2 && item.allowUserIdx != null)
				{
					string[] userIdxList = item.allowUserIdx.Split(new char[]{':'});
					foreach(string idx in userIdxList)
					{
						if(idx.Equals(Singleton<UserInfo>.instance.account.uidx.ToString()))
							return true;
					}
				}
				break;
			}
		}
		
		return false;
	}
	#endregion
	
	/// <summary>
	/// Clears the selected friend and the friend list category and paging state.
	/// </summary>
	public void ResetGameInfo()
	{
		friendIdx = -1;
		kakaoFriendIdx = -1;
		selFriendObj = null;
		selkakaoFriendObj = null;
		isFOF = false;
		mFriendListCategry = 1;
		preCategory = 0;
		mFollowerPageCount = 0;
	}
	
	private static PathNodeInfo pathNodeInfo = null;
	private static GameObject gameInfoStorage = null;
	
	/// <summary>
	/// Caches the PathNodeInfo from the scene object named GameInfoStorage; while that object is
	/// missing it searches again on each call and returns null.
	/// </summary>
	private static PathNodeInfo GetPathNodeInfo()
	{
		if(pathNodeInfo != null)
			return pathNodeInfo;
		
		gameInfoStorage = GameObject.Find("GameInfoStorage");
		
		if(gameInfoStorage)
		{
			pathNodeInfo = gameInfoStorage.GetComponent<PathNodeInfo>();
			
			return pathNodeInfo;
		}
		else
		{
			Debug.Log("gameInfoStorage=null!!!!!");
			return null;
		}
	}
	
	public Vector3[] GetPathNodeList(string nodeName)
	{
		return GetPathNodeInfo().GetPathNodeList(nodeName);
	}
	
	public static void AddPathNodeList(string nodeName, Vector3[] pathList)
	{
		GetPathNodeInfo().AddPathNodeList(nodeName, pathList);
	}
		
	/// <summary>
	/// Monster index is 1-based. Level and mode are (index - 1) % 3 and the scene group is (index -
	/// 1) / 9: index 14 gives level 1 and group 1, the bear scene. Groups past 4 fall back to the
	/// pig scene. The event is sent before the scene load starts.
	/// </summary>
	public void StartBattle(int monsterIndex)
	{
		Singleton<UserInfo>.instance.battles.curBattleIndex = monsterIndex;
		Singleton<UserInfo>.instance.battles.curBattleLevel = (monsterIndex - 1) % 3;
		Singleton<UserInfo>.instance.battles.curBattleMode = (BattleMode)((monsterIndex - 1) % 3);

		Debug.Log("StartBattle : " + Singleton<UserInfo>.instance.battles.curBattleIndex + " : " + Singleton<UserInfo>.instance.battles.curBattleLevel + " : " + Singleton<UserInfo>.instance.battles.curBattleMode);

		EventSystem.instance.Notify(GameEventID.StartBattle,
			Singleton<UserInfo>.instance.battles.curBattleIndex,
			Singleton<UserInfo>.instance.battles.curBattleLevel,
			Singleton<UserInfo>.instance.battles.curBattleMode);
		
		SceneType sceneType = SceneType.Battle_Pig;
		
		// 9마리 단위로  단계를 나누어 처리해줌
		int step = (monsterIndex-1)/monDivideSection;
		switch ( step )
		{	
			case 0:					
				     sceneType = SceneType.Battle_Pig;
				     break;
			case 1:
				     sceneType = SceneType.Battle_Bear;
				     break;
			case 2:
				     sceneType = SceneType.Battle_Cow;
				     break;
			case 3:
				     sceneType = SceneType.Battle_Crab;
				     break;
			case 4:
				     sceneType = SceneType.Battle_Dragon;
				     break;
			default:
				     break;
		}

			
		EZGUIController.instance.IsIndiCator(false);
		GlobalSceneController.instance.LoadLevel(sceneType, true, false);
	}
	
	/// <summary>
	/// Destroys every UITargetChaser whose target has the same name as obj, so other objects
	/// sharing that name lose their marks too.
	/// </summary>
	public void DeleteHelpMark(GameObject obj)
	{
		UITargetChaser[] chaserList = UnityEngine.Object.FindObjectsOfType(typeof(UITargetChaser)) as UITargetChaser[];
		
		if(chaserList.GetLength(0) > 0 )
		{
			foreach( UITargetChaser chaser in chaserList )
			{
				if(chaser.target == null)
					continue;
				
				if ( chaser.target.name == obj.name )
				{
					UnityEngine.Object.DestroyImmediate(chaser.gameObject);
				}
			}
		}
	}
	
	/// <summary>
	/// Maps 0 to 5 to localized job names; any other count returns null.
	/// </summary>
	public string ChangeJobName(int count)
	{
		switch ( count )
		{	
		case 0:
			return Singleton<LanguageMgr>.instance.GetEtc(50845).explanation;
		case 1:
			return Singleton<LanguageMgr>.instance.GetEtc(50137).explanation;
		case 2:
			return Singleton<LanguageMgr>.instance.GetEtc(50122).explanation;
		case 3:
			return Singleton<LanguageMgr>.instance.GetEtc(50142).explanation;
		case 4:
			return Singleton<LanguageMgr>.instance.GetEtc(50132).explanation;
		case 5:
			return Singleton<LanguageMgr>.instance.GetEtc(50127).explanation;
		default:
			return null;
		}		
	}
	
	/// <summary>
	/// Rejects text containing any listed symbol, then requires TableInfo.IsNickName to accept both
	/// the lower and upper case forms.
	/// </summary>
	public bool IdCharacterCheck(string text)
	{
		string[] filter= {"!","@","#","$","%","^","&","*","(",")",":",";","{","}","+","-","_","=","~","'","<",">","/","|","`",",",".","?","_","%","\""};

		for(int i = 0 ; i < filter.Length ; i ++)
		{
			if(text.Contains(filter[i]))
			{
				return false;
			}
		}
		
		if(!Singleton<TableInfo>.instance.IsNickName(text.ToLower()))
		{
			return false;
		}

		if(!Singleton<TableInfo>.instance.IsNickName(text.ToUpper()))
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Resets MultipleValue to 1 once the Unix time multipleTime is now or past; before that it is
	/// left unchanged.
	/// </summary>
	public void CheckMultipleTime(ref int MultipleValue, int  multipleTime)
	{
		DateTime multipleDateTime = CustomTimer.ConvertFromUnixTimestamp(multipleTime);
						
		TimeSpan diff = multipleDateTime - System.DateTime.Now;
				
		if (diff.TotalSeconds <= 0)
		{
			MultipleValue = 1;
		}
	}
	
    /// <summary>
    /// When the text shows more than displayCount lines, cuts it at the displayCount-th newline and
    /// ends it with "...". If that newline is at index 20, 17 characters are kept plus three dots,
    /// so the length stays 20; at index 4 or lower all i characters are kept.
    /// </summary>
    public void CheckString(int displayCount, SpriteText text)
	{
		int enterCount = 0;
        string str;
        
        if (text.GetDisplayLineCount() > displayCount)
        {
            for (int i = 0; i < text.DisplayString.Length; ++i)
            {
                if (text.DisplayString[i] == '\n')
                {
                    enterCount++;
					if (enterCount >= displayCount)
					{
						int setValue;
						
						if (i > 4)
                            setValue = i - 3;
						else
							setValue = i;
						
						str = new string(text.DisplayString.ToCharArray(), 0, setValue) + "...";
                        text.Text = str;
                        return;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Only ever enables mono: when the structure has no UIAttachController, or when that
	/// controller's renderer is visible to some camera.
	/// </summary>
	public void CheckMainCamerView(StructureBase strCon, MonoBehaviour mono)
	{
		UIAttachController uiTarget = strCon.GetComponentInChildren<UIAttachController>();
		if(uiTarget != null)
		{
			if(uiTarget.renderer.isVisible)
			{
				mono.enabled   = true;
			}
		}
		else
		{
			mono.enabled   = true;
		}
	}
	
	/// <summary>
	/// Font size and offset are scaled by multiple: TextSize 10 and multiple 2 give size 20.
	/// </summary>
	public void SetItemCount(SpriteText text, TableInfo.ItemInfo info, int multiple = 1)
	{
		text.Text = info.InvenText;
		text.SetCharacterSize(info.TextSize * multiple);
		text.transform.localPosition = (Vector3.up * info.TextY + Vector3.right * info.TextX) * multiple;
		text.SetColor(Singleton<UIColorMgr>.instance.GetItemFontColor(info.TextColor));
	}
	
	/// <summary>
	/// An index above 1 loads the image through NetworkBase; otherwise the basic profile texture is
	/// used. The mipmap bias is then set on the renderer's current texture.
	/// </summary>
	public void SetMiniProfile(int index, string keyString, Transform tr)
	{
		if(index > 1)
		{
			NetworkBase.getInstance().LoadUIResource(keyString, "MiniProfile", tr);
		}
		else
		{
			tr.renderer.material.mainTexture = Singleton<ResourceMgr>.instance.LoadTexture2D("UIResources/profile_basic");
		}
		tr.renderer.material.mainTexture.mipMapBias = 0;
	}
	
	/// <summary>
	/// Hero damage plus the equipment's attack plus upGrade: 10, 5 and 2 give 17.
	/// </summary>
	public int GetHeroAtk(int heroType, int upGrade, int equipType)
	{
		// 영웅 스펙 + 무기 스펙 
		int damage = 0;
		
		TableInfo.HeroDataInfo heroInfo = 
			Singleton<TableInfo>.instance.GetHeroDataInfo(heroType);
		damage += heroInfo.damage;
		
		TableInfo.EquipItemInfo equipInfo = 
			Singleton<TableInfo>.instance.GetEquipmentItemInfo(equipType);
		damage += equipInfo.effectAtk;
		
		// 단계별 스펙 
		damage += upGrade;		
		
		return damage;
	}
	
	/// <summary>
	/// Hero defence plus upGrade plus the equipment's defence, summed the same way as GetHeroAtk.
	/// </summary>
	public int GetHeroDef(int heroType, int upGrade, int equipType)
	{
		// 영웅 스펙 + 방어구 스펙 
		int defense = 0;

		TableInfo.HeroDataInfo heroInfo = 
			Singleton<TableInfo>.instance.GetHeroDataInfo(heroType);
		defense += heroInfo.defence;
		
		// 단계별 스펙 
		defense += upGrade;
		
		TableInfo.EquipItemInfo equipInfo = 
			Singleton<TableInfo>.instance.GetEquipmentItemInfo(equipType);
		defense += equipInfo.effectDef;
		
		return defense;
	}
	
	/// <summary>
	/// Unlike attack and defence, HP takes no upgrade bonus.
	/// </summary>
	public int GetHeroHp(int heroType, int equipType)
	{
		// 영웅 HP 스펙  + 방어구 스펙 
		int hp = 0;
		
		TableInfo.HeroDataInfo heroInfo = 
			Singleton<TableInfo>.instance.GetHeroDataInfo(heroType);
		hp += heroInfo.hp;
		
		TableInfo.EquipItemInfo equipInfo = 
			Singleton<TableInfo>.instance.GetEquipmentItemInfo(equipType);
		hp += equipInfo.effectHp;
		
		return hp;
	}
	
	/// <summary>
	/// 3D buildings get a CreateBuild preview parented to the icon at the given scale; other items
	/// set the sprite cell and show their count text unless InvenText is the literal "NULL".
	/// </summary>
	public void ItemSetting(SimpleSprite icon, SpriteText explain, int itemIndex, float scale)
	{
		explain.Text = string.Empty;
		
		if(Singleton<TableInfo>.instance.Check3DBuilding(itemIndex))
		{
			Singleton<GameInfo>.instance.CreateBuild(icon.transform, Singleton<TableInfo>.instance.Get3DBuildingKeyString(itemIndex), scale);
		}
		else
		{
			icon.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetItemImageSize(icon.transform, itemIndex));
			TableInfo.ItemInfo itemInfo = Singleton<TableInfo>.instance.GetItemInfo(itemIndex);
			
			if(itemInfo.InvenText != "NULL")
			{
				Singleton<GameInfo>.instance.SetItemCount(explain, itemInfo, 1);
			}
		}
	}

	public void DebugLog(object message)
	{
	}
}

public class SmithyLevelComparer : IComparer<SmithyLevelInfo>
{
	/// <summary>
	/// Orders by level ascending, then by index; equal level and index compare as 0.
	/// </summary>
	public int Compare(SmithyLevelInfo x, SmithyLevelInfo y) 
	{
		if(x.level > y.level)
			return 1;
		else if(x.level < y.level)
			return -1;
		else
		{
			if(x.index > y.index)
				return 1;
			else if(x.index < y.index)
				return -1;
			else
				return 0;
		}
	}
}
